/*
 * Converts UserPromoInfo objects to and from a five-element MessagePack array in the fixed order
 * PromoItemId, IsUsed, NeedTierRotation, LastShownDate, ShowDelay. Only the string goes through
 * the resolver; the booleans and integers are written and read with MessagePackBinary directly.
 * Deserialize reads elements by index, so the order of writes in Serialize and the case numbers in
 * the switch must stay in step.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserPromoInfoFormatter : IMessagePackFormatter<UserPromoInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, UserPromoInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // The count 5 matches the five writes below. To add a field, raise this count and
            // append its write at the end, so older data, which is read by index, keeps its
            // meaning.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.PromoItemId, formatterResolver);
            // Each boolean takes one byte in MessagePack, so the two flags add exactly two bytes
            // to the total.
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUsed);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.NeedTierRotation);
            // LastShownDate is written as a 64-bit value and ShowDelay as a 32-bit one. The reader
            // uses ReadInt64 and ReadInt32 at the same positions to match.
            offset += MessagePackBinary.WriteInt64(ref bytes, offset, value.LastShownDate);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ShowDelay);
            return offset - startOffset;
        }

        public UserPromoInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            string f_PromoItemId = null;
            bool f_IsUsed = false;
            bool f_NeedTierRotation = false;
            long f_LastShownDate = 0L;
            int f_ShowDelay = 0;

            // With a shorter array, the unread fields keep the starting values above (null, false,
            // false, 0, 0). With a longer array, the extra elements are skipped by ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_PromoItemId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_IsUsed = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 2:
                        f_NeedTierRotation = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        f_LastShownDate = MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 4:
                        f_ShowDelay = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            readSize = offset - startOffset;
            return new UserPromoInfo
            {
                PromoItemId = f_PromoItemId,
                IsUsed = f_IsUsed,
                NeedTierRotation = f_NeedTierRotation,
                LastShownDate = f_LastShownDate,
                ShowDelay = f_ShowDelay
            };
        }
    }
}
