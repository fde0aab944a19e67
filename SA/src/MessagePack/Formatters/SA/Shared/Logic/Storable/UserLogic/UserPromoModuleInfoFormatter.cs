/*
 * Converts UserPromoModuleInfo objects to and from a six-element MessagePack array. In order, the
 * elements are an array of UserPromoInfo, a DateTime, an array of TierGivenDateInfo, a string
 * array, an array of GivenPromoInfo and a second string array. Every element goes through a
 * formatter obtained from the resolver, so nested items are encoded by whichever formatters that
 * resolver maps to those types, such as the ones in this namespace. The same resolver is passed
 * down on each call, so nested formatters look up their own element formatters from it.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserPromoModuleInfoFormatter : IMessagePackFormatter<UserPromoModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, UserPromoModuleInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // Six matches the six writes below. The two string arrays at indexes 3 and 5 share a
            // type, so swapping them would still parse but would put each list in the other field.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Each nested formatter returns the number of bytes it wrote, and adding that to
            // offset places the next element directly after it.
            offset += formatterResolver.GetFormatterWithVerify<UserPromoInfo[]>().Serialize(ref bytes, offset, value.PromosInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref bytes, offset, value.LastPaymentDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<TierGivenDateInfo[]>().Serialize(ref bytes, offset, value.TierGivenDates, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.BoughtPromos, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<GivenPromoInfo[]>().Serialize(ref bytes, offset, value.GivenPromos, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.ScheduledPromos, formatterResolver);
            return offset - startOffset;
        }

        public UserPromoModuleInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            UserPromoInfo[] f_PromosInfo = null;
            DateTime f_LastPaymentDate = default;
            TierGivenDateInfo[] f_TierGivenDates = null;
            string[] f_BoughtPromos = null;
            GivenPromoInfo[] f_GivenPromos = null;
            string[] f_ScheduledPromos = null;

            // Fields missing from shorter data stay null, or default(DateTime) for
            // LastPaymentDate, so code that reads the result must allow for null arrays. Extra
            // trailing elements are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_PromosInfo = formatterResolver.GetFormatterWithVerify<UserPromoInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_LastPaymentDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        f_TierGivenDates = formatterResolver.GetFormatterWithVerify<TierGivenDateInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        f_BoughtPromos = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        f_GivenPromos = formatterResolver.GetFormatterWithVerify<GivenPromoInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        f_ScheduledPromos = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Every branch sets readSize, whether from a nested formatter or from
                // ReadNextBlock, so offset moves past exactly one element each time, including
                // everything nested inside it.
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new UserPromoModuleInfo
            {
                PromosInfo = f_PromosInfo,
                LastPaymentDate = f_LastPaymentDate,
                TierGivenDates = f_TierGivenDates,
                BoughtPromos = f_BoughtPromos,
                GivenPromos = f_GivenPromos,
                ScheduledPromos = f_ScheduledPromos
            };
        }
    }
}
