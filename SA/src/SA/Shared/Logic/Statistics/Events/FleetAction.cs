using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using FleetActionType = SA.Shared.Logic.Statistics.Events.TdEnums.FleetActionType;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// One fleet movement or battle; many fields apply only to some mission kinds and stay at zero
    /// otherwise.
    /// </summary>
    public sealed class FleetAction : GameEvent
    {
        internal FleetAction() { }

        public override string type
        {
            get { return "fleet_action"; }
        }

        //type d’enemies : pvp or pve
        public MissionEnvType MissionEnvType { get; private set; }
        public NpcFaction NpcFaction { get; private set; }
        /// <summary>
        /// Pve records the faction as well; the two setters keep the environment and faction in
        /// step.
        /// </summary>
        public void SetMissionEnvTypePve(NpcFaction npcFaction)
        {
            MissionEnvType = MissionEnvType.Pve;
            NpcFaction = npcFaction;
        }
        /// <summary>
        /// NpcFaction is left as it was, so a record reused without Sanitize could still carry an
        /// earlier faction.
        /// </summary>
        public void SetMissionEnvTypePvp()
        {
            MissionEnvType = MissionEnvType.Pvp;
        }


        public FleetActionType FleetActionType { get; private set; }

        /// <summary>
        /// frais du travel pour le calcul des dak FP consumed * (distance / 100) pour le movement (0 pour recall, raid etc..)
        /// Will always be 0 for Recall and Raid
        /// </summary>
        [JsonProperty("am_consumption/ui64")]
        public ulong AmConsumption { get; private set; }
        /// <summary>
        /// Send is the only action type whose setter takes a travel cost; other types keep
        /// AmConsumption at its reset value of 0.
        /// </summary>
        public void SetFleetActionTypeSend(ulong amConsumption)
        {
            FleetActionType = FleetActionType.Send;
            AmConsumption = amConsumption;
        }
        /// <summary>
        /// Sets only the type; AmConsumption is left untouched, so call Sanitize first when
        /// reusing.
        /// </summary>
        public void SetFleetActionType(FleetActionType actionType)
        {
            FleetActionType = actionType;
        }


        /// <summary>
        /// the reason why the fleet action was done: manual / auto ops / hard limit ( for movements only )
        /// </summary>
        public FleetActionReason FleetActionReason { get; set; }


        /// <summary>
        ///     The type of the mission
        /// </summary>
        public MissionType MissionType { get; set; }
        /// <summary>
        /// The key is tagged ui16 while the property is uint, so values above 65535 do not fit the
        /// declared width.
        /// </summary>
        [JsonProperty("mission_type_index/ui16")]
        public uint MissionTypeIndex { get; set; }

        /// <summary>
        /// Signed 16-bit coordinates, from -32768 to 32767.
        /// </summary>
        [JsonProperty("mission_source_x/i16")]
        public short MissionSrcX { get; set; }

        [JsonProperty("mission_source_y/i16")]
        public short MissionSrcY { get; set; }

        [JsonProperty("mission_destination_x/i16")]
        public short MissionDestinationX { get; set; }

        [JsonProperty("mission_destination_y/i16")]
        public short MissionDestinationY { get; set; }

        /// <summary>
        ///     The result of the action
        /// </summary>
        public FleetActionResult FleetActionResult { get; set; }

        /// <summary>
        ///     The units in the fleet
        /// </summary>
        public Units Units { get; set; }

        /// <summary>
        ///     in percent ( 50%, 100% )
        /// </summary>
        [JsonProperty("fleet_speed_percent/ui8")]
        public byte FleetSpeedPercent { get; set; }

        /// <summary>
        ///     in floor seconds ( a laser 14 secondes )
        /// </summary>
        [JsonProperty("fleet_speed/ui32")]
        public uint FleetSpeed { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the level of the attacker
        /// </summary>
        [JsonProperty("opponent_level/ui16")]
        public ushort OppenentLevel { get; set; }

        /// <summary>
        ///     the overall capacity of the fleet
        /// </summary>
        [JsonProperty("cargo_amount_overall/ui64")]
        public ulong CargoAmountOverall { get; set; }

        /// <summary>
        /// Used cargo; a value up to CargoAmountOverall is expected.
        /// </summary>
        [JsonProperty("cargo_amount_used/ui64")]
        public ulong CargoAmountUsed { get; set; }

        /// <summary>
        /// Should be 0 for Recall and Raid Missions
        /// </summary>
        [JsonProperty("cargo_metal/ui64")]
        public ulong CargoMetal { get; set; }

        /// <summary>
        /// Should be 0 for Recall and Raid Missions
        /// </summary>
        [JsonProperty("cargo_poly/ui64")]
        public ulong CargoPoly { get; set; }

        /// <summary>
        /// Should be 0 for Recall and Raid Missions
        /// </summary>
        [JsonProperty("cargo_am/ui64")]
        public ulong CargoAm { get; set; }

        /// <summary>
        /// defined only for ressource fleet actions and only for last hit location
        /// </summary>
        [JsonProperty("bunker_army_percent/ui8")]
        public ushort BunkerArmyPercent { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the real amount of damage done by the defender's fleet
        ///     the real amount of damage done by the defender's defense
        /// </summary>
        [JsonProperty("defender_fleet_contribution_damage/ui64")]
        public ulong DefenderFleetContributionDamage { get; set; }
        /// <summary>
        /// Paired with the fleet damage above; both are set only for Pve or Pvp.
        /// </summary>
        [JsonProperty("defender_defense_contribution_damage/ui64")]
        public ulong DefenderDefenseContributionDamage { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the remaining hull for defender's fleet at the end of the fleet action
        ///     the remaining hull for NpcFleet at the end of the fleet action ( if Npc destroyed, it should be 0 )
        /// </summary>
        [JsonProperty("defender_fleet_hp/ui64")]
        public ulong DefenderFleetHp { get; set; }
        [JsonProperty("defender_defense_hp/ui64")]
        public ulong DefenderDefenseHp { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the defender fleet power ratio against attack fleet power at the start of the battle
        /// </summary>
        [JsonProperty("defender_battle_fleet_power/ui64")]
        public ulong DefenderBattleFleetPower { get; set; }
        [JsonProperty("defender_battle_defense_power/ui64")]
        public ulong DefenderBattleDefensePower { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the remaining hull for attacker's fleet at the end of the fleet action
        /// </summary>
        [JsonProperty("attacker_fleet_hp/ui64")]
        public ulong AttackerHp { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the attacker fleet power ratio against defender fleet power at the start of the battle
        /// </summary>
        [JsonProperty("attacker_fleet_power/ui64")]
        public ulong AttackerFleetPower { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp and fleet action result is Attacker and Draw
        ///     the real amount of  dmg done by the attacker
        /// </summary>
        [JsonProperty("attacker_contribution_damage/ui64")]
        public ulong AttackerContributionDamage { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the number of rounds overall
        ///     the number of attacks overall
        /// </summary>
        [JsonProperty("fleet_battle_rounds_overall/ui32")]
        public uint BattleRoundsOverall { get; set; }
        [JsonProperty("fleet_battle_attacks_overall/ui32")]
        public uint BattleAttacksOverall { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the number of rounds for attacker fleet ( 2 for NPC Battle)
        ///     the number of attacks for attacker fleet ( 2 for NPC Battle)
        /// </summary>
        [JsonProperty("fleet_battle_rounds_attacker/ui32")]
        public uint BattleAttackerRounds { get; set; }
        [JsonProperty("fleet_battle_attacks_attacker/ui32")]
        public uint BattleAttackerAttacks { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the number of rounds for defender fleet ( 2 for NPC Battle)
        ///     the number of attacks for defender fleet units( 2 for NPC Battle)
        /// </summary>
        [JsonProperty("fleet_battle_rounds_defender/ui32")]
        public uint BattleDefenderRounds { get; set; }
        [JsonProperty("fleet_battle_attacks_defender/ui32")]
        public uint BattleDefenderAttacks { get; set; }

        /// <summary>
        /// Defined only when missionType is Pve or Pvp
        ///     the number of rounds for defender defense units
        ///     the number of attacks for defender defense units
        /// </summary>
        [JsonProperty("fleet_battle_defense_rounds_defender/ui32")]
        public uint BattleDefenceUnitsRounds { get; set; }
        [JsonProperty("fleet_battle_defense_attacks_defender/ui32")]
        public uint BattleDefenceUnitsAttacks { get; set; }

        /// <summary>
        /// Resets every field to its default, including those with private setters that callers can
        /// only reach through the Set methods.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();

            MissionEnvType = MissionEnvType.None;
            NpcFaction = NpcFaction.None;
            FleetActionType = FleetActionType.None;
            FleetActionReason = FleetActionReason.None;
            AmConsumption = 0L;
            MissionType = MissionType.None;
            MissionTypeIndex = 0;
            MissionSrcX = 0;
            MissionSrcY = 0;
            MissionDestinationX = 0;
            MissionDestinationY = 0;
            FleetActionResult = FleetActionResult.None;
            Units = null;
            FleetSpeedPercent = 0;
            FleetSpeed = 0;
            OppenentLevel = 0;
            CargoAmountOverall = 0;
            CargoAmountUsed = 0;
            CargoMetal = 0;
            CargoPoly = 0;
            CargoAm = 0;
            BunkerArmyPercent = 0;
            DefenderFleetContributionDamage = 0L;
            DefenderDefenseContributionDamage = 0L;
            DefenderFleetHp = 0L;
            DefenderDefenseHp = 0L;
            DefenderBattleFleetPower = 0L;
            DefenderBattleDefensePower = 0L;
            AttackerHp = 0L;
            AttackerFleetPower = 0L;
            AttackerContributionDamage = 0L;
            BattleRoundsOverall = 0;
            BattleAttacksOverall = 0;
            BattleAttackerRounds = 0;
            BattleAttackerAttacks = 0;
            BattleDefenderRounds = 0;
            BattleDefenderAttacks = 0;
            BattleDefenceUnitsRounds = 0;
            BattleDefenceUnitsAttacks = 0;
        }
    }
}
