// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Common.Versioning
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Carries the eleven members as a positional MessagePack array, index 0 DeviceIdentifier
    /// through index 10 DeviceModel, so the write order in Serialize and the case numbers in
    /// Deserialize must stay in step.
    /// </summary>
    public sealed class ClientToBackendDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.ClientToBackendData>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.ClientToBackendData value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null is written as the one-byte nil marker, checked first on read.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 11 must equal the number of members written below; a reader uses it
            // to know how many elements to take.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 11);
            // Each formatter returns the bytes it wrote and may grow bytes through ref, so offset
            // is advanced by that return before the next member. GetFormatterWithVerify throws
            // when the resolver has no formatter for the type.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.DeviceIdentifier, formatterResolver);
            // Identities and Platform go through the resolver's formatters for their own types,
            // which decide their encoding.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Common.Versioning.SocialNetworkData>>().Serialize(ref bytes, offset, value.Identities, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ClientPlatform>().Serialize(ref bytes, offset, value.Platform, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.NotificationToken, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetRealm, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.BundleId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AdsId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AppVersion, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.SharedLogicVersion, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.DeviceName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.DeviceModel, formatterResolver);
            // The return is the total size: the header plus all eleven members.
            return offset - startOffset;
        }

        public global::SA.Common.Versioning.ClientToBackendData Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                // Nil yields null with readSize 1, since it is a single byte.
                return null;
            }

            var startOffset = offset;
            // length is the sender's element count and may differ from 11.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Locals start at defaults, so members missing from a shorter array stay null or
            // default; for example a three-element array sets only DeviceIdentifier, Identities
            // and Platform.
            var __DeviceIdentifier__ = default(string);
            var __Identities__ = default(global::System.Collections.Generic.List<global::SA.Common.Versioning.SocialNetworkData>);
            var __Platform__ = default(global::SA.Common.Versioning.ClientPlatform);
            var __NotificationToken__ = default(string);
            var __TargetRealm__ = default(string);
            var __BundleId__ = default(string);
            var __AdsId__ = default(string);
            var __AppVersion__ = default(string);
            var __SharedLogicVersion__ = default(string);
            var __DeviceName__ = default(string);
            var __DeviceModel__ = default(string);

            for (int i = 0; i < length; i++)
            {
                // The element's position is its key, matching the index written by Serialize.
                var key = i;
                switch (key)
                {
                    case 0:
                        // Every case sets readSize to the bytes its element used, which the loop
                        // adds to offset.
                        __DeviceIdentifier__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Identities__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Common.Versioning.SocialNetworkData>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Platform__ = formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ClientPlatform>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __NotificationToken__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __TargetRealm__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __BundleId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __AdsId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __AppVersion__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __SharedLogicVersion__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __DeviceName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __DeviceModel__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indices beyond 10 are skipped whole, so an array from a writer with
                        // extra members still reads.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Without this advance the next element would be read from the same position.
                offset += readSize;
            }

            // readSize becomes the byte size of the whole value, from the array header through the
            // last element.
            readSize = offset - startOffset;

            // The object is built only after all elements are read, then each property is assigned
            // from its local, including the defaults for absent indices.
            var ____result = new global::SA.Common.Versioning.ClientToBackendData();
            ____result.DeviceIdentifier = __DeviceIdentifier__;
            ____result.Identities = __Identities__;
            ____result.Platform = __Platform__;
            ____result.NotificationToken = __NotificationToken__;
            ____result.TargetRealm = __TargetRealm__;
            ____result.BundleId = __BundleId__;
            ____result.AdsId = __AdsId__;
            ____result.AppVersion = __AppVersion__;
            ____result.SharedLogicVersion = __SharedLogicVersion__;
            ____result.DeviceName = __DeviceName__;
            ____result.DeviceModel = __DeviceModel__;
            return ____result;
        }
    }
}
