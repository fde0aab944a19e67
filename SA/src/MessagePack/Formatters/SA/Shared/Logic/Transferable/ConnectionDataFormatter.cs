// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// ConnectionData is written as an eight-element array: Token, ClientSharedLogicVersion,
    /// ClientGameProtocolVersion, ParamsInfo, InstallationData, SocialNetworks, UserName and
    /// AvatarUrl, at positions 0 to 7. Nested types are handed to the resolver's formatters, which
    /// write into the same buffer. Deserialize reads the same positions back. Null is stored as a
    /// single nil.
    /// </summary>
    public sealed class ConnectionDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.ConnectionData>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.ConnectionData value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null produces only a nil byte, and Deserialize returns null for it.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 8 must equal the number of writes below, because the reader sizes its loop
            // from this header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Each formatter returns the bytes it wrote. Adding that to offset is what places the
            // next field right after the previous one.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Token, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ClientSharedLogicVersion, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ClientGameProtocolVersion, formatterResolver);
            // The array of ParamsTransferInfo is written by the resolver's array formatter, which
            // in turn uses the formatter for ParamsTransferInfo for each element.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo[]>().Serialize(ref bytes, offset, value.ParamsInfo, formatterResolver);
            // InstallationData is nested as a single element at position 4, whatever size its own
            // encoding takes.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.InstallationData>().Serialize(ref bytes, offset, value.InstallationData, formatterResolver);
            // SocialNetworks is declared as IList, so the resolver must supply a formatter for
            // that interface type, and that formatter decides the concrete list built on reading.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Common.Versioning.SocialNetworkData>>().Serialize(ref bytes, offset, value.SocialNetworks, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);
            // The returned size spans the header and all nested content written by the inner
            // formatters.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.ConnectionData Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is tested first because ReadArrayHeader would not accept a nil byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The sender's element count sets how many positions are read. A shorter array leaves
            // the trailing fields null.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Token__ = default(string);
            var __ClientSharedLogicVersion__ = default(string);
            var __ClientGameProtocolVersion__ = default(string);
            var __ParamsInfo__ = default(global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo[]);
            var __InstallationData__ = default(global::SA.Shared.Logic.Storable.UserLogic.InstallationData);
            // Every local starts at null, and a field stays null when its position is absent from
            // the array.
            var __SocialNetworks__ = default(global::System.Collections.Generic.IList<global::SA.Common.Versioning.SocialNetworkData>);
            var __UserName__ = default(string);
            var __AvatarUrl__ = default(string);

            // For example, an array of six elements fills Token through SocialNetworks and leaves
            // UserName and AvatarUrl null. A ninth element is skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Token__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ClientSharedLogicVersion__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ClientGameProtocolVersion__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        // Must use the same array formatter type as Serialize so the element
                        // encoding lines up.
                        __ParamsInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __InstallationData__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.InstallationData>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // Read through the same IList formatter that wrote it, so the concrete
                        // list type comes from the resolver.
                        __SocialNetworks__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Common.Versioning.SocialNetworkData>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock skips an unknown element of any depth, keeping offset on
                        // the next element boundary.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Nested formatters report their full consumed size in readSize, so one step
                // covers an entire nested object.
                offset += readSize;
            }

            // Total consumed, header included, so an enclosing reader can continue after this
            // ConnectionData.
            readSize = offset - startOffset;

            // All eight fields are assigned from locals only after the whole array has been read.
            var ____result = new global::SA.Shared.Logic.Transferable.ConnectionData();
            ____result.Token = __Token__;
            ____result.ClientSharedLogicVersion = __ClientSharedLogicVersion__;
            ____result.ClientGameProtocolVersion = __ClientGameProtocolVersion__;
            ____result.ParamsInfo = __ParamsInfo__;
            ____result.InstallationData = __InstallationData__;
            ____result.SocialNetworks = __SocialNetworks__;
            ____result.UserName = __UserName__;
            ____result.AvatarUrl = __AvatarUrl__;
            return ____result;
        }
    }
}
