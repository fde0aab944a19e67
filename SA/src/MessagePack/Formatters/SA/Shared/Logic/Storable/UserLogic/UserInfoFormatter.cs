/*
 * Converts a UserInfo to and from a MessagePack array of 14 elements, one per module, each encoded
 * by whatever formatter the resolver supplies for that module's type. A module's position in the
 * array is its identity on the wire. Serialize writes the modules in a fixed sequence, and
 * Deserialize maps each array index back to the same module through its switch, so the two lists
 * must change together. Reading is tolerant of length: indices past 13 are skipped, and modules
 * missing from a shorter array come back as null.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;


namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            // Measured from here so that the return value is the number of bytes written for this
            // UserInfo, header plus all fourteen nested modules. This holds even when the buffer
            // is grown through the ref parameter.
            int startOffset = offset;
            // The fixed array header is one byte and can encode at most 15 elements, so 14 leaves
            // room for only one more module. The count here must equal the number of Serialize
            // calls below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 14);
            // Index 0. Each call asks the resolver for the module's formatter, writes at the
            // current offset and returns its byte count. That count advances offset, so the next
            // module starts right after this one.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo>().Serialize(ref bytes, offset, value.GameStatsModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo>().Serialize(ref bytes, offset, value.SystemModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo>().Serialize(ref bytes, offset, value.MessengerModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo>().Serialize(ref bytes, offset, value.StatsModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo>().Serialize(ref bytes, offset, value.PremiumModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo>().Serialize(ref bytes, offset, value.PlanetsModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo>().Serialize(ref bytes, offset, value.TutorialModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo>().Serialize(ref bytes, offset, value.TechnologiesModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo>().Serialize(ref bytes, offset, value.FlightsModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo>().Serialize(ref bytes, offset, value.InventoryModule, formatterResolver);
            // Index 10 uses the UserTwcInfo formatter. Case 10 in Deserialize must request the
            // same type, or the bytes will be read with the wrong layout.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTwcInfo>().Serialize(ref bytes, offset, value.TwcModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserVisualEventsModuleInfo>().Serialize(ref bytes, offset, value.VisualEventsModule, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo>().Serialize(ref bytes, offset, value.CorporationModule, formatterResolver);
            // Index 13, the last element. A new module must be appended after this line and given
            // case 14 in Deserialize; arrays written before that change will then still read, with
            // the new module left null.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPromoModuleInfo>().Serialize(ref bytes, offset, value.PromoModule, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker is one byte, so that is all a null UserInfo consumes.
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            // length comes from the data rather than from the 14 written above, so the loop adapts
            // to arrays written with more or fewer modules.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Every module starts as null and keeps that value if its index lies past the end of
            // the array. For an array of length 12, CorporationModule and PromoModule stay null.
            global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo __GameStatsModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo __SystemModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo __MessengerModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo __StatsModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo __PremiumModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo __PlanetsModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo __TutorialModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo __TechnologiesModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo __FlightsModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo __InventoryModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserTwcInfo __TwcModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserVisualEventsModuleInfo __VisualEventsModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo __CorporationModule__ = null;
            global::SA.Shared.Logic.Storable.UserLogic.UserPromoModuleInfo __PromoModule__ = null;

            for (int i = 0; i < length; i++)
            {
                // The case number is the array index and follows the order of the Serialize calls.
                // Each nested Deserialize sets readSize to the number of bytes it consumed.
                switch (i)
                {
                    case 0:
                        __GameStatsModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __SystemModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __MessengerModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __StatsModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __PremiumModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __PlanetsModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __TutorialModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __TechnologiesModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __FlightsModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __InventoryModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __TwcModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserTwcInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __VisualEventsModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserVisualEventsModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __CorporationModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        __PromoModule__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPromoModuleInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // An index beyond 13 is skipped as a whole block, so offset stays aligned
                        // and the extra data is dropped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Advancing by each element's own readSize is what positions the next element. A
                // wrong size here would cause every later module to be misread.
                offset += readSize;
            }

            // readSize changes from the last element's size into the total consumed since
            // startOffset, header included. The caller uses this total to advance.
            readSize = offset - startOffset;
            // The object is built only after all elements are read, through an object initializer.
            // UserInfo therefore needs an accessible parameterless constructor and settable module
            // properties.
            return new global::SA.Shared.Logic.Storable.UserLogic.UserInfo
            {
                GameStatsModule = __GameStatsModule__,
                SystemModule = __SystemModule__,
                MessengerModule = __MessengerModule__,
                StatsModule = __StatsModule__,
                PremiumModule = __PremiumModule__,
                PlanetsModule = __PlanetsModule__,
                TutorialModule = __TutorialModule__,
                TechnologiesModule = __TechnologiesModule__,
                FlightsModule = __FlightsModule__,
                InventoryModule = __InventoryModule__,
                TwcModule = __TwcModule__,
                VisualEventsModule = __VisualEventsModule__,
                CorporationModule = __CorporationModule__,
                PromoModule = __PromoModule__
            };
        }
    }
}
