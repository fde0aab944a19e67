 /*
  * Declares the enums that tag statistics events, each member mapped through EnumMember to a
  * lowercase wire string and each enum carrying a DisplayEnumName string. Members take implicit
  * values counting up from None at 0, so reordering or inserting members changes the numbers of
  * later ones, and editing a string changes what is written out. Several wire strings appear in
  * more than one enum, such as "send", "encounter", "chest", "production" and "pve_reward". A
  * string therefore identifies a case only together with its enum.
  */
 using System;
 using SA.Shared.Logic.Utilities;
 using System.Runtime.Serialization;
 
 namespace SA.Shared.Logic.Statistics.Events.TdEnums {
      /// <summary>
      /// Byte-backed, so at most 256 members fit. None is 0 and means no value was set.
      /// </summary>
      [DisplayEnumName ("chat_info_action/td8")]
      public enum ChatInfoAction : Byte {
           /// <summary>
           /// None is 0, the default of an unassigned field of this type, so an unset action comes
           /// out as "none" rather than as a real action.
           /// </summary>
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"send")]
           Send,
           [EnumMember (Value = @"watch")]
           Watch,
           [EnumMember (Value = @"remove")]
           Remove
      }
      /// <summary>
      /// Byte-backed like ChatInfoAction, with members running from None at 0 to Pause at 3.
      /// </summary>
      [DisplayEnumName ("exit_reason/td8")]
      public enum ExitAppReason : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"focus")]
           Focus,
           [EnumMember (Value = @"exit")]
           Exit,
           [EnumMember (Value = @"pause")]
           Pause
      }
      /// <summary>
      /// Failed and completed attacks are separate members, such as PveAttackFail at 6 and
      /// PveAttack at 9, rather than one member plus a flag.
      /// </summary>
      [DisplayEnumName ("fleet_action_reason/td8")]
      public enum FleetActionReason : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"player_action")]
           PlayerAction,
           [EnumMember (Value = @"catch")]
           Catch,
           [EnumMember (Value = @"intercept")]
           Intercept,
           [EnumMember (Value = @"npc_not_found")]
           NpcNotFound,
           [EnumMember (Value = @"colony_defense")]
           ColonyDefense,
           [EnumMember (Value = @"pve_attack_fail")]
           PveAttackFail,
           [EnumMember (Value = @"colony_attack_fail")]
           ColonyAttackFail,
           [EnumMember (Value = @"colony_attack")]
           ColonyAttack,
           /// <summary>
           /// PveAttack is the last member at 9, so a new reason appended after it takes 10 and
           /// leaves all earlier numbers unchanged.
           /// </summary>
           [EnumMember (Value = @"pve_attack")]
           PveAttack
      }
      /// <summary>
      /// Send here writes the same "send" string as ChatInfoAction.Send, so only the enum tells the
      /// two apart.
      /// </summary>
      [DisplayEnumName ("fleet_action_type/td8")]
      public enum FleetActionType : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"send")]
           Send,
           [EnumMember (Value = @"return")]
           Return,
           [EnumMember (Value = @"encounter")]
           Encounter,
           [EnumMember (Value = @"recall")]
           Recall
      }
      /// <summary>
      /// Values run from None at 0 to TwcMoved at 9, with the two slot members at 7 and 8.
      /// </summary>
      [DisplayEnumName ("fleet_flow_reason/td8")]
      public enum FleetFlowReason : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"twc_enter")]
           TwcEnter,
           [EnumMember (Value = @"twc_revive")]
           TwcRevive,
           [EnumMember (Value = @"fleet_package")]
           FleetPackage,
           [EnumMember (Value = @"production")]
           Production,
           [EnumMember (Value = @"encounter")]
           Encounter,
           [EnumMember (Value = @"unit_unlock")]
           UnitUnlock,
           /// <summary>
           /// The wire strings "twc_slot_burn" and "twc_slot_activation" differ from these member
           /// names. Keep the strings unchanged so reports stay continuous.
           /// </summary>
           [EnumMember (Value = @"twc_slot_burn")]
           TwcBonustSlotLocked,
           [EnumMember (Value = @"twc_slot_activation")]
           TwcBonustSlotUnlocked,
           [EnumMember (Value = @"twc_moved")]
           TwcMoved
      }
      /// <summary>
      /// Only None is declared, so any other value reaching this enum is a raw Int32 with no named
      /// member.
      /// </summary>
      [DisplayEnumName ("item/td")]
      public enum Item : Int32 {
           [EnumMember (Value = @"none")]
           None
      }
      /// <summary>
      /// Chest writes "chest", the same string as PremFlowReason.Chest, though the two enums have
      /// different backing types.
      /// </summary>
      [DisplayEnumName ("item_source/td8")]
      public enum ItemSource : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"quest")]
           Quest,
           [EnumMember (Value = @"pack")]
           Pack,
           [EnumMember (Value = @"offer")]
           Offer,
           [EnumMember (Value = @"chest")]
           Chest
      }
      /// <summary>
      /// Int32-backed, unlike the Byte-backed enums in this file. The DisplayEnumName suffix "td"
      /// here differs from "td8", matching the wider type.
      /// </summary>
      [DisplayEnumName ("prem_flow_reason/td")]
      public enum PremFlowReason : Int32 {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"real_buy")]
           RealBuy,
           [EnumMember (Value = @"store_buy")]
           StoreBuy,
           [EnumMember (Value = @"context_buy")]
           ContextBuy,
           [EnumMember (Value = @"quest_reward")]
           QuestReward,
           [EnumMember (Value = @"pve_reward")]
           PveReward,
           [EnumMember (Value = @"instant_upgrade")]
           InstantUpgrade,
           [EnumMember (Value = @"instant_research")]
           InstantResearch,
           [EnumMember (Value = @"timing_skip")]
           TimingSkip,
           [EnumMember (Value = @"twc_instant")]
           TwcInstant,
           [EnumMember (Value = @"corporation_salary")]
           CorporationSalary,
           /// <summary>
           /// Chest is 11, counting from None at 0, and as an Int32-backed enum it can grow far
           /// past the 256 values a Byte allows.
           /// </summary>
           [EnumMember (Value = @"chest")]
           Chest
      }
      /// <summary>
      /// Values run from None at 0 through QuestAvailable at 1 and QuestComplete at 2 to
      /// QuestSubmit at 3.
      /// </summary>
      [DisplayEnumName ("quest_status/td8")]
      public enum QuestStatus : Byte {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"quest_available")]
           QuestAvailable,
           [EnumMember (Value = @"quest_complete")]
           QuestComplete,
           [EnumMember (Value = @"quest_submit")]
           QuestSubmit
      }
      /// <summary>
      /// Int32-backed with the "td" suffix like PremFlowReason, with values running from None at 0
      /// to ResearchCancel at 10.
      /// </summary>
      [DisplayEnumName ("resource_flow_reason/td")]
      public enum ResourceFlowReason : Int32 {
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"resource_package")]
           ResourcePackage,
           [EnumMember (Value = @"pve_reward")]
           PveReward,
           [EnumMember (Value = @"pvp_reward")]
           PvpReward,
           /// <summary>
           /// The wire value is spelled "pvp_loose". Changing it would break matching against data
           /// already recorded.
           /// </summary>
           [EnumMember (Value = @"pvp_loose")]
           PvpLoose,
           [EnumMember (Value = @"production")]
           Production,
           /// <summary>
           /// Each cancel member directly follows the action it undoes: Production is 5 and
           /// ProductionCancel 6, Build 7 and BuildCancel 8, Research 9 and ResearchCancel 10.
           /// </summary>
           [EnumMember (Value = @"production_cancel")]
           ProductionCancel,
           [EnumMember (Value = @"build")]
           Build,
           [EnumMember (Value = @"build_cancel")]
           BuildCancel,
           [EnumMember (Value = @"research")]
           Research,
           [EnumMember (Value = @"research_cancel")]
           ResearchCancel
      }
 }
