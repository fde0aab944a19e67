/*
 * Converts three corporation types to and from positional MessagePack arrays. The first is an
 * application request holding a user id, a corporation id and the time applied. The second is a
 * result that wraps one such request, and the third is a creation model with four text fields, a
 * minimum power, an approval switch, a region and a flag. Serialize writes nil for null, or an
 * array header with the field count followed by each field in a fixed order. Deserialize reads
 * elements back by index into defaults before building the object. DateTime, the nested request,
 * Regions and CorporationFlag are encoded by whatever formatter formatterResolver supplies, so the
 * reader needs a resolver that decodes them the way the writer's encoded them.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{

    /// <summary>
    /// Writes UserId, CorporationId and TimeApplied as elements 0, 1 and 2 of a three-element
    /// array.
    /// </summary>
    public sealed class CorporationApplicationRequestFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count of 3 must match the three writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.CorporationId);
            // TimeApplied's encoding, and so its byte size, come from the resolver's DateTime
            // formatter, not from this class.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeApplied, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            // The loop is bounded by the length stored in the data, so arrays of other sizes are
            // accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __UserId = default(int);
            var __CorporationId = default(int);
            // A short array leaves unread fields at their defaults. For example, a two-element
            // array gives both ids and leaves TimeApplied at DateTime.MinValue.
            var __TimeApplied = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0: __UserId = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __CorporationId = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 2: __TimeApplied = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Elements past index 2 are skipped whole.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // readSize now reports the full array, header included.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest();
            ____result.UserId = __UserId;
            ____result.CorporationId = __CorporationId;
            ____result.TimeApplied = __TimeApplied;
            return ____result;
        }
    }

    /// <summary>
    /// Wraps a single CorporationApplicationRequest in a one-element array. The output is the
    /// one-byte header followed by the request as encoded by its resolved formatter.
    /// </summary>
    public sealed class CorporationApplicationResultFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // ApplicationRequest is handed to the resolved formatter even when null.
            // CorporationApplicationRequestFormatter, if the resolver returns it, writes null as
            // nil.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest>().Serialize(ref bytes, offset, value.ApplicationRequest, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __ApplicationRequest = default(global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // The nested read's readSize covers the whole inner request, so the line after
                    // the switch moves offset past all of it in one step.
                    case 0: __ApplicationRequest = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Any elements after the request are skipped.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // The total includes the outer header as well as the nested request.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult();
            ____result.ApplicationRequest = __ApplicationRequest;
            return ____result;
        }
    }

    /// <summary>
    /// Handles CorporationCreationModel as an eight-element array in the order Name, Tag,
    /// Description, Bulletin, MinPower, RequiresRequestApproval, RegionCode, Flag.
    /// </summary>
    public sealed class CorporationCreationModelFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count of 8 must equal the number of writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Description, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Bulletin, formatterResolver);
            // MinPower is a long, so it is written with WriteInt64 and read with ReadInt64.
            // Keeping both sides on the 64-bit calls preserves its full range.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.MinPower);
            // A MessagePack boolean takes one byte, and ReadBoolean at index 5 reads it back.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.RequiresRequestApproval);
            // RegionCode and Flag go through the resolver, so their encoding depends on the
            // formatters it returns for Regions and CorporationFlag.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Serialize(ref bytes, offset, value.RegionCode, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Serialize(ref bytes, offset, value.Flag, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __Name = default(string);
            var __Tag = default(string);
            var __Description = default(string);
            var __Bulletin = default(string);
            // If the array ends early, MinPower stays 0, RequiresRequestApproval stays false, and
            // RegionCode and Flag stay at their types' defaults.
            var __MinPower = default(long);
            var __RequiresRequestApproval = default(bool);
            var __RegionCode = default(global::SA.Shared.Logic.Parameters.GameParameters.Regions);
            var __Flag = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag);

            // Fields are matched by index, so reordering the writes in Serialize without changing
            // these cases would put values into the wrong fields.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0: __Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 1: __Tag = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __Description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 3: __Bulletin = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 4: __MinPower = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize); break;
                    case 5: __RequiresRequestApproval = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize); break;
                    case 6: __RegionCode = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 7: __Flag = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Indices beyond 7 are skipped whole, so longer arrays still read.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // The whole array's size, header included, is reported to the caller.
            readSize = offset - startOffset;
            
            // The model is filled through its setters only after every element has been read.
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel();
            ____result.Name = __Name;
            ____result.Tag = __Tag;
            ____result.Description = __Description;
            ____result.Bulletin = __Bulletin;
            ____result.MinPower = __MinPower;
            ____result.RequiresRequestApproval = __RequiresRequestApproval;
            ____result.RegionCode = __RegionCode;
            ____result.Flag = __Flag;
            return ____result;
        }
    }
}
