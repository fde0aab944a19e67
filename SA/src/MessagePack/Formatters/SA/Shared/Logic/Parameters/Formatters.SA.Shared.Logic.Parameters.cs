/*
 * Converts four event reward parameter types to and from MessagePack arrays in which each
 * element's position stands for one member. Serialize writes nil for a null object; otherwise it
 * writes an array header with the member count, then the members in position order, and returns
 * how many bytes it wrote. Deserialize reverses this: it checks for nil, reads the header, and
 * assigns each element by position into locals. It skips positions it does not know and builds the
 * object only at the end. The two league types hold arrays of the reward and milestone types,
 * written through whatever formatter the resolver gives for those array types.
 */
using SA.Shared.Logic.Parameters;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters
{
    /// <summary>
    /// Writes an EventReward as a four-element array: position 0 PlaceFrom, 1 PlaceTo, 2
    /// RewardDescription, 3 Reward. Serialize and Deserialize must agree on these positions; moving
    /// a member on one side only shifts every later value into the wrong field.
    /// </summary>
    public sealed class EventRewardFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Parameters.EventReward>
    {

        /// <summary>
        /// Returns the number of bytes written starting at offset, which the caller adds to its own
        /// offset. The buffer is passed by ref so the MessagePackBinary write helpers can replace
        /// it with a larger array when it runs out of room.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.EventReward value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes the single nil byte, and the returned size lets an
                // enclosing writer carry on; Deserialize detects this byte with IsNil and returns
                // null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The header count must equal the number of member writes below, here 4, because a
            // reader uses it to know how many elements follow. The fixarray form holds counts up
            // to 15 in one byte.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);

            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.PlaceFrom);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.PlaceTo);
            // Reference-typed members go through the resolver. GetFormatterWithVerify throws when
            // the resolver has no formatter for the type, so the resolver in use must cover string
            // and ItemInfo[].
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.RewardDescription, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.Reward, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Parameters.EventReward Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is one byte in MessagePack, so that is all the reader consumes for a null
                // object.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The element count comes from the payload, not from the 4 this formatter writes, so
            // shorter or longer arrays are still accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Locals start at their defaults so that elements absent from a short array leave the
            // member at 0 or null. For example, a two-element array sets PlaceFrom and PlaceTo and
            // leaves RewardDescription and Reward null.
            var __PlaceFrom__ = default(int);
            var __PlaceTo__ = default(int);
            var __RewardDescription__ = default(string);
            var __Reward__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            
            for (var i = 0; i < length; i++)
            {
                // The loop index is the element position, so each case number ties one position to
                // one member.
                switch (i)
                {
                    case 0:
                        __PlaceFrom__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __PlaceTo__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __RewardDescription__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Reward__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions past 3 are skipped whole with ReadNextBlock, which returns the
                        // size of the element including any nested content. A five-element array
                        // reads the first four and drops the fifth.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize to the byte size of the element it just read, so
                // advancing here keeps offset on the first byte of the next element.
                offset += readSize;
            }

            // readSize is reused for the total span from the header to the end of the last
            // element, replacing the size of that last element.
            readSize = offset - startOffset;

            // The object is created only after all reads, using the parameterless constructor and
            // property setters, so EventReward must offer both.
            var ____result = new global::SA.Shared.Logic.Parameters.EventReward();
            ____result.PlaceFrom = __PlaceFrom__;
            ____result.PlaceTo = __PlaceTo__;
            ____result.RewardDescription = __RewardDescription__;
            ____result.Reward = __Reward__;
            return ____result;
        }
    }


    /// <summary>
    /// Writes EventLeagueRewards as a two-element array: position 0 LeagueId, position 1 the
    /// Rewards array. The same nil, header, position-switch and skip steps as in
    /// EventRewardFormatter apply.
    /// </summary>
    public sealed class EventLeagueRewardsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Parameters.EventLeagueRewards>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.EventLeagueRewards value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);

            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LeagueId);
            // The whole EventReward array is a single element of this outer array. Its items are
            // written by whatever formatter the resolver supplies for EventReward[], so its size
            // is only known once the call returns.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.EventReward[]>().Serialize(ref bytes, offset, value.Rewards, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Parameters.EventLeagueRewards Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // An empty array (length 0) skips the loop and yields LeagueId 0 with Rewards null.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __LeagueId__ = default(int);
            var __Rewards__ = default(global::SA.Shared.Logic.Parameters.EventReward[]);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __LeagueId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        // readSize here covers the whole nested array, so the offset step after
                        // the switch jumps past every EventReward in it.
                        __Rewards__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.EventReward[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Parameters.EventLeagueRewards();
            ____result.LeagueId = __LeagueId__;
            ____result.Rewards = __Rewards__;
            return ____result;
        }
    }


    /// <summary>
    /// Writes EventMilestone as a three-element array: position 0 PointsCount, 1 RewardDescription,
    /// 2 Reward. RewardDescription and Reward sit one position earlier than in EventReward, so
    /// payloads of the two types do not line up with each other's formatter.
    /// </summary>
    public sealed class EventMilestoneFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Parameters.EventMilestone>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.EventMilestone value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);

            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.PointsCount);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.RewardDescription, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.Reward, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Parameters.EventMilestone Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __PointsCount__ = default(int);
            var __RewardDescription__ = default(string);
            var __Reward__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PointsCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __RewardDescription__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Reward__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any fourth or later element is skipped, leaving the three known members
                        // as read.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Parameters.EventMilestone();
            ____result.PointsCount = __PointsCount__;
            ____result.RewardDescription = __RewardDescription__;
            ____result.Reward = __Reward__;
            return ____result;
        }
    }


    /// <summary>
    /// Writes EventLeagueMilestones as a two-element array: position 0 LeagueId, position 1 the
    /// Milestones array. It has the same layout as EventLeagueRewards, differing only in the
    /// element type of the array.
    /// </summary>
    public sealed class EventLeagueMilestonesFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Parameters.EventLeagueMilestones>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.EventLeagueMilestones value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);

            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LeagueId);
            // Milestones is written as one nested element through the resolver's EventMilestone[]
            // formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.EventMilestone[]>().Serialize(ref bytes, offset, value.Milestones, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Parameters.EventLeagueMilestones Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __LeagueId__ = default(int);
            var __Milestones__ = default(global::SA.Shared.Logic.Parameters.EventMilestone[]);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __LeagueId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __Milestones__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.EventMilestone[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Parameters.EventLeagueMilestones();
            ____result.LeagueId = __LeagueId__;
            ____result.Milestones = __Milestones__;
            return ____result;
        }
    }

}
