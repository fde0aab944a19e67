/*
 * Converts UserTutorialModuleInfo to and from a four-element MessagePack array: PassedTutorial at
 * 0, two lists of int at 1 and 2, and a TutorialBookmarkInfo at 3. The boolean is written and read
 * directly, and the lists and bookmark go through formatters the resolver supplies. Deserialize
 * reads each position into a local and assigns all four properties only after the loop. The two
 * int lists share one formatter type, so only their position tells them apart.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Tutorial;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class UserTutorialModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value is written as one nil byte, and the method returns 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 4 equals the four writes below, and it fits the one-byte
            // fixed-array form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // A boolean always takes one byte.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.PassedTutorial);
            // CompletedTutorialSequences and ReadyToLaunchTutorialSequences are encoded
            // identically. Swapping their write order would swap their values on read without any
            // error.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<int>>(formatterResolver).Serialize(ref bytes, offset, value.CompletedTutorialSequences, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<int>>(formatterResolver).Serialize(ref bytes, offset, value.ReadyToLaunchTutorialSequences, formatterResolver);
            // The bookmark's size is whatever its formatter returns. GetFormatterWithVerify throws
            // if the resolver has none.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo>(formatterResolver).Serialize(ref bytes, offset, value.TutorialBookmark, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // The stored count drives the loop; a count smaller than 4 simply leaves later fields
            // at their defaults.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Defaults apply to positions absent from the stored array: false for PassedTutorial
            // and null for both lists and the bookmark.
            bool __PassedTutorial__ = default(bool);
            global::System.Collections.Generic.List<int> __CompletedTutorialSequences__ = default(global::System.Collections.Generic.List<int>);
            global::System.Collections.Generic.List<int> __ReadyToLaunchTutorialSequences__ = default(global::System.Collections.Generic.List<int>);
            global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo __TutorialBookmark__ = default(global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo);

            // For example, a stored array of 1 element reads only PassedTutorial. A stored array
            // of 6 elements reads all four fields and skips the last two.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __PassedTutorial__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 1:
                        __CompletedTutorialSequences__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ReadyToLaunchTutorialSequences__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TutorialBookmark__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips an element beyond position 3 in full, nested contents included.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize becomes the bytes consumed from the array header through the last element.
            readSize = offset - startOffset;
            // The object is built through its parameterless constructor once all reads have
            // succeeded.
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo();
            result.PassedTutorial = __PassedTutorial__;
            result.CompletedTutorialSequences = __CompletedTutorialSequences__;
            result.ReadyToLaunchTutorialSequences = __ReadyToLaunchTutorialSequences__;
            result.TutorialBookmark = __TutorialBookmark__;
            return result;
        }
    }
}
