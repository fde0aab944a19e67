 using System;
 using SA.Shared.Logic.Utilities;
 using System.Runtime.Serialization;
 
 namespace SA.Shared.Logic.Statistics.Events.TdEnums {
      /// <summary>
      /// Analytics enums used by the event classes beside TdEnums.cs; they hold only the members
      /// the events set. Same naming rule as there: the DisplayEnumName is the snake-case name
      /// with the "td8" suffix of Byte-backed enums.
      /// </summary>
      [DisplayEnumName ("chat_info_type/td8")]
      public enum ChatInfoType : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("message_target/td8")]
      public enum MessageTarget : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("corporation_asset_action/td8")]
      public enum CorporationAssetAction : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("effectivenes_action/td8")]
      public enum EffectivenesAction : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("fleet_action_result/td8")]
      public enum FleetActionResult : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("item_action_type/td8")]
      public enum ItemActionType : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("provider/td8")]
      public enum Provider : Byte {
           [EnumMember (Value = @"none")]
           None,
           Purchase,
      }
      [DisplayEnumName ("reward_center_action_type/td8")]
      public enum RewardCenterActionType : Byte {
           [EnumMember (Value = @"none")]
           None
      }
      [DisplayEnumName ("new_status/td8")]
      public enum NewStatus : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"on")]
           On,
           [EnumMember (Value = @"off")]
           Off
      }
 }
