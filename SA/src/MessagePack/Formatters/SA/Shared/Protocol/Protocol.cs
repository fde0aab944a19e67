#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    /// <summary>
    /// Encodes OnColorChanged as a one-element array holding its Int32 Color at index 0.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnColorChangedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnColorChanged>
    {

        public ClientToFrontendProtocol_OnColorChangedFormatter()
        {
        }

        /// <summary>
        /// Writes at offset and returns the number of bytes written, so the caller can advance its
        /// own position by that amount. The buffer is passed by ref because the writers may replace
        /// it with a larger array when space runs out.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnColorChanged value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null message becomes a single nil byte, which Deserialize recognises through IsNil
            // before reading any header.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // The count written here must equal the number of members written below, or a reader
            // would pair later bytes with the wrong fields; small counts such as 1 fit the
            // one-byte fixed array form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Color takes index 0. MessagePack stores small integers compactly, so for Color = 5
            // the header and value take one byte each and the method returns 2.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Color);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one object starting at offset and sets readSize to the number of bytes it spanned,
        /// counting the header, so a caller reading a larger structure knows where the next item
        /// starts.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnColorChanged Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil is one byte long, so the caller advances by exactly 1 and gets null back.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header gives the element count actually present, which need not be 1; the loop
            // below copes with fewer or more.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // If the array is empty the loop never runs, and the result keeps Color at 0.
            var __Color__ = default(int);
            
            // Each case sets readSize to the size of the element it handled, and the loop's
            // increment then moves offset past that element before the next index is read.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __Color__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        continue;
                    default:
                        // Any index beyond the known member is skipped whole, so an array with
                        // extra trailing elements still decodes and readSize still covers them.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // readSize is reused inside the loop for single elements and is overwritten here with
            // the full span. For a header byte plus a one-byte Color this gives 2.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnColorChanged()
            {
                Color = __Color__
            };
        }
    }

    /// <summary>
    /// Encodes ReceivePersonalMessage as a one-element array that wraps a nested Message object.
    /// </summary>
    public sealed class ClientToFrontendProtocol_ReceivePersonalMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceivePersonalMessage>
    {

        public ClientToFrontendProtocol_ReceivePersonalMessageFormatter()
        {
        }

        /// <summary>
        /// The same array layout as the other formatters, except that the single member is written
        /// by whatever Message formatter the resolver supplies.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceivePersonalMessage value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // GetFormatterWithVerify fails when the resolver has no formatter for Message, so that
            // type must be registered with the resolver passed in. The nested formatter's return
            // value covers the whole nested object.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message>().Serialize(ref bytes, offset, value.Message, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Mirrors Serialize. The nested Message is decoded by the same resolver, so writer and
        /// reader have to be given matching resolvers for the bytes to round-trip.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceivePersonalMessage Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Message__ = default(global::SA.Messenger.Models.Message);
            
            // Each pass first runs a case that sets readSize, and only then does the increment
            // move offset forward.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The inner formatter reports the full size of the nested Message through
                        // readSize, so the loop increment jumps past all of its bytes rather than
                        // only its first byte.
                        __Message__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        // Unknown trailing elements are skipped, which lets a longer array still
                        // decode its first member.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The total span runs from the outer header to the end of the nested Message plus any
            // skipped elements.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceivePersonalMessage()
            {
                Message = __Message__
            };
        }
    }

    /// <summary>
    /// Encodes ReceiveGroupMessage as a two-element array: the nested Message at index 0 and the
    /// Int64 GroupId at index 1.
    /// </summary>
    public sealed class ClientToFrontendProtocol_ReceiveGroupMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceiveGroupMessage>
    {

        public ClientToFrontendProtocol_ReceiveGroupMessageFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceiveGroupMessage value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // The count of 2 matches the two writes that follow, and their order fixes the indexes
            // that Deserialize's cases expect.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message>().Serialize(ref bytes, offset, value.Message, formatterResolver);
            // GroupId comes second. Moving it before Message would need the case numbers in
            // Deserialize to move as well.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.GroupId);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceiveGroupMessage Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Message__ = default(global::SA.Messenger.Models.Message);
            var __GroupId__ = default(long);
            
            // This loop uses break and then advances offset after the switch; the effect is the
            // same as the continue-with-increment loops in the other formatters.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // Index 0 is always decoded as a Message, so data whose first element is
                        // something else cannot decode correctly here.
                        __Message__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // If the array holds only one element, this case never runs and GroupId
                        // stays 0.
                        __GroupId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        // With a three-element array, index 2 lands here and is skipped, so only
                        // Message and GroupId are kept.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // readSize was set by whichever case ran, so offset always moves past exactly one
                // element per pass.
                offset += readSize;
            }

            // For example, a three-element array yields a span of its header plus all three
            // elements, including the skipped one.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.ReceiveGroupMessage()
            {
                Message = __Message__,
                GroupId = __GroupId__
            };
        }
    }

    /// <summary>
    /// Encodes OnGroupJoined as a one-element array wrapping a nested ContactGroup.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnGroupJoinedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoined>
    {

        public ClientToFrontendProtocol_OnGroupJoinedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoined value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The ContactGroup formatter comes from the resolver and writes the group's full
            // contents in place, returning how many bytes it used.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.ContactGroup>().Serialize(ref bytes, offset, value.Group, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the array written by Serialize and rebuilds the group through the resolver's
        /// ContactGroup formatter.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoined Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Group__ = default(global::SA.Messenger.Models.ContactGroup);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The nested formatter's readSize covers the whole group, which keeps
                        // offset aligned with the next element.
                        __Group__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.ContactGroup>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The reported span includes the header and the entire nested group.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoined()
            {
                Group = __Group__
            };
        }
    }

    /// <summary>
    /// Encodes OnGroupLeaved as a one-element array holding only the Int64 GroupId, with no nested
    /// objects.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnGroupLeavedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeaved>
    {

        public ClientToFrontendProtocol_OnGroupLeavedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeaved value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Only the group's id is sent, not the group object that OnGroupJoined carries.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.GroupId);
            return offset - startOffset;
        }

        /// <summary>
        /// Returns null for nil, and otherwise a message whose GroupId is 0 when the array is
        /// empty.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeaved Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __GroupId__ = default(long);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt64 accepts the compact integer forms, so a small id written in
                        // one byte reads back into the 64-bit field.
                        __GroupId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // For a one-byte header and a small GroupId this span is 2 bytes.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeaved()
            {
                GroupId = __GroupId__
            };
        }
    }

    /// <summary>
    /// Encodes OnGroupJoinedByContact as a two-element array: the Int64 GroupId at index 0, then
    /// the nested Contact at index 1.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnGroupJoinedByContactFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoinedByContact>
    {

        public ClientToFrontendProtocol_OnGroupJoinedByContactFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoinedByContact value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // Here the id comes before the nested object, the reverse of ReceiveGroupMessage, so
            // each formatter's reads must follow its own write order.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.GroupId);
            // The Contact formatter is resolved on every call and writes the whole nested contact
            // after the id.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Serialize(ref bytes, offset, value.Contact, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Decodes index 0 as the group id and index 1 as a Contact; a one-element array leaves
        /// Contact at null.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoinedByContact Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __GroupId__ = default(long);
            var __Contact__ = default(global::SA.Messenger.Models.Contact);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __GroupId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 1:
                        // The Contact formatter reports the full nested size, so the increment
                        // after the switch lands exactly on any following element.
                        __Contact__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each pass advances by the size that the case just measured.
                offset += readSize;
            }

            // The span covers the header, the id, the nested contact and any skipped extras.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoinedByContact()
            {
                GroupId = __GroupId__,
                Contact = __Contact__
            };
        }
    }

    /// <summary>
    /// Encodes OnGroupLeavedByContact as a two-element array of Int64 values: GroupId at index 0
    /// and ContactId at index 1.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnGroupLeavedByContactFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeavedByContact>
    {

        public ClientToFrontendProtocol_OnGroupLeavedByContactFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeavedByContact value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.GroupId);
            // Both members are Int64, so swapping the order of these writes would still decode
            // without error but would silently swap the two ids.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.ContactId);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads two integers by position. Missing trailing elements leave the matching id at 0.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeavedByContact Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __GroupId__ = default(long);
            var __ContactId__ = default(long);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __GroupId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 1:
                        // Index 1 is the contact's id. It is never a nested Contact object as in
                        // OnGroupJoinedByContact.
                        __ContactId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The span includes the header, both ids and anything skipped by the default case.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeavedByContact()
            {
                GroupId = __GroupId__,
                ContactId = __ContactId__
            };
        }
    }

    /// <summary>
    /// Encodes OnFriendAdded as a one-element array wrapping a nested Contact.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnFriendAddedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAdded>
    {

        public ClientToFrontendProtocol_OnFriendAddedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAdded value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The same resolver-supplied Contact formatter as OnGroupJoinedByContact writes the
            // contact, so both messages encode a contact the same way.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Serialize(ref bytes, offset, value.Contact, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAdded Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Contact__ = default(global::SA.Messenger.Models.Contact);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The nested readSize lets the loop step over the whole contact in one
                        // increment.
                        __Contact__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // Reports the header plus the full nested contact as the bytes consumed.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAdded()
            {
                Contact = __Contact__
            };
        }
    }

    /// <summary>
    /// Encodes OnFriendRemoved as a one-element array holding the Int64 FriendId.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnFriendRemovedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendRemoved>
    {

        public ClientToFrontendProtocol_OnFriendRemovedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendRemoved value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // This layout is byte-for-byte the same as OnFriendAttached and OnFriendDettached for
            // the same id, so the bytes alone do not show which of the three was sent; the reader
            // must already know which formatter to apply.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.FriendId);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendRemoved Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __FriendId__ = default(long);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The friend id is read from index 0; an empty array leaves it at 0.
                        __FriendId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The span here matches what Serialize returned for the same message.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendRemoved()
            {
                FriendId = __FriendId__
            };
        }
    }

    /// <summary>
    /// Encodes OnFriendAttached as a one-element array holding the Int64 FriendId, with the same
    /// layout as OnFriendRemoved.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnFriendAttachedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAttached>
    {

        public ClientToFrontendProtocol_OnFriendAttachedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAttached value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Only the id travels, not a Contact object as in OnFriendAdded.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.FriendId);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAttached Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __FriendId__ = default(long);
            
            // The increment uses the readSize set by whichever case ran on that pass.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __FriendId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The total bytes consumed, header included, are reported back to the caller.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAttached()
            {
                FriendId = __FriendId__
            };
        }
    }

    /// <summary>
    /// Encodes OnFriendDettached as a one-element array holding the Int64 FriendId, with the same
    /// layout as OnFriendRemoved and OnFriendAttached.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnFriendDettachedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendDettached>
    {

        public ClientToFrontendProtocol_OnFriendDettachedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendDettached value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The single id is written at index 0 after a header count of 1.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.FriendId);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendDettached Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __FriendId__ = default(long);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    // Only index 0 is used, and every later element falls through to the skip
                    // below.
                    case 0:
                        __FriendId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The consumed span lets a caller reading a stream of messages continue from the right
            // byte.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendDettached()
            {
                FriendId = __FriendId__
            };
        }
    }

    /// <summary>
    /// Encodes OnCorpTagChanged as a one-element array holding the CorpTag string.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnCorpTagChangedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTagChanged>
    {

        public ClientToFrontendProtocol_OnCorpTagChangedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTagChanged value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The string is written by the resolver's string formatter rather than a
            // MessagePackBinary helper, so that formatter decides how the text is encoded.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CorpTag, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the array back, with CorpTag taken from the resolver's string formatter.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTagChanged Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __CorpTag__ = default(string);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The string formatter sets readSize to the full encoded length of the
                        // text, so the loop skips all of its bytes.
                        __CorpTag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The span covers the header plus the whole encoded string.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTagChanged()
            {
                CorpTag = __CorpTag__
            };
        }
    }

    /// <summary>
    /// Encodes OnCorpTierChanged as a one-element array holding the Int32 Tier, the same layout as
    /// OnColorChanged.
    /// </summary>
    public sealed class ClientToFrontendProtocol_OnCorpTierChangedFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTierChanged>
    {

        public ClientToFrontendProtocol_OnCorpTierChangedFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTierChanged value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Tier takes index 0. A small tier such as 3 is written as one byte, so the method
            // returns 2.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Tier);
            return offset - startOffset;
        }

        /// <summary>
        /// Mirrors Serialize. An empty array leaves Tier at 0.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTierChanged Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Tier__ = default(int);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt32 accepts any of the integer forms, so compact encodings read
                        // back into the 32-bit field.
                        __Tier__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        continue;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // For a header byte and a one-byte Tier the span is 2, the same size Serialize
            // returned.
            readSize = offset - startOffset;
            return new global::SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTierChanged()
            {
                Tier = __Tier__
            };
        }
    }

}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
