// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps CompletedQuest to a two-element MessagePack array: QuestId (int) at index 0 and
    /// CompletionTime (DateTime) at index 1.
    /// </summary>
    public sealed class CompletedQuestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest>
    {
        /// <summary>
        /// Returns the bytes written, which is 1 for a null quest. Otherwise it is the header plus
        /// the encoded int and DateTime, whose size depends on the resolver's DateTime formatter.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.QuestId, formatterResolver);
            // CompletionTime goes through the resolver's DateTime formatter, so which Kind and how
            // much precision survive the round trip depend on that formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.CompletionTime, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// If the array has one element, CompletionTime stays default(DateTime), that is
        /// DateTime.MinValue, and this cannot be told apart from a stored MinValue. An empty array
        /// also leaves QuestId at 0.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __QuestId__ = default(int);
            var __CompletionTime__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __QuestId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __CompletionTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements beyond index 1 are skipped whole, so data with added trailing
                        // members still reads.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The reported size covers everything from the header to the last element.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest();
            ____result.QuestId = __QuestId__;
            ____result.CompletionTime = __CompletionTime__;
            return ____result;
        }
    }
}
