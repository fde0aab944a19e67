/*
 * Converts three corporation report types to and from MessagePack arrays, where each field is
 * identified by its position rather than its name. Each Serialize writes an array header and then
 * the fields in a fixed index order. The matching Deserialize reads them back by the same index,
 * so both methods of a class must keep the same index-to-field mapping. Nested values such as
 * DateTime and the corporation info types go through formatters looked up from the resolver passed
 * in, so that resolver must know those types. A null object is written as a single nil byte and
 * read back as null.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations {
    /// <summary>
    /// Array layout: 0 TimeCreatedUTC, 1 Id, 2 IsUnread, 3 CorporationInfo as a
    /// MemberCorporationInfo. The refused-request formatter below uses the same indices but has
    /// BasicCorporationInfo at index 3.
    /// </summary>
    public sealed class CorporationRequestApprovedReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport> {
        
        public CorporationRequestApprovedReportFormatter() {
        }

        /// <summary>
        /// Writes at offset and returns the number of bytes written, which the caller adds to its
        /// own offset. bytes is passed by ref so that a write can replace it with a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null report becomes one nil byte with no array header, and Deserialize checks for
            // that before reading any header.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The fixed-array header form holds counts up to 15 in one byte, so 4 fits. The count
            // must equal the number of fields written below, or a reader would lose its place in
            // whatever follows.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Fields are written in index order. Changing this order without changing the case
            // labels in Deserialize would put values into the wrong properties.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>(formatterResolver).Serialize(ref bytes, offset, value.CorporationInfo, formatterResolver);
            // Byte count for this value alone, header included: the advanced offset minus the
            // start offset.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the value that starts at offset and reports through readSize how many bytes it
        /// consumed, so that a caller reading a larger structure can step past it.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            // A nil marker is exactly one byte, hence readSize 1 and a null result.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            
            var startOffset = offset;
            // length is the element count stored in the data, which can differ from 4 when the
            // data was written with a different field list.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Locals start at their defaults, so any index missing from a shorter array leaves
            // that property at its default. For example, a 3-element array yields a report whose
            // CorporationInfo is left at its default.
            var __CorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            
            // The switch selects by position, and the order of its case labels has no effect.
            // Elements are still read one at a time in array order.
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 3: __CorporationInfo__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 0: __TimeCreatedUTC__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 1: __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 2: __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize); break;
                    // Indices beyond 3 are skipped as whole values with ReadNextBlock. A 6-element
                    // array therefore still fills the first four fields and steps over indices 4
                    // and 5.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                // Every branch sets readSize to the size of the element it handled, so offset
                // always lands on the first byte of the next element.
                offset += readSize;
            }
            
            // readSize is reused here for the whole array: the header plus every element, skipped
            // ones included.
            readSize = offset - startOffset;
            // The object is built only after all elements are read, which needs an accessible
            // parameterless constructor and settable properties on the report type.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport();
            ____result.CorporationInfo = __CorporationInfo__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Same index layout and reading rules as the approved-request formatter above; only the nested
    /// type at index 3 differs.
    /// </summary>
    public sealed class CorporationRequestRefusedReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport> {
        
        public CorporationRequestRefusedReportFormatter() {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport value, global::MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // Index 3 is written with the BasicCorporationInfo formatter, and Deserialize reads it
            // back with the same nested type.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo>(formatterResolver).Serialize(ref bytes, offset, value.CorporationInfo, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __CorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 3: __CorporationInfo__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 0: __TimeCreatedUTC__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 1: __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 2: __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize); break;
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport();
            ____result.CorporationInfo = __CorporationInfo__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Extends the shared four-field layout with a fifth element, at index 4, holding the removal
    /// reason.
    /// </summary>
    public sealed class RemovedFromCorporationReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport> {
        
        public RemovedFromCorporationReportFormatter() {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport value, global::MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Five elements: the four shared fields plus Reason, still within the one-byte header
            // range.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo>(formatterResolver).Serialize(ref bytes, offset, value.CorporationInfo, formatterResolver);
            // Reason sits at index 4, after the four indices it shares with the other two report
            // formatters.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason>(formatterResolver).Serialize(ref bytes, offset, value.Reason, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __CorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo);
            var __Reason__ = default(global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 3: __CorporationInfo__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // A four-element array never reaches this case, so Reason keeps its default.
                    case 4: __Reason__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 0: __TimeCreatedUTC__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 1: __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 2: __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize); break;
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // Total bytes for this report: the header plus however many elements the array held.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport();
            ____result.CorporationInfo = __CorporationInfo__;
            ____result.Reason = __Reason__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }
    
}
