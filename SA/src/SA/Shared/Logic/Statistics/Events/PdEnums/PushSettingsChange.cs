 /*
  * Names the push notification kinds whose setting change an analytics event reports, each sent as
  * its EnumMember string.
  */
 using System;
 using SA.Shared.Logic.Utilities;
 using System.Runtime.Serialization;
 
 namespace SA.Shared.Logic.Statistics.Events.PdEnums {
      /// <summary>
      /// Members take implicit values from None 0 to PowerRange 9, so inserting one mid-list
      /// renumbers every later member; pd16 in the display name pairs with the UInt16 backing.
      /// </summary>
      [DisplayEnumName ("push_settings_change/pd16")]
      public enum PushSettingsChange : UInt16 {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"shield")]
           Shield,
           [EnumMember (Value = @"planet_progress")]
           PlanetProgress,
           [EnumMember (Value = @"fleet_repair")]
           FleetRepair,
           [EnumMember (Value = @"events")]
           Events,
           [EnumMember (Value = @"corporation")]
           Corporation,
           [EnumMember (Value = @"espionage")]
           Espionage,
           [EnumMember (Value = @"attack")]
           Attack,
           [EnumMember (Value = @"fleet_return")]
           FleetReturn,
           [EnumMember (Value = @"power_range")]
           PowerRange
      }
 }
