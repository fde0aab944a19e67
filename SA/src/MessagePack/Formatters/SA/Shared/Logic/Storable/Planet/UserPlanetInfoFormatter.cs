// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts UserPlanetInfo, the top-level planet record, to and from an eight-element array.
    /// Positions 0 to 7 hold Id, State, Buildings, Fleet, BunkerBuilding, AnsibleRingBuilding,
    /// TWCBuilding and UnitProductionBuildings. Most elements are whole nested objects whose
    /// layouts are defined by their own formatters: PlanetStateInfo, PlanetBuildingsInfo,
    /// TWCBuildingInfo and UnitProductionBuildingsInfo. Serialize writes the elements in position
    /// order, and Deserialize relies on that order alone, so reordering any element changes the
    /// meaning of stored data.
    /// </summary>
    public sealed class UserPlanetInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo>
    {
        /// <summary>
        /// Returns the total bytes written for the planet and all its nested objects. Because the
        /// buffer may be grown during the nested writes, callers must read bytes back after the
        /// call.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null planet is one nil byte, so the return value is 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Eight elements still fit the single-byte fixed array header, which holds counts up
            // to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // The planet identifier comes first, at position 0.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // Every nested object is written even when null, as one nil byte. For example, if Id
            // is set and the other seven are null, the result is 1 header byte, plus the size of
            // Id, plus 7 bytes.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo>().Serialize(ref bytes, offset, value.State, formatterResolver);
            // The buildings element is the three-element PlanetBuildingsInfo array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo>().Serialize(ref bytes, offset, value.Buildings, formatterResolver);
            // FleetInfo, BunkerBuildingInfo and AnsibleRingInfo are encoded by whatever formatters
            // the resolver holds for them. GetFormatterWithVerify throws if any is missing.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo>().Serialize(ref bytes, offset, value.Fleet, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.BunkerBuildingInfo>().Serialize(ref bytes, offset, value.BunkerBuilding, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo>().Serialize(ref bytes, offset, value.AnsibleRingBuilding, formatterResolver);
            // The TWC element is the one-element TWCBuildingInfo array, which holds the repair
            // list.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.TWCBuildingInfo>().Serialize(ref bytes, offset, value.TWCBuilding, formatterResolver);
            // Unit production buildings come last, at position 7, and carry the deepest nesting:
            // slots, then UnitProductionInfo.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.UnitProductionBuildingsInfo>().Serialize(ref bytes, offset, value.UnitProductionBuildings, formatterResolver);
            // The difference from startOffset covers the header and all eight nested values.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one planet at offset and returns the bytes consumed through readSize. readSize is
        /// 1 for nil.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The stored count decides how many positions are read, independent of the eight this
            // type knows.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Positions the data does not contain keep these defaults. For example, a six-element
            // array leaves TWCBuilding and UnitProductionBuildings null.
            var __Id__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __State__ = default(global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo);
            var __Buildings__ = default(global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo);
            var __Fleet__ = default(global::SA.Shared.Logic.Storable.Planet.FleetInfo);
            var __BunkerBuilding__ = default(global::SA.Shared.Logic.Storable.Planet.BunkerBuildingInfo);
            var __AnsibleRingBuilding__ = default(global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo);
            var __TWCBuilding__ = default(global::SA.Shared.Logic.Storable.Planet.TWCBuildingInfo);
            var __UnitProductionBuildings__ = default(global::SA.Shared.Logic.Storable.Planet.UnitProductionBuildingsInfo);

            // Each nested formatter reads its own whole array and reports its full size. offset
            // then moves to the next planet field, so one nested formatter that misreports its
            // size misplaces every field after it.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __State__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Buildings__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Fleet__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __BunkerBuilding__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.BunkerBuildingInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __AnsibleRingBuilding__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __TWCBuilding__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.TWCBuildingInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __UnitProductionBuildings__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.UnitProductionBuildingsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions 8 and above are skipped whole with ReadNextBlock.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize spans from the planet's header to the end of its last element.
            readSize = offset - startOffset;

            // The planet is assembled only after every nested object has been decoded, and each
            // property receives the reference its formatter returned.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo();
            ____result.Id = __Id__;
            ____result.State = __State__;
            ____result.Buildings = __Buildings__;
            ____result.Fleet = __Fleet__;
            ____result.BunkerBuilding = __BunkerBuilding__;
            ____result.AnsibleRingBuilding = __AnsibleRingBuilding__;
            ____result.TWCBuilding = __TWCBuilding__;
            ____result.UnitProductionBuildings = __UnitProductionBuildings__;
            return ____result;
        }
    }
}
