/*
 * Converts a battle report's per-opponent data and its resource totals to and from MessagePack
 * arrays indexed by field position. Serialize writes a header with the element count and then each
 * field in index order. Plain numbers use the direct int, long, ulong and double writers; strings,
 * lists, nullables, Guid and the game's own types go through formatters obtained from the resolver
 * passed in. Deserialize reads the header, fills locals by index and skips unknown indices, and
 * only then builds the object, so a shorter array leaves later fields at their defaults. A null
 * object round-trips as a single nil byte.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle {
    /// <summary>
    /// Array layout, 28 elements: 0 UserId, 1 UserName, 2 UserCorporation, 3 CorporationName, 4
    /// CorporationFlag, 5 AvatarUri, 6 PlanetId, 7 PlanetName, 8 UserPowerBeforeBattle, 9
    /// UserPowerDif, 10 Type, 11 StartUnits, 12 ShipUnitsPower, 13 DefenseUnitsPower, 14 DeadUnits,
    /// 15 ResurrectedUnits, 16 DeadShipsPower, 17 SavedShipsPower, 18 DeadDefenseUnitsPower, 19
    /// SavedDefenseUnitsPower, 20 Technologies, 21 Boosts, 22 Efficiency, 23 Level, 24 Faction, 25
    /// ReportEntityId, 26 DefenseUnitsDamage, 27 FleetDamage.
    /// </summary>
    public sealed class BattleReport_OpponentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent> {
        
        public BattleReport_OpponentFormatter() {
        }

        /// <summary>
        /// Returns the number of bytes written from offset onward. The writes below advance offset
        /// in the same order that the case labels in Deserialize expect.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent value, global::MessagePack.IFormatterResolver formatterResolver) {
            // Null becomes one nil byte, which Deserialize turns back into null with readSize 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // 28 is more than the 15 that a one-byte fixarray header can hold, so the general
            // header writer is used here. In MessagePack that writer emits the three-byte array16
            // form for counts from 16 to 65535.
            offset += global::MessagePack.MessagePackBinary.WriteArrayHeader(ref bytes, offset, 28);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.UserCorporation, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.CorporationName, formatterResolver);
            // CorporationFlag, Level and Faction are nullable, so their formatters write nil for a
            // missing value and read it back as null rather than as a default.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>>(formatterResolver).Serialize(ref bytes, offset, value.CorporationFlag, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.AvatarUri, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.PlanetName, formatterResolver);
            // Power before battle is stored as a double while the difference after it is an int,
            // so indices 8 and 9 are read back with the matching double and int readers.
            offset += global::MessagePack.MessagePackBinary.WriteDouble(ref bytes, offset, value.UserPowerBeforeBattle);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserPowerDif);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType>(formatterResolver).Serialize(ref bytes, offset, value.Type, formatterResolver);
            // StartUnits, DeadUnits and ResurrectedUnits share one list formatter type. A null
            // list is still written through that formatter, so its index stays occupied and later
            // indices do not shift.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Serialize(ref bytes, offset, value.StartUnits, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.ShipUnitsPower);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.DefenseUnitsPower);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Serialize(ref bytes, offset, value.DeadUnits, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Serialize(ref bytes, offset, value.ResurrectedUnits, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.DeadShipsPower);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.SavedShipsPower);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.DeadDefenseUnitsPower);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.SavedDefenseUnitsPower);
            // Technologies is declared as IList rather than List, so it goes through the
            // resolver's IList formatter, and Deserialize gets back whatever concrete list that
            // formatter builds.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Technologies, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Boosts, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Efficiency);
            // A Level with no value writes nil and reads back as null, whereas Efficiency, just
            // before it, is a plain int.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<int>>(formatterResolver).Serialize(ref bytes, offset, value.Level, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>>(formatterResolver).Serialize(ref bytes, offset, value.Faction, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Guid>(formatterResolver).Serialize(ref bytes, offset, value.ReportEntityId, formatterResolver);
            // The two damage totals are unsigned 64-bit values, written and read with the UInt64
            // calls. Unlike the signed power totals above, they can hold values above
            // long.MaxValue.
            offset += global::MessagePack.MessagePackBinary.WriteUInt64(ref bytes, offset, value.DefenseUnitsDamage);
            offset += global::MessagePack.MessagePackBinary.WriteUInt64(ref bytes, offset, value.FleetDamage);
            // Total bytes for the opponent: the header plus all 28 elements, nested lists
            // included.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one opponent starting at offset and reports through readSize the total bytes
        /// consumed, nested lists included, so the caller can continue after it.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            
            var startOffset = offset;
            // The stored count drives the loop. Data with fewer than 28 elements is still
            // readable, and any extra elements are skipped.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Each local starts at its default, which the built object keeps when its index is
            // absent. For example, a 26-element array leaves DefenseUnitsDamage and FleetDamage at
            // 0.
            var __UserId__ = default(int);
            var __UserName__ = default(string);
            var __UserCorporation__ = default(string);
            var __CorporationName__ = default(string);
            var __CorporationFlag__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag?);
            var __AvatarUri__ = default(string);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __PlanetName__ = default(string);
            var __UserPowerBeforeBattle__ = default(double);
            var __UserPowerDif__ = default(int);
            var __Type__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType);
            var __StartUnits__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            var __ShipUnitsPower__ = default(long);
            var __DefenseUnitsPower__ = default(long);
            var __DeadUnits__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            var __ResurrectedUnits__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            var __DeadShipsPower__ = default(long);
            var __SavedShipsPower__ = default(long);
            var __DeadDefenseUnitsPower__ = default(long);
            var __SavedDefenseUnitsPower__ = default(long);
            var __Technologies__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>);
            var __Boosts__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __Efficiency__ = default(int);
            var __Level__ = default(int?);
            var __Faction__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction?);
            var __ReportEntityId__ = default(global::System.Guid);
            var __DefenseUnitsDamage__ = default(ulong);
            var __FleetDamage__ = default(ulong);
            
            // Elements are consumed strictly in array order; the switch only decides which local
            // receives the current one.
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 0: __UserId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __UserName__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __UserCorporation__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 3: __CorporationName__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 4: __CorporationFlag__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 5: __AvatarUri__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 6: __PlanetId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 7: __PlanetName__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 8: __UserPowerBeforeBattle__ = global::MessagePack.MessagePackBinary.ReadDouble(bytes, offset, out readSize); break;
                    case 9: __UserPowerDif__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 10: __Type__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 11: __StartUnits__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 12: __ShipUnitsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 13: __DefenseUnitsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 14: __DeadUnits__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 15: __ResurrectedUnits__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 16: __DeadShipsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 17: __SavedShipsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 18: __DeadDefenseUnitsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 19: __SavedDefenseUnitsPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    // Technologies is read back through the IList formatter, the same formatter
                    // type that Serialize used at index 20.
                    case 20: __Technologies__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 21: __Boosts__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 22: __Efficiency__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 23: __Level__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 24: __Faction__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 25: __ReportEntityId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Guid>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 26: __DefenseUnitsDamage__ = global::MessagePack.MessagePackBinary.ReadUInt64(bytes, offset, out readSize); break;
                    case 27: __FleetDamage__ = global::MessagePack.MessagePackBinary.ReadUInt64(bytes, offset, out readSize); break;
                    // Any index of 28 or more is skipped as one whole value with ReadNextBlock,
                    // nested arrays or maps included, so an array with extra trailing elements
                    // still reads.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                // The branch above set readSize to the size of the element it handled, so this
                // keeps offset on the first byte of the next element.
                offset += readSize;
            }
            
            // From here readSize covers the whole opponent: the header plus every element, skipped
            // ones included.
            readSize = offset - startOffset;
            // The object is created after the loop and filled through property setters, so
            // Opponent needs an accessible parameterless constructor and settable properties for
            // all 28 fields.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent();
            ____result.UserId = __UserId__;
            ____result.UserName = __UserName__;
            ____result.UserCorporation = __UserCorporation__;
            ____result.CorporationName = __CorporationName__;
            ____result.CorporationFlag = __CorporationFlag__;
            ____result.AvatarUri = __AvatarUri__;
            ____result.PlanetId = __PlanetId__;
            ____result.PlanetName = __PlanetName__;
            ____result.UserPowerBeforeBattle = __UserPowerBeforeBattle__;
            ____result.UserPowerDif = __UserPowerDif__;
            ____result.Type = __Type__;
            ____result.StartUnits = __StartUnits__;
            ____result.ShipUnitsPower = __ShipUnitsPower__;
            ____result.DefenseUnitsPower = __DefenseUnitsPower__;
            ____result.DeadUnits = __DeadUnits__;
            ____result.ResurrectedUnits = __ResurrectedUnits__;
            ____result.DeadShipsPower = __DeadShipsPower__;
            ____result.SavedShipsPower = __SavedShipsPower__;
            ____result.DeadDefenseUnitsPower = __DeadDefenseUnitsPower__;
            ____result.SavedDefenseUnitsPower = __SavedDefenseUnitsPower__;
            ____result.Technologies = __Technologies__;
            ____result.Boosts = __Boosts__;
            ____result.Efficiency = __Efficiency__;
            ____result.Level = __Level__;
            ____result.Faction = __Faction__;
            ____result.ReportEntityId = __ReportEntityId__;
            ____result.DefenseUnitsDamage = __DefenseUnitsDamage__;
            ____result.FleetDamage = __FleetDamage__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Array layout, 5 elements, each a Resources value: 0 Debris, 1 RecycledDebris, 2
    /// CapturedDebris, 3 TotalResources, 4 CapturedResources.
    /// </summary>
    public sealed class BattleReport_BattleResourcesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources> {
        
        public BattleReport_BattleResourcesFormatter() {
        }

        /// <summary>
        /// All five fields use one nested formatter type, so only their positions tell them apart.
        /// Swapping two writes here would swap the two values after a round trip without raising
        /// any error.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources value, global::MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Five elements fit in the one-byte fixarray header, unlike the 28-element opponent
            // above.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Serialize(ref bytes, offset, value.Debris, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Serialize(ref bytes, offset, value.RecycledDebris, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Serialize(ref bytes, offset, value.CapturedDebris, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Serialize(ref bytes, offset, value.TotalResources, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Serialize(ref bytes, offset, value.CapturedResources, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __Debris__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            var __RecycledDebris__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            var __CapturedDebris__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            var __TotalResources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            // For example, a 3-element array leaves TotalResources and CapturedResources at their
            // defaults.
            var __CapturedResources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 0: __Debris__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 1: __RecycledDebris__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __CapturedDebris__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 3: __TotalResources__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 4: __CapturedResources__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Index 5 and above are stepped over with ReadNextBlock.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // Total bytes consumed for the whole resources array, header included.
            readSize = offset - startOffset;
            // Built after the loop, so BattleResources needs an accessible parameterless
            // constructor and settable properties.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources();
            ____result.Debris = __Debris__;
            ____result.RecycledDebris = __RecycledDebris__;
            ____result.CapturedDebris = __CapturedDebris__;
            ____result.TotalResources = __TotalResources__;
            ____result.CapturedResources = __CapturedResources__;
            return ____result;
        }
    }
    
}
