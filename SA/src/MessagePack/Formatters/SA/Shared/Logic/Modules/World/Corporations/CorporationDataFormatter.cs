/*
 * Converts a corporation data object to a six-element MessagePack array and back, where each
 * member's position in the array is its key. Serialize writes a nil marker for a null object.
 * Otherwise it writes an array header and then each member in index order, passing every nested
 * type to the formatter the resolver supplies for it. Deserialize reads the header, decodes
 * elements by index into locals and steps over any index it does not know, then builds the object
 * and copies the locals into it. Both methods report how many bytes they covered, so an enclosing
 * formatter can move its own offset past this value.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{
    using MessagePack;

    /// <summary>
    /// Holds no fields, so any instance behaves the same on every call; the array positions used in
    /// Serialize and Deserialize must stay in step with each other.
    /// </summary>
    public sealed class CorporationDataFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationData>
    {

        public CorporationDataFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationData value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object becomes the single nil marker, and the returned length is that
            // marker's size; Deserialize recognises it through IsNil.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // Deserialize loops over the count written here, so adding a member means raising this
            // count and adding the matching case there at the same position.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // GetFormatterWithVerify throws when the resolver has no formatter for the type, so a
            // missing registration surfaces as an exception here.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Serialize(ref bytes, offset, value.CorporationInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Serialize(ref bytes, offset, value.FullMemberInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfo>().Serialize(ref bytes, offset, value.MemberInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest[]>().Serialize(ref bytes, offset, value.CorporationApplicationRequests, formatterResolver);
            // The two flight report arrays share one element type and are told apart only by their
            // positions, four and five.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Serialize(ref bytes, offset, value.CorporationFlights, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Serialize(ref bytes, offset, value.CorporationForeignFlights, formatterResolver);
            // The difference from startOffset is the total written, header included; callers add
            // it to their own offset, and the buffer may have been replaced because it is passed
            // by ref.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationData Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker decodes to null and counts as one byte consumed, matching what
            // Serialize writes for null.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the data rather than from the six members known here,
            // so shorter or longer arrays still decode.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every member starts at its type default, so an index missing from a shorter array
            // leaves the matching property null.
            global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo __CorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo);
            global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo __FullMemberInfo__ = default(global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo);
            global::SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfo __MemberInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfo);
            global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest[] __CorporationApplicationRequests__ = default(global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest[]);
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[] __CorporationFlights__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]);
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[] __CorporationForeignFlights__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]);

            for (int i = 0; i < length; i++)
            {
                // The loop index alone selects the member: 0 is the corporation info, 1 the full
                // member info, 2 the member info, 3 the application requests, 4 the flights and 5
                // the foreign flights.
                switch (i)
                {
                    case 0:
                        __CorporationInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __FullMemberInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __MemberInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __CorporationApplicationRequests__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __CorporationFlights__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __CorporationForeignFlights__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures a whole element, nested contents included, so an
                        // unknown index can be stepped over and later offsets stay aligned; an
                        // eight-element array decodes six members and skips two.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Each branch leaves the size of the element it read in readSize, and adding that
                // size moves the offset to the start of the next element.
                offset += readSize;
            }

            // readSize is reused for the total consumed from the starting offset, header included,
            // which is what a caller needs to advance.
            readSize = offset - startOffset;

            // The object is built only after the loop, so an exception raised partway through
            // decoding never returns a partly filled instance.
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.CorporationData();
            ____result.CorporationInfo = __CorporationInfo__;
            ____result.FullMemberInfo = __FullMemberInfo__;
            ____result.MemberInfo = __MemberInfo__;
            ____result.CorporationApplicationRequests = __CorporationApplicationRequests__;
            ____result.CorporationFlights = __CorporationFlights__;
            ____result.CorporationForeignFlights = __CorporationForeignFlights__;
            return ____result;
        }
    }

}
