// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Common.Versioning
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Carries five members as a positional MessagePack array: UserId, Token, RealmId,
    /// IsFirstRegistration and GameServerStatus at indices 0 to 4, which Serialize's write order
    /// and Deserialize's cases must both keep.
    /// </summary>
    public sealed class RegistrationResponseDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.RegistrationResponseData>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.RegistrationResponseData value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null becomes the one-byte nil marker.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 5 must match the five members written next.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // Each call returns the bytes written; offset moves by that amount so the next member
            // follows directly.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Token, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.RealmId, formatterResolver);
            // A MessagePack bool is a single byte, true or false.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsFirstRegistration, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerStatus>().Serialize(ref bytes, offset, value.GameServerStatus, formatterResolver);
            // Returns the total size of the header and members.
            return offset - startOffset;
        }

        public global::SA.Common.Versioning.RegistrationResponseData Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is one byte, so readSize is 1 and the result is null.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Absent elements keep these defaults: a two-element array sets UserId and Token only,
            // leaving RealmId null, IsFirstRegistration false and GameServerStatus default, so a
            // missing UserId can't be told from a sent 0.
            var __UserId__ = default(int);
            var __Token__ = default(string);
            var __RealmId__ = default(string);
            var __IsFirstRegistration__ = default(bool);
            var __GameServerStatus__ = default(global::SA.Common.Versioning.ServerStatus);

            for (int i = 0; i < length; i++)
            {
                // The element's position is its key.
                var key = i;
                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Token__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __RealmId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __IsFirstRegistration__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __GameServerStatus__ = formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerStatus>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 4 are skipped whole with ReadNextBlock.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch set readSize to its element's bytes; adding it moves to the next
                // element.
                offset += readSize;
            }

            // readSize becomes the byte size of the whole value for the caller.
            readSize = offset - startOffset;

            // Properties are set only after every element is read.
            var ____result = new global::SA.Common.Versioning.RegistrationResponseData();
            ____result.UserId = __UserId__;
            ____result.Token = __Token__;
            ____result.RealmId = __RealmId__;
            ____result.IsFirstRegistration = __IsFirstRegistration__;
            ____result.GameServerStatus = __GameServerStatus__;
            return ____result;
        }
    }
}
