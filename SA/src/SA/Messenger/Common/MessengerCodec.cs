/*
 * Turns messenger network messages into bytes and back, framing each one as a single type-code
 * byte followed by an LZ4 MessagePack body inside a DotNetty buffer. Write tests the message
 * against every known type, writes that type's code, then serializes the object straight after it;
 * Read takes the code byte first and uses it to pick the type to deserialize from the remaining
 * bytes. Neither method touches shared state, but both carry the same table of 47 codes, 0x1
 * through 0x2F, and those tables must stay identical for round trips to work. The codes follow the
 * ordinal order of the type names, so adding a type in name order would renumber every type after
 * it on both sides.
 */
using System;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using SA.Network.Messages;
using static SA.Shared.Protocol.ClientToFrontendProtocol;

using DotNetty.Buffers;
using MessagePack;

namespace SA.Messenger.Common
{
    /// <summary>
    /// Has no fields, so an instance keeps nothing between calls. Write and Read are independent,
    /// and they agree only through the code table each one hard-codes.
    /// </summary>
    public sealed class MessengerCodec : IDataCodec
    {
        /// <summary>
        /// Appends one framed message at the buffer's current write position: first the code byte,
        /// then the compressed body. The blocks are separate if statements, not an if-else chain,
        /// so every test runs for every message. A null message, or one that matches none of the
        /// types, fails every test and leaves the buffer as it was, without an exception. The
        /// buffer's length prefixing or other framing is left to the caller.
        /// </summary>
        public void Write(INetworkMessage networkMessage, IByteBuffer buffer)
        {
            // The stream wraps the same buffer that the type byte goes into, so the payload lands
            // directly after that byte. It is created for writing and is not disposed
            // here.
            var bufferStream = new ByteBufferStream(buffer, canWrite: true);
            // Each block follows the same pattern: pattern-match the type, write its code, then
            // serialize through the shared stream. For example, an AddFriend message produces byte
            // 0x01 followed by its LZ4 MessagePack body. A new type needs one block here and a
            // matching case in Read.
            if (networkMessage is AddFriend asAddFriend)
            {
                // The code has to go before the body because Read consumes exactly one byte before
                // it hands the buffer to the deserializer.
                buffer.WriteByte(0x1);
                // The serializer writes through the stream, so the body lands right after the code
                // byte. Read has to use the LZ4 serializer as well, or it could not decode this
                // body.
                LZ4MessagePackSerializer.Serialize(bufferStream, asAddFriend);
            }
            if (networkMessage is AddFriendResponse asAddFriendResponse)
            {
                buffer.WriteByte(0x2);
                LZ4MessagePackSerializer.Serialize(bufferStream, asAddFriendResponse);
            }
            if (networkMessage is Attach asAttach)
            {
                buffer.WriteByte(0x3);
                LZ4MessagePackSerializer.Serialize(bufferStream, asAttach);
            }
            if (networkMessage is AttachResponse asAttachResponse)
            {
                buffer.WriteByte(0x4);
                LZ4MessagePackSerializer.Serialize(bufferStream, asAttachResponse);
            }
            if (networkMessage is ChangeColor asChangeColor)
            {
                buffer.WriteByte(0x5);
                LZ4MessagePackSerializer.Serialize(bufferStream, asChangeColor);
            }
            if (networkMessage is ChangeNickname asChangeNickname)
            {
                buffer.WriteByte(0x6);
                LZ4MessagePackSerializer.Serialize(bufferStream, asChangeNickname);
            }
            if (networkMessage is CreateGroup asCreateGroup)
            {
                buffer.WriteByte(0x7);
                LZ4MessagePackSerializer.Serialize(bufferStream, asCreateGroup);
            }
            if (networkMessage is CreateGroupResponse asCreateGroupResponse)
            {
                buffer.WriteByte(0x8);
                LZ4MessagePackSerializer.Serialize(bufferStream, asCreateGroupResponse);
            }
            if (networkMessage is Detach asDetach)
            {
                buffer.WriteByte(0x9);
                LZ4MessagePackSerializer.Serialize(bufferStream, asDetach);
            }
            if (networkMessage is FindContact asFindContact)
            {
                // Here the codes reach hex letters: 0xA is decimal 10 and 0xF, three blocks below,
                // is 15. The case labels in Read use the same hex values.
                buffer.WriteByte(0xA);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContact);
            }
            if (networkMessage is FindContactFiltered asFindContactFiltered)
            {
                buffer.WriteByte(0xB);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContactFiltered);
            }
            if (networkMessage is FindContactFilteredResponse asFindContactFilteredResponse)
            {
                buffer.WriteByte(0xC);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContactFilteredResponse);
            }
            if (networkMessage is FindContactMask asFindContactMask)
            {
                buffer.WriteByte(0xD);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContactMask);
            }
            if (networkMessage is FindContactMaskResponse asFindContactMaskResponse)
            {
                buffer.WriteByte(0xE);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContactMaskResponse);
            }
            if (networkMessage is FindContactResponse asFindContactResponse)
            {
                buffer.WriteByte(0xF);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindContactResponse);
            }
            if (networkMessage is FindGroup asFindGroup)
            {
                // 0x10 is decimal 16 and directly follows 0xF, so the sequence has no gap at the
                // change to two hex digits.
                buffer.WriteByte(0x10);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindGroup);
            }
            if (networkMessage is FindGroupFiltered asFindGroupFiltered)
            {
                buffer.WriteByte(0x11);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindGroupFiltered);
            }
            if (networkMessage is FindGroupFilteredResponse asFindGroupFilteredResponse)
            {
                buffer.WriteByte(0x12);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindGroupFilteredResponse);
            }
            if (networkMessage is FindGroupResponse asFindGroupResponse)
            {
                buffer.WriteByte(0x13);
                LZ4MessagePackSerializer.Serialize(bufferStream, asFindGroupResponse);
            }
            if (networkMessage is GetCorrespondence asGetCorrespondence)
            {
                buffer.WriteByte(0x14);
                LZ4MessagePackSerializer.Serialize(bufferStream, asGetCorrespondence);
            }
            if (networkMessage is GetCorrespondenceResponse asGetCorrespondenceResponse)
            {
                buffer.WriteByte(0x15);
                LZ4MessagePackSerializer.Serialize(bufferStream, asGetCorrespondenceResponse);
            }
            if (networkMessage is InviteToGroup asInviteToGroup)
            {
                buffer.WriteByte(0x16);
                LZ4MessagePackSerializer.Serialize(bufferStream, asInviteToGroup);
            }
            if (networkMessage is InviteToGroupResponse asInviteToGroupResponse)
            {
                buffer.WriteByte(0x17);
                LZ4MessagePackSerializer.Serialize(bufferStream, asInviteToGroupResponse);
            }
            if (networkMessage is LeaveGroup asLeaveGroup)
            {
                buffer.WriteByte(0x18);
                LZ4MessagePackSerializer.Serialize(bufferStream, asLeaveGroup);
            }
            if (networkMessage is LeaveGroupResponse asLeaveGroupResponse)
            {
                buffer.WriteByte(0x19);
                LZ4MessagePackSerializer.Serialize(bufferStream, asLeaveGroupResponse);
            }
            if (networkMessage is OnAvatarUrlChanged asOnAvatarUrlChanged)
            {
                // The types whose names begin with On take the consecutive codes 0x1A to 0x28,
                // decimal 26 to 40, listed in name order.
                buffer.WriteByte(0x1A);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnAvatarUrlChanged);
            }
            if (networkMessage is OnBanned asOnBanned)
            {
                buffer.WriteByte(0x1B);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnBanned);
            }
            if (networkMessage is OnColorChanged asOnColorChanged)
            {
                buffer.WriteByte(0x1C);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnColorChanged);
            }
            if (networkMessage is OnCorpTagChanged asOnCorpTagChanged)
            {
                buffer.WriteByte(0x1D);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnCorpTagChanged);
            }
            if (networkMessage is OnCorpTierChanged asOnCorpTierChanged)
            {
                buffer.WriteByte(0x1E);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnCorpTierChanged);
            }
            if (networkMessage is OnFriendAdded asOnFriendAdded)
            {
                buffer.WriteByte(0x1F);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnFriendAdded);
            }
            if (networkMessage is OnFriendAttached asOnFriendAttached)
            {
                buffer.WriteByte(0x20);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnFriendAttached);
            }
            if (networkMessage is OnFriendDettached asOnFriendDettached)
            {
                buffer.WriteByte(0x21);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnFriendDettached);
            }
            if (networkMessage is OnFriendRemoved asOnFriendRemoved)
            {
                buffer.WriteByte(0x22);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnFriendRemoved);
            }
            if (networkMessage is OnGroupJoined asOnGroupJoined)
            {
                buffer.WriteByte(0x23);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnGroupJoined);
            }
            if (networkMessage is OnGroupJoinedByContact asOnGroupJoinedByContact)
            {
                buffer.WriteByte(0x24);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnGroupJoinedByContact);
            }
            if (networkMessage is OnGroupLeaved asOnGroupLeaved)
            {
                buffer.WriteByte(0x25);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnGroupLeaved);
            }
            if (networkMessage is OnGroupLeavedByContact asOnGroupLeavedByContact)
            {
                buffer.WriteByte(0x26);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnGroupLeavedByContact);
            }
            if (networkMessage is OnLeagueChanged asOnLeagueChanged)
            {
                buffer.WriteByte(0x27);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnLeagueChanged);
            }
            if (networkMessage is OnNicknameChanged asOnNicknameChanged)
            {
                buffer.WriteByte(0x28);
                LZ4MessagePackSerializer.Serialize(bufferStream, asOnNicknameChanged);
            }
            if (networkMessage is PostToContact asPostToContact)
            {
                buffer.WriteByte(0x29);
                LZ4MessagePackSerializer.Serialize(bufferStream, asPostToContact);
            }
            if (networkMessage is PostToContactResponse asPostToContactResponse)
            {
                buffer.WriteByte(0x2A);
                LZ4MessagePackSerializer.Serialize(bufferStream, asPostToContactResponse);
            }
            if (networkMessage is PostToGroup asPostToGroup)
            {
                buffer.WriteByte(0x2B);
                LZ4MessagePackSerializer.Serialize(bufferStream, asPostToGroup);
            }
            if (networkMessage is ReceiveGroupMessage asReceiveGroupMessage)
            {
                buffer.WriteByte(0x2C);
                LZ4MessagePackSerializer.Serialize(bufferStream, asReceiveGroupMessage);
            }
            if (networkMessage is ReceivePersonalMessage asReceivePersonalMessage)
            {
                buffer.WriteByte(0x2D);
                LZ4MessagePackSerializer.Serialize(bufferStream, asReceivePersonalMessage);
            }
            if (networkMessage is RemoveFriend asRemoveFriend)
            {
                buffer.WriteByte(0x2E);
                LZ4MessagePackSerializer.Serialize(bufferStream, asRemoveFriend);
            }
            if (networkMessage is RemoveFriendResponse asRemoveFriendResponse)
            {
                // 0x2F is decimal 47, the highest code. The next free code would be 0x30 (48),
                // which Read currently sends to its default branch.
                buffer.WriteByte(0x2F);
                LZ4MessagePackSerializer.Serialize(bufferStream, asRemoveFriendResponse);
            }
        }

        /// <summary>
        /// Decodes one message from the buffer's readable bytes. The buffer must have at least one
        /// readable byte, and the reader index must sit on the code byte, with the body directly
        /// after it. The type is chosen from the code alone, so a body written under some other
        /// code is read as the type named in the matching case here.
        /// </summary>
        public INetworkMessage Read(IByteBuffer buffer)
        {
            // ReadByte moves the reader index forward by one. Because of that, the stream created
            // next starts at the first body byte, not at the code.
            var opcode = buffer.ReadByte();
            // Unlike in Write, this stream reads from the buffer. It is never disposed in this
            // method.
            var bufferStream = new ByteBufferStream(buffer, canWrite: false);
            // Each case returns at once, so one call consumes one code and decodes one body. The
            // values are a byte, 0 to 255, and only 0x1 to 0x2F have cases. Code 0 and everything
            // from 0x30 up go to default.
            switch (opcode)
            {
                case 0x1:
                    // The case pairs must mirror Write exactly: here 0x1 maps to AddFriend, as it
                    // does in Write's first block, and each later case must map to the same type
                    // as the block with that code.
                    return LZ4MessagePackSerializer.Deserialize<AddFriend>(bufferStream);
                case 0x2:
                    return LZ4MessagePackSerializer.Deserialize<AddFriendResponse>(bufferStream);
                case 0x3:
                    return LZ4MessagePackSerializer.Deserialize<Attach>(bufferStream);
                case 0x4:
                    return LZ4MessagePackSerializer.Deserialize<AttachResponse>(bufferStream);
                case 0x5:
                    return LZ4MessagePackSerializer.Deserialize<ChangeColor>(bufferStream);
                case 0x6:
                    return LZ4MessagePackSerializer.Deserialize<ChangeNickname>(bufferStream);
                case 0x7:
                    return LZ4MessagePackSerializer.Deserialize<CreateGroup>(bufferStream);
                case 0x8:
                    return LZ4MessagePackSerializer.Deserialize<CreateGroupResponse>(bufferStream);
                case 0x9:
                    return LZ4MessagePackSerializer.Deserialize<Detach>(bufferStream);
                case 0xA:
                    return LZ4MessagePackSerializer.Deserialize<FindContact>(bufferStream);
                case 0xB:
                    return LZ4MessagePackSerializer.Deserialize<FindContactFiltered>(bufferStream);
                case 0xC:
                    return LZ4MessagePackSerializer.Deserialize<FindContactFilteredResponse>(bufferStream);
                case 0xD:
                    return LZ4MessagePackSerializer.Deserialize<FindContactMask>(bufferStream);
                case 0xE:
                    return LZ4MessagePackSerializer.Deserialize<FindContactMaskResponse>(bufferStream);
                case 0xF:
                    return LZ4MessagePackSerializer.Deserialize<FindContactResponse>(bufferStream);
                case 0x10:
                    return LZ4MessagePackSerializer.Deserialize<FindGroup>(bufferStream);
                case 0x11:
                    return LZ4MessagePackSerializer.Deserialize<FindGroupFiltered>(bufferStream);
                case 0x12:
                    return LZ4MessagePackSerializer.Deserialize<FindGroupFilteredResponse>(bufferStream);
                case 0x13:
                    return LZ4MessagePackSerializer.Deserialize<FindGroupResponse>(bufferStream);
                case 0x14:
                    return LZ4MessagePackSerializer.Deserialize<GetCorrespondence>(bufferStream);
                case 0x15:
                    return LZ4MessagePackSerializer.Deserialize<GetCorrespondenceResponse>(bufferStream);
                case 0x16:
                    return LZ4MessagePackSerializer.Deserialize<InviteToGroup>(bufferStream);
                case 0x17:
                    return LZ4MessagePackSerializer.Deserialize<InviteToGroupResponse>(bufferStream);
                case 0x18:
                    return LZ4MessagePackSerializer.Deserialize<LeaveGroup>(bufferStream);
                case 0x19:
                    return LZ4MessagePackSerializer.Deserialize<LeaveGroupResponse>(bufferStream);
                case 0x1A:
                    return LZ4MessagePackSerializer.Deserialize<OnAvatarUrlChanged>(bufferStream);
                case 0x1B:
                    return LZ4MessagePackSerializer.Deserialize<OnBanned>(bufferStream);
                case 0x1C:
                    return LZ4MessagePackSerializer.Deserialize<OnColorChanged>(bufferStream);
                case 0x1D:
                    return LZ4MessagePackSerializer.Deserialize<OnCorpTagChanged>(bufferStream);
                case 0x1E:
                    return LZ4MessagePackSerializer.Deserialize<OnCorpTierChanged>(bufferStream);
                case 0x1F:
                    return LZ4MessagePackSerializer.Deserialize<OnFriendAdded>(bufferStream);
                case 0x20:
                    return LZ4MessagePackSerializer.Deserialize<OnFriendAttached>(bufferStream);
                case 0x21:
                    return LZ4MessagePackSerializer.Deserialize<OnFriendDettached>(bufferStream);
                case 0x22:
                    return LZ4MessagePackSerializer.Deserialize<OnFriendRemoved>(bufferStream);
                case 0x23:
                    return LZ4MessagePackSerializer.Deserialize<OnGroupJoined>(bufferStream);
                case 0x24:
                    return LZ4MessagePackSerializer.Deserialize<OnGroupJoinedByContact>(bufferStream);
                case 0x25:
                    return LZ4MessagePackSerializer.Deserialize<OnGroupLeaved>(bufferStream);
                case 0x26:
                    return LZ4MessagePackSerializer.Deserialize<OnGroupLeavedByContact>(bufferStream);
                case 0x27:
                    return LZ4MessagePackSerializer.Deserialize<OnLeagueChanged>(bufferStream);
                case 0x28:
                    return LZ4MessagePackSerializer.Deserialize<OnNicknameChanged>(bufferStream);
                case 0x29:
                    return LZ4MessagePackSerializer.Deserialize<PostToContact>(bufferStream);
                case 0x2A:
                    return LZ4MessagePackSerializer.Deserialize<PostToContactResponse>(bufferStream);
                case 0x2B:
                    return LZ4MessagePackSerializer.Deserialize<PostToGroup>(bufferStream);
                case 0x2C:
                    return LZ4MessagePackSerializer.Deserialize<ReceiveGroupMessage>(bufferStream);
                case 0x2D:
                    return LZ4MessagePackSerializer.Deserialize<ReceivePersonalMessage>(bufferStream);
                case 0x2E:
                    return LZ4MessagePackSerializer.Deserialize<RemoveFriend>(bufferStream);
                case 0x2F:
                    // RemoveFriendResponse is the last pair, at 0x2F, which matches the final
                    // block in Write.
                    return LZ4MessagePackSerializer.Deserialize<RemoveFriendResponse>(bufferStream);
                default:
                    // The message is the code in decimal, since byte.ToString formats as decimal.
                    // For example, a code of 0x30 gives the message "48". The code byte has
                    // already been consumed when this throws, and the body bytes are left unread.
                    throw new NotSupportedException(opcode.ToString());
            }
        }
    }
}
