// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class ContactDetailsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.ContactDetails>
    {
        /// <summary>
        /// Writes a ContactDetails as a twelve-element array. Position 2 is a DateTime and
        /// positions 3 to 6 are collections, each written by the resolver's formatter for that
        /// exact declared type.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.ContactDetails value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Twelve is under the 0 to 15 limit of this one-byte header. That leaves room for
            // three more positions before the header could no longer hold the count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 12);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.ContactId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Nickname, formatterResolver);
            // BannedTill uses the resolver's DateTime formatter, so its encoding is whatever that
            // formatter produces.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.BannedTill, formatterResolver);
            // Each collection is a single element of the outer array however many items it holds,
            // so the header count stays twelve.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Group>>().Serialize(ref bytes, offset, value.PublicGroups, formatterResolver);
            // PrivateGroups holds ContactGroup items. ContactGroupFormatter writes each one as a
            // five-element array that itself nests Contact arrays.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.ContactGroup>>().Serialize(ref bytes, offset, value.PrivateGroups, formatterResolver);
            // Friends and Ignores share the declared type IList<Contact>, and so the same
            // formatter. Only their positions, 5 and 6, tell them apart.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>>().Serialize(ref bytes, offset, value.Friends, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>>().Serialize(ref bytes, offset, value.Ignores, formatterResolver);
            // From here the order is TextColor, AvatarUrl, CorpTag, CorpTier, League. This differs
            // from the order in ContactFormatter and BasicContactFormatter, so the shared fields
            // cannot be read across these types by position.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.TextColor, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CorpTag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.CorpTier, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.League, formatterResolver);
            // Total bytes written for the whole object, including every nested list.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.ContactDetails Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The sender's element count. Positions beyond it keep the defaults below, and
            // positions past 11 are skipped.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ContactId__ = default(long);
            var __Nickname__ = default(string);
            // If position 2 is absent, BannedTill stays at default(DateTime), which is
            // DateTime.MinValue.
            var __BannedTill__ = default(global::System.DateTime);
            // Absent list positions leave these lists null rather than empty, so callers reading
            // an older short array must handle null.
            var __PublicGroups__ = default(global::System.Collections.Generic.IList<global::SA.Messenger.Models.Group>);
            var __PrivateGroups__ = default(global::System.Collections.Generic.IList<global::SA.Messenger.Models.ContactGroup>);
            var __Friends__ = default(global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>);
            var __Ignores__ = default(global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>);
            var __TextColor__ = default(int);
            var __AvatarUrl__ = default(string);
            var __CorpTag__ = default(string);
            var __CorpTier__ = default(int);
            var __League__ = default(int);

            // Each pass consumes exactly one outer element, whether that element is a scalar or an
            // entire list.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ContactId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Nickname__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __BannedTill__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        // The list formatter reads the list header and every Group inside it. The
                        // readSize it reports covers the whole list, so the next pass starts at
                        // PrivateGroups.
                        __PublicGroups__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Group>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __PrivateGroups__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.ContactGroup>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // Reads the Friends list at position 5. Swapping this case with position 6
                        // would silently exchange the friend and ignore lists.
                        __Friends__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __Ignores__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Messenger.Models.Contact>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        // Position 7 is TextColor, matching the eighth Serialize call.
                        __TextColor__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __CorpTag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __CorpTier__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Position 11 is the last known field. For a twelve-element array, the loop
                    // ends after this case.
                    case 11:
                        __League__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips positions 12 and above whole. For example, a thirteen-element
                        // array still ends with offset just past its final element.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Moves past the element just read, nested or not.
                offset += readSize;
            }

            // Total consumed from startOffset. For a nil value the early return above reports 1
            // instead.
            readSize = offset - startOffset;

            // The instance is created only after all twelve positions have been handled, and every
            // property is set from the locals.
            var ____result = new global::SA.Messenger.Models.ContactDetails();
            ____result.ContactId = __ContactId__;
            ____result.Nickname = __Nickname__;
            ____result.BannedTill = __BannedTill__;
            ____result.PublicGroups = __PublicGroups__;
            ____result.PrivateGroups = __PrivateGroups__;
            ____result.Friends = __Friends__;
            ____result.Ignores = __Ignores__;
            ____result.TextColor = __TextColor__;
            ____result.AvatarUrl = __AvatarUrl__;
            ____result.CorpTag = __CorpTag__;
            ____result.CorpTier = __CorpTier__;
            ____result.League = __League__;
            return ____result;
        }
    }
}
