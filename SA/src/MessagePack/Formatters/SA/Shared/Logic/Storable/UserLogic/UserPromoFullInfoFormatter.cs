/*
 * Converts a UserPromoFullInfo to and from a MessagePack array of 15 positional elements. The
 * elements are a mix of strings, an ItemInfo array, flags, a nullable tier, integer timing values,
 * a scope-to-string dictionary and unsigned amounts. Simple scalars are written directly with
 * MessagePackBinary, while strings, collections and the nullable tier go through resolver
 * formatters. Deserialize maps array indices back to fields through its switch, skips indices past
 * 14 and leaves fields absent from a shorter array at their type's default.
 */
using System.Collections.Generic;
using MessagePack;
using static SA.Shared.Logic.Modules.UserLogic.PromoParam;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;


namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserPromoFullInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // 15 is the most a one-byte fixed array header can hold. This type therefore has no
            // room for another member unless it switches to a header write that supports larger
            // counts.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 15);
            // Index 0. Strings go through the resolver's string formatter rather than a direct
            // binary write.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.PromoItemId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.IncludedItems, formatterResolver);
            // The flags at indices 2 and 3 are single-byte MessagePack booleans, and Deserialize
            // reads them back with ReadBoolean.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUsed);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.NeedTierRotation);
            // Tier is an int?, so it goes through the resolver's formatter for that type rather
            // than WriteInt32, which takes a plain int.
            offset += formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref bytes, offset, value.Tier, formatterResolver);
            // Index 5 is a signed 64-bit value and index 6 a signed 32-bit value. Each must be
            // read back with the matching ReadInt64 or ReadInt32.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.LastShownDate);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.ShowDelay);
            // Index 7, the dictionary keyed by PromoIdScope, is delegated to the resolver. The
            // resolver must be able to format both the key type and the string values.
            offset += formatterResolver.GetFormatterWithVerify<IDictionary<global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>>().Serialize(ref bytes, offset, value.ScopeIds, formatterResolver);
            // The unsigned fields at indices 8 and 11 through 14 use WriteUInt32, and Deserialize
            // reads them with ReadUInt32 so that they keep their type.
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.PromoDurationS);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.BannerPath, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CharacterPicturePath, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.Credits);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.BonusCredits);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.Profit);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.MccLevel);
            // The total bytes written since startOffset, counting the header and all 15 elements.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A null promo is encoded as the one-byte nil marker.
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Each field starts at its default and keeps it when its index is missing. An array of
            // only 9 elements leaves BannerPath and CharacterPicturePath null and Credits through
            // MccLevel at 0.
            string __PromoItemId__ = default(string);
            global::SA.Shared.Logic.Storable.Planet.ItemInfo[] __IncludedItems__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            bool __IsUsed__ = default(bool);
            bool __NeedTierRotation__ = default(bool);
            // A missing Tier stays null, which is distinct from a written tier of 0.
            int? __Tier__ = default(int?);
            long __LastShownDate__ = default(long);
            int __ShowDelay__ = default(int);
            IDictionary<global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string> __ScopeIds__ = default(IDictionary<global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>);
            uint __PromoDurationS__ = default(uint);
            string __BannerPath__ = default(string);
            string __CharacterPicturePath__ = default(string);
            uint __Credits__ = default(uint);
            uint __BonusCredits__ = default(uint);
            uint __Profit__ = default(uint);
            uint __MccLevel__ = default(uint);

            for (int i = 0; i < length; i++)
            {
                // The case numbers must follow the Serialize order exactly. Swapping two uint
                // fields would still decode without any error, but it would put each value into
                // the wrong field.
                switch (i)
                {
                    case 0:
                        __PromoItemId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __IncludedItems__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __IsUsed__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        __NeedTierRotation__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 4:
                        __Tier__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __LastShownDate__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 6:
                        __ShowDelay__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 7:
                        __ScopeIds__ = formatterResolver.GetFormatterWithVerify<IDictionary<global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __PromoDurationS__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 9:
                        __BannerPath__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __CharacterPicturePath__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __Credits__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 12:
                        __BonusCredits__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 13:
                        __Profit__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 14:
                        __MccLevel__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indices past 14 are skipped as whole blocks so that longer arrays still
                        // decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize becomes the total bytes consumed for this promo, header included.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo
            {
                PromoItemId = __PromoItemId__,
                IncludedItems = __IncludedItems__,
                IsUsed = __IsUsed__,
                NeedTierRotation = __NeedTierRotation__,
                Tier = __Tier__,
                LastShownDate = __LastShownDate__,
                ShowDelay = __ShowDelay__,
                ScopeIds = __ScopeIds__,
                PromoDurationS = __PromoDurationS__,
                BannerPath = __BannerPath__,
                CharacterPicturePath = __CharacterPicturePath__,
                Credits = __Credits__,
                BonusCredits = __BonusCredits__,
                Profit = __Profit__,
                MccLevel = __MccLevel__
            };
        }
    }
}
