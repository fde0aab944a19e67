/*
 * Stores the outcome of a battle flight: the mission, the result, debris, a resource breakdown and
 * one Opponent record for each side, all serialized by integer MessagePack key. Each Opponent is
 * filled through its SetInfo overloads and SetDead* methods. GetInitiatorInfo and GetDefenderInfo
 * turn Opponent data into participant info. The resource properties and the dead-unit queries are
 * computed views over the stored fields and are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MessagePack;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.World;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Logic.Storable.Reports.Flight.Battle
{
    [MessagePackObject(false)]
    public class BattleReport : FlightReport
    {
        /// <summary>
        /// Both sides start as empty Opponent instances, so a new report can be filled in directly.
        /// Keys 6 and 7 follow Mission and Result in the stored array whatever the declaration
        /// order, because MessagePack orders members by key.
        /// </summary>
        [Key(6)] public Opponent Attacker = new Opponent();

        [Key(7)] public Opponent Defender = new Opponent();

        /// <summary>
        /// Keys 4 and 5 continue after the flight id, which FlightReport stores at key 3.
        /// </summary>
        [Key(4)] public FlightMissionType Mission;

        [Key(5)] public ResultType Result;

        /// <summary>
        /// This Debris at key 8 is a separate value from UserResources.Debris; nothing here keeps
        /// the two in step.
        /// </summary>
        [Key(8)] public Resources Debris;

        /// <summary>
        /// May be null, which the three properties below map to default(Resources).
        /// </summary>
        [Key(9)] public BattleResources UserResources;

        [Key(10)] public bool WasBattlePerformed;

        [Key(11)] public bool IsTargetDestroyed;

        /// <summary>
        /// Sets Type to Battle; derived classes run this constructor too, so a BattleResult also
        /// reports Battle.
        /// </summary>
        public BattleReport() { Type = ReportType.Battle; }

        /// <summary>
        /// IgnoreMember keeps this out of MessagePack; it is read from UserResources on every
        /// access.
        /// </summary>
        [IgnoreMember]
        public Resources RecycledDebris
        {
            get => UserResources?.RecycledDebris ?? default(Resources);
        }

        [IgnoreMember]
        public Resources CapturedDebris
        {
            get => UserResources?.CapturedDebris ?? default(Resources);
        }

        [IgnoreMember]
        public Resources CapturedResources
        {
            get => UserResources?.CapturedResources ?? default(Resources);
        }

        /// <summary>
        /// Returns the attacker's dead units followed by the defender's. An empty sequence stands
        /// in when the attacker's list is null, and the defender's list, which may also be null, is
        /// added through ConcatIfNotNull.
        /// </summary>
        public IEnumerable<UnitInfo> GetAllDeadUnits()
        {
            IEnumerable<UnitInfo> deadUnits 
                = Attacker.DeadUnits ?? Enumerable.Empty<UnitInfo>();
            deadUnits = deadUnits.ConcatIfNotNull(Defender.DeadUnits);
            return deadUnits;
        }

        /// <summary>
        /// Returns the defender's dead units only when the defender's planet equals fleetPlanet;
        /// any other planet gives an empty sequence. On a match the stored list comes back as it
        /// is, so the result is null when DeadUnits was never set.
        /// </summary>
        public IEnumerable<UnitInfo> GetDefenderDeadUnits(PlanetId fleetPlanet)
        {
            if (Defender.PlanetId.Equals(fleetPlanet))
            {
                return Defender.DeadUnits;
            }

            return Enumerable.Empty<UnitInfo>();
        }

        /// <summary>
        /// Appends the battle details to the base text; each side is rendered by
        /// Opponent.ToStringEx, and the three resource values come from the UserResources-backed
        /// properties.
        /// </summary>
        public override string ToStringEx()
        {
            return base.ToStringEx() +
                   $"\n[BattleReport: Result={Result}, \n[Attacker={Attacker.ToStringEx()}],\n[Defender={Defender.ToStringEx()}],\nMission={Mission},\nRecycledDebris={RecycledDebris},\nCapturedDebris={CapturedDebris},\nCapturedResources={CapturedResources}";
        }

        /// <summary>
        /// Always builds user info from Attacker, whatever Attacker.Type holds. Convert.ToInt64
        /// rounds the double power to the nearest whole number, with ties going to the even number:
        /// 1234.5 gives 1234 and 1235.5 gives 1236. A missing Level becomes 0.
        /// </summary>
        public override ParticipantInfo GetInitiatorInfo()
        {
            return new UserParticipantInfo(Attacker.UserId, Attacker.PlanetId, 
                Attacker.UserName,
                Convert.ToInt64(Attacker.UserPowerBeforeBattle), Attacker.Level ?? 0,
                Attacker.UserCorporation, Attacker.CorporationName, Attacker.CorporationFlag, 
                Attacker.AvatarUri, false, 
                Attacker.ReportEntityId);
        }

        public override ParticipantInfo GetDefenderInfo()
        {
            // Only OpponentType.Player takes this branch; None, Npc and User all fall through to
            // the NPC branch below.
            if (Defender.Type == OpponentType.Player)
            {
                return new UserParticipantInfo(Defender.UserId, Defender.PlanetId, Defender.UserName,
                    Convert.ToInt64(Defender.UserPowerBeforeBattle),
                    Defender.Level ?? 0, Defender.UserCorporation, Defender.CorporationName, Defender.CorporationFlag, Defender.AvatarUri, false, Defender.ReportEntityId);
            }

            // A non-player defender is reported with its stored Level and Faction, falling back to
            // -1 and Antimatter when they are missing; its type is always Global.
            return new NpcParticipantInfo(Defender.PlanetId, Defender.UserName, Convert.ToInt64(Defender.UserPowerBeforeBattle),
                Defender.Level ?? -1, Defender.Faction ?? NpcFaction.Antimatter, NpcType.Global, false, Defender.ReportEntityId);
        }

        /// <summary>
        /// Resource figures for one battle, at keys 0 to 4. BattleReport exposes RecycledDebris,
        /// CapturedDebris and CapturedResources from this class; Debris and TotalResources have no
        /// wrapper property here.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class BattleResources
        {
            [Key(0)]
            public Resources Debris;

            [Key(1)]
            public Resources RecycledDebris;

            [Key(2)]
            public Resources CapturedDebris;

            [Key(3)]
            public Resources TotalResources;

            [Key(4)]
            public Resources CapturedResources;
        }
        
        /// <summary>
        /// One side of the battle: identity, planet, unit lists and power figures, serialized at
        /// keys 0 to 27. The SetInfo overloads fill identity and Type. The SetDead* methods derive
        /// the dead and saved power totals from DeadUnits and ResurrectedUnits.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class Opponent : IPowerProvider
        {
            [Key(0)]
            public int UserId { get; set; }

            [Key(1)]
            public string UserName { get; set; }

            [Key(2)]
            public string UserCorporation { get; set; }

            [Key(3)]
            public string CorporationName { get; set; }

            [Key(4)]
            public CorporationFlag? CorporationFlag { get; set; }

            [Key(5)]
            public string AvatarUri { get; set; }

            [Key(6)]
            public PlanetId PlanetId { get; set; }

            [Key(7)]
            public string PlanetName { get; set; }

            /// <summary>
            /// The participant-info builders round this double, while GetPower truncates it, so the
            /// two results can differ by one.
            /// </summary>
            [Key(8)]
            public double UserPowerBeforeBattle { get; set; }

            /// <summary>
            /// ToStringEx prints this under the label UserPower; SetInfo sets it to 0 only for a
            /// planet that has no user.
            /// </summary>
            [Key(9)]
            public int UserPowerDif { get; set; }

            [Key(10)]
            public OpponentType Type { get; set; }

            [Key(11)]
            public List<UnitInfo> StartUnits { get; set; }

            [Key(12)]
            public long ShipUnitsPower { get; set; }

            [Key(13)]
            public long DefenseUnitsPower { get; set; }

            /// <summary>
            /// Holds ships and defense units together; SetDeadPower splits their power by each
            /// unit's Category.
            /// </summary>
            [Key(14)]
            public List<UnitInfo> DeadUnits { get; set; }

            /// <summary>
            /// Feeds SavedDefenseUnitsPower in SetDeadDefenderPower.
            /// </summary>
            [Key(15)]
            public List<UnitInfo> ResurrectedUnits { get; set; }

            /// <summary>
            /// Every SetDeadPower call overwrites the two Dead totals. The two Saved totals are
            /// written only by SetDeadAttackerPower and SetDeadDefenderPower.
            /// </summary>
            [Key(16)]
            public long DeadShipsPower { get; set; }

            [Key(17)]
            public long SavedShipsPower { get; set; }

            [Key(18)]
            public long DeadDefenseUnitsPower { get; set; }

            [Key(19)]
            public long SavedDefenseUnitsPower { get; set; }

            [Key(20)]
            public IList<TechnologyInfo> Technologies { get; set; }

            [Key(21)]
            public List<EntityInfo> Boosts { get; set; }

            [Key(22)]
            public int Efficiency { get; set; }

            /// <summary>
            /// Stays null until a SetInfo overload fills it; the participant builders read null as
            /// 0 for players and -1 for NPCs.
            /// </summary>
            [Key(23)]
            public int? Level { get; set; }

            [Key(24)]
            public NpcFaction? Faction { get; set; }

            /// <summary>
            /// Set from user.UserReportId or from the NPC's NpcId, and passed on to participant
            /// info.
            /// </summary>
            [Key(25)]
            public Guid ReportEntityId { get; set; }

            [Key(26)]
            public UInt64 DefenseUnitsDamage { get; set; }
            
            [Key(27)]
            public UInt64 FleetDamage { get; set; }
            
            /// <summary>
            /// The cast truncates toward zero, so 10.7 gives 10 here, while the participant info
            /// gets 11.
            /// </summary>
            public long GetPower()
            {
                return (long) UserPowerBeforeBattle;
            }

            /// <summary>
            /// SetDeadPower has to run first, because SavedShipsPower copies the DeadShipsPower it
            /// has just computed. After this call the attacker's saved ship power equals its dead
            /// ship power; defense power is not copied.
            /// </summary>
            public void SetDeadAttackerPower(User user)
            {
                SetDeadPower(user.Bonuses);
                SavedShipsPower = DeadShipsPower;
            }

            /// <summary>
            /// Recomputes dead power, then works out what the defender gets back. The whole
            /// DeadUnits list goes to WarpModule.CalculateEligibleForRepair along with the
            /// repair-shop capacity still available, and the power of the UnitsMoved it returns
            /// becomes SavedShipsPower. ResurrectedUnits sets SavedDefenseUnitsPower in the same
            /// way. When a list or UnitsMoved is null, the matching saved value keeps what it held
            /// before; it is not reset to zero.
            /// </summary>
            public void SetDeadDefenderPower(User user)
            {
                SetDeadPower(user.Bonuses);

                if (DeadUnits != null)
                {
                    var repairedUnits = WarpModule.CalculateEligibleForRepair(DeadUnits, user.Warp.GetAvailableRepairShopCapacity());
                    var units = repairedUnits.UnitsMoved;

                    if (units != null)
                    {
                        SavedShipsPower = Fleet.CalculateTotalPower(units, user.Bonuses);
                    }
                }

                if (ResurrectedUnits != null)
                {
                    SavedDefenseUnitsPower = Fleet.CalculateTotalPower(ResurrectedUnits, user.Bonuses);
                }
            }

            /// <summary>
            /// Sums the bonus-adjusted power of each DeadUnits entry, using unit parameters looked
            /// up in GameParams.Instance. Entries whose Category is Defense count as defense, and
            /// every other category counts as ships. For example, a Defense entry worth 300 and a
            /// ship entry worth 500 give DeadDefenseUnitsPower 300 and DeadShipsPower 500. A null
            /// DeadUnits writes zero to both totals, replacing any earlier values.
            /// </summary>
            public void SetDeadPower(IBonusApplicator bonusApplicator)
            {
                long shipPower = 0;
                long defensePower = 0;

                if (DeadUnits != null)
                {
                    foreach (var unit in DeadUnits)
                    {
                        var unitParams = GameParams.Instance.GetUnitParams(unit.Id);
                        var unitPower = Fleet.CalculateFleetPower(unitParams, unit.Count, bonusApplicator);

                        if (unitParams.Category == UnitParams.CategoryType.Defense)
                        {
                            defensePower += unitPower;
                        }
                        else
                        {
                            shipPower += unitPower;
                        }
                    }
                }

                DeadShipsPower = shipPower;
                DeadDefenseUnitsPower = defensePower;
            }

            /// <summary>
            /// Fills identity for a player side. With a user, the id, name, corporation tag, name
            /// and flag, avatar, level and report id are copied, and user.Corporations must be
            /// non-null. Without a user but with a planet, the name comes from the planet and
            /// UserPowerDif is reset to 0. The planet id and name are copied whenever a planet is
            /// given. Type becomes Player in every case, even when both arguments are null, and
            /// UserPowerBeforeBattle is not touched.
            /// </summary>
            public void SetInfo(User user, IGalaxyEntity planet)
            {
                if (user != null)
                {
                    UserId = user.Id;
                    UserName = user.Name;
                    UserCorporation = user.Corporations.Tag;
                    CorporationName = user.Corporations.Name;
                    CorporationFlag = user.Corporations.Flag;
                    AvatarUri = user.AvatarUrl;
                    Level = user.Level;
                    ReportEntityId = user.UserReportId;
                }
                else if (planet != null)
                {
                    // The as-cast yields null for any other IGalaxyEntity type, which then falls
                    // back to planet.Name.
                    var galaxyEntity = planet as GalaxyEntity;
                    UserName = galaxyEntity != null ? galaxyEntity.UserName : planet.Name;
                    UserPowerDif = 0;
                }

                if (planet != null)
                {
                    PlanetId = planet.Id;
                    PlanetName = planet.Name;
                }

                Type = OpponentType.Player;
            }

            /// <summary>
            /// Fills an NPC side from a station. The display name comes from NpcStation.NpcNames
            /// indexed by faction, PlanetName is set empty, and Type, Faction, Level and
            /// ReportEntityId are set from the station. User fields such as UserId keep their
            /// earlier values, and a null station throws ArgumentNullException.
            /// </summary>
            public void SetInfo(NpcStation npcStation)
            {
                if (npcStation == null)
                {
                    throw new ArgumentNullException(nameof(npcStation));
                }

                UserName = NpcStation.NpcNames[npcStation.Faction];
                PlanetId = npcStation.Id;
                PlanetName = string.Empty;
                Type = OpponentType.Npc;
                Faction = npcStation.Faction;
                Level = npcStation.Level;
                ReportEntityId = npcStation.NpcId;
            }

            /// <summary>
            /// Works like the NpcStation overload, but the location comes from NpcInfo.PlanetId;
            /// the names still come from NpcStation.NpcNames.
            /// </summary>
            public void SetInfo(NpcInfo npcStation)
            {
                if (npcStation == null)
                {
                    throw new ArgumentNullException(nameof(npcStation));
                }

                UserName = NpcStation.NpcNames[npcStation.Faction];
                PlanetId = npcStation.PlanetId;
                PlanetName = string.Empty;
                Type = OpponentType.Npc;
                Faction = npcStation.Faction;
                Level = npcStation.Level;
                ReportEntityId = npcStation.NpcId;
            }

            /// <summary>
            /// Builds a one-line summary in which each list appears as its count or the word null.
            /// It then writes every StartUnits and DeadUnits entry on its own line;
            /// ResurrectedUnits, Technologies and Boosts appear only as counts.
            /// </summary>
            public string ToStringEx()
            {
                StringBuilder stringBuilder = new StringBuilder(
                    $"[Opponent: UserId={UserId}, UserName={UserName}, UserCorporation={UserCorporation}, PlanetId={PlanetId}, PlanetName={PlanetName}, UserPower={UserPowerDif}, StartUnits={(StartUnits != null ? StartUnits.Count.ToString() : "null")}, DeadUnits={(DeadUnits != null ? DeadUnits.Count.ToString() : "null")}, ResurrectedUnits={(ResurrectedUnits != null ? ResurrectedUnits.Count.ToString() : "null")}, Technologies={(Technologies != null ? Technologies.Count.ToString() : "null")}, Boosts={(Boosts != null ? Boosts.Count.ToString() : "null")},Level={(Level != null ? Level.ToString() : "null")}]");

                if (StartUnits != null && StartUnits.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + "StartUnits:" + Environment.NewLine);
                    foreach (var unit in StartUnits)
                    {
                        // StringBuilder.Append(object) writes the UnitInfo's ToString text.
                        stringBuilder.Append(unit);
                        stringBuilder.Append(Environment.NewLine);
                    }
                }

                if (DeadUnits != null && DeadUnits.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + "DeadUnits:" + Environment.NewLine);
                    foreach (var unit in DeadUnits)
                    {
                        stringBuilder.Append(unit);
                        stringBuilder.Append(Environment.NewLine);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Stored as numbers; User has no explicit value and so takes 3. Inserting or reordering
        /// members changes what stored reports decode to.
        /// </summary>
        public enum OpponentType
        {
            None = 0,
            Player = 1,
            Npc = 2,
            User,
        }

        /// <summary>
        /// The implicit values run from None as 0 to PlayerWin as 4 and are stored as numbers, so
        /// member order matters here too.
        /// </summary>
        public enum ResultType
        {
            None,
            Win,
            Defeat,
            Attacker,
            PlayerWin,
        }
    }
}
