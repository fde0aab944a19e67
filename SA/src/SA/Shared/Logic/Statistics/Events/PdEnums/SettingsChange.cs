 /*
  * Names the settings an analytics event reports as changed or tapped, from account binding and
  * social links to sound, battery and popup options, each sent as its EnumMember string.
  */
 using System;
 using SA.Shared.Logic.Utilities;
 using System.Runtime.Serialization;
 
 namespace SA.Shared.Logic.Statistics.Events.PdEnums {
      /// <summary>
      /// Implicit values run from None 0 to EventPopups 10, so a member inserted mid-list renumbers
      /// every later one.
      /// </summary>
      [DisplayEnumName ("settings_change/pd16")]
      public enum SettingsChange : UInt16 {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"bind_gamecenter")]
           BindGamecenter,
           [EnumMember (Value = @"bind_facebook")]
           BindFacebook,
           [EnumMember (Value = @"fb_link_tap")]
           FbLinkTap,
           [EnumMember (Value = @"vk_link_tap")]
           VkLinkTap,
           [EnumMember (Value = @"sounds_change")]
           SoundsChange,
           [EnumMember (Value = @"music_change")]
           MusicChange,
           [EnumMember (Value = @"safe_battery_mode")]
           SafeBatteryMode,
           [EnumMember (Value = @"userpic_change")]
           UserpicChange,
           [EnumMember (Value = @"battle_popups")]
           BattlePopups,
           [EnumMember (Value = @"event_popups")]
           EventPopups
      }
 }
