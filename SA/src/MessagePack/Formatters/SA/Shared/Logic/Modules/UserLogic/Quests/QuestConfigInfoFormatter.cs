// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps QuestConfigInfo to a four-element MessagePack array: TutorialType at index 0, Priority
    /// at index 1, ActionParams at index 2 and Reward at index 3. Serialize and Deserialize must
    /// keep these positions identical.
    /// </summary>
    public sealed class QuestConfigInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo>
    {
        /// <summary>
        /// Returns the bytes written. Each member is written through the resolver's formatter for
        /// its declared type, and GetFormatterWithVerify throws if TutorialType, QuestActionParams
        /// or the reward list has none registered.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 4 must equal the four writes below. A new member must be appended at index
            // 4, not inserted, so that stored positions keep their meaning.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType>().Serialize(ref bytes, offset, value.TutorialType, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Priority, formatterResolver);
            // ActionParams is declared as the abstract QuestActionParams, so the resolver must
            // supply a formatter for that abstract type. That formatter alone decides how the
            // concrete subclass is recorded and recreated.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams>().Serialize(ref bytes, offset, value.ActionParams, formatterResolver);
            // Reward goes through the List<UserQuestRewardInfo> formatter, which also needs a
            // formatter for UserQuestRewardInfo.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>>().Serialize(ref bytes, offset, value.Reward, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads into locals and builds the object only after the loop ends. Elements missing from
        /// a short array stay at their defaults: for example, a two-element array gives
        /// ActionParams null and Reward null.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TutorialType__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType);
            var __Priority__ = default(int);
            var __ActionParams__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams);
            var __Reward__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TutorialType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Priority__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // Reading uses the same abstract-type formatter that wrote the value, so
                        // the concrete ActionParams returned is whatever that formatter creates.
                        __ActionParams__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Reward__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 3 are skipped whole so that offset still reaches the
                        // end of the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The reported size includes the nested ActionParams and Reward data, so a caller
            // resumes right after this object.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo();
            ____result.TutorialType = __TutorialType__;
            ____result.Priority = __Priority__;
            ____result.ActionParams = __ActionParams__;
            ____result.Reward = __Reward__;
            return ____result;
        }
    }
}
