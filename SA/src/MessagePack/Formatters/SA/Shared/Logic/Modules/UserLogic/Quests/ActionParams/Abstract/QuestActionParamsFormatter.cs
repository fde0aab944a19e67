/*
 * Converts a QuestActionParams reference to and from MessagePack as a tagged union over five
 * concrete subtypes, chosen by exact runtime type. The constructor builds two lookup tables that
 * are only read afterwards. Serialize looks up the value's type to get an integer tag, then writes
 * a two-element array of tag and body, handing the body to the resolver's formatter for that
 * subtype. Deserialize reads the same shape back, maps the tag through the second table to the
 * matching subtype formatter, and skips any body whose tag it does not know.
 */
#pragma warning disable 105
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;
using MessagePack;

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 472
#pragma warning disable 162

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    public sealed class QuestActionParamsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams>
    {
        /// <summary>
        /// Keyed by exact runtime type handle. Each value pairs the tag written to the wire (Key)
        /// with the switch case Serialize runs (Value); here both are equal, 0 to 4. A type missing
        /// from this table, including a class derived from one of the five, is written as nil.
        /// </summary>
        readonly Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a tag read from the wire to the case in Deserialize. It has to stay the inverse of
        /// the Key-to-Value pairs above, or data written by Serialize would come back as a
        /// different subtype or be skipped.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public QuestActionParamsFormatter()
        {
            this.typeToKeyAndJumpMap = new Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>>(5, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams).TypeHandle, new KeyValuePair<int, int>(4, 4) },
            };
            this.keyToJumpMap = new Dictionary<int, int>(5)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
            };
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset. The buffer is passed by ref
        /// because the write helpers may swap in a larger array when it runs out of room.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // A null value and a value of an unmapped type both take the else branch, so both
            // produce a single nil.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                // Every union value is an array of exactly two items, tag then body; a fixarray
                // header for two elements takes one byte.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // The switch uses the jump index rather than the tag, so wire tags need not equal
                // case numbers. Each cast cannot fail, because the type lookup matched that exact
                // type.
                switch (keyValuePair.Value)
                {
                    case 0:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams)value, formatterResolver); 
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams)value, formatterResolver); 
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams)value, formatterResolver); 
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams)value, formatterResolver); 
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams)value, formatterResolver); 
                        break;
                }

                // The count covers header, tag and body: starting at offset 10 with a one-byte tag
                // and a 20-byte body, offset ends at 32 and 22 is returned.
                return offset - startOffset;
            }
            else
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
        }

        /// <summary>
        /// Reads one value at offset and reports through readSize how many bytes it consumed, so a
        /// caller reading an enclosing structure can move past it.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil takes one byte, so the caller advances by exactly one.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Anything other than a two-element array throws rather than being read partially.
            if (length != 2) throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams");
            offset += readSize;
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;
            // When the tag is missing, TryGetValue writes 0 into key, which would select case 0.
            // Resetting to -1 sends unknown tags to the default branch instead.
            if (!this.keyToJumpMap.TryGetValue(key, out key)) key = -1;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams result = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams);
            switch (key)
            {
                case 0:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // An unknown tag's body is skipped whole, so the method returns null but still
                    // reports the full length and the surrounding read stays aligned.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    offset += readSize;
                    break;
            }

            // readSize was reused for each part; this final value is the whole span from the array
            // header through the body.
            readSize = offset - startOffset;
            return result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 414
#pragma warning restore 472
#pragma warning restore 162
