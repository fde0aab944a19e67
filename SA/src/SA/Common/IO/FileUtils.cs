/*
 * Turns objects into compact bytes and back. CompressCLZF2<T> serializes an instance to JSON with
 * FieldSettings, encodes it as UTF-8 and packs it with the LZF coder. DecompressCLZF2<T> runs the
 * same three steps in reverse with the same settings, so both sides must agree on T's fields. The
 * coder keeps no state between calls: each call builds its own hash table and output.
 * FieldsContractResolver decides which members appear in the JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SA.Common.IO
{
    /// <summary>
    /// CLZF2 packing of files and cached data: LZF-compressed bytes. Objects are written field by
    /// field, as [Serializable] types are (public and private fields, no properties), in JSON
    /// text before compression; dictionaries whose keys are not strings go as key/value lists.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// A literal run is at most 32 bytes, since its control byte holds count - 1 in the values
        /// below 32.
        /// </summary>
        private const int MaxLiteral = 32;
        /// <summary>
        /// Back references reach at most 8192 bytes, the largest distance that 13 bits (five in the
        /// control byte, eight in the next byte) can hold as distance - 1.
        /// </summary>
        private const int MaxOffset = 8192;
        /// <summary>
        /// Longest copy: length - 2 is at most 7 + 255 = 262, the top code plus one full extra
        /// length byte.
        /// </summary>
        private const int MaxBackRef = 264;
        /// <summary>
        /// HashSize - 1 serves as the slot mask, so the size must stay a power of two.
        /// </summary>
        private const int HashSize = 1 << 14;

        /// <summary>
        /// Compression and decompression share these settings, so both read and write the same
        /// field set.
        /// </summary>
        private static readonly JsonSerializerSettings FieldSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsContractResolver()
        };

        public static string ConvertBytesToString(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// A byte[] argument binds to the non-generic overload, which C# prefers over this one, so
        /// raw bytes are packed without JSON.
        /// </summary>
        public static byte[] CompressCLZF2<T>(this T instance)
        {
            // The inner call takes the byte[] overload, so it packs the UTF-8 bytes instead of
            // recursing.
            return CompressCLZF2(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(instance, typeof(T), FieldSettings)));
        }

        public static T DecompressCLZF2<T>(this byte[] data)
        {
            // Decoding uses the same FieldSettings, so data maps back field for field only to a T
            // with the same fields it was written from.
            return JsonConvert.DeserializeObject<T>(ConvertBytesToString(UncompressCLZF2(data)), FieldSettings);
        }

        /// <summary>
        /// LZF: a control byte below 32 starts a run of control + 1 literal bytes; otherwise its top
        /// three bits hold the length - 2 of a copy (7 means one more length byte follows) and its low
        /// five bits with the next byte the distance - 1 back into the output.
        /// </summary>
        public static byte[] CompressCLZF2(byte[] input)
        {
            // The capacity covers the case where nothing matches: every byte is a literal, and
            // each run of 32 adds one control byte.
            var output = new MemoryStream(input.Length + input.Length / MaxLiteral + 1);
            // Each slot holds the last position + 1 seen for a 3-byte hash, so 0 means empty.
            var table = new int[HashSize];
            var literal = new List<byte>(MaxLiteral);
            int pos = 0;

            while (pos < input.Length)
            {
                // Fewer than three remaining bytes cannot form a match, so they fall through to
                // literals.
                if (pos + 2 < input.Length)
                {
                    // Hashes the next three bytes into 14 bits. Different triples can share a
                    // slot, which is why the candidate's bytes are compared again below.
                    int hash = (int)((uint)(input[pos] << 16 | input[pos + 1] << 8 | input[pos + 2]) * 2654435761u >> 18) & (HashSize - 1);
                    int candidate = table[hash] - 1;
                    // Only positions where a hash is taken are recorded; bytes covered by a copy
                    // are never entered.
                    table[hash] = pos + 1;

                    // A match needs an earlier position within MaxOffset and three equal bytes.
                    // The shortest copy is therefore 3, so the control byte's top bits are never
                    // zero and never read as a literal count.
                    if (candidate >= 0 && pos - candidate <= MaxOffset
                        && input[candidate] == input[pos] && input[candidate + 1] == input[pos + 1] && input[candidate + 2] == input[pos + 2])
                    {
                        int length = 3;
                        // The copy may run past pos into the bytes it is itself producing. Because
                        // candidate + length stays below pos + length, the read stays in range.
                        while (length < MaxBackRef && pos + length < input.Length && input[candidate + length] == input[pos + length])
                        {
                            length++;
                        }

                        // Pending literals go out first so the output keeps input order.
                        FlushLiteral(output, literal);
                        int offset = pos - candidate - 1;
                        int code = length - 2;
                        // Example: a 5-byte copy 300 bytes back gives code 3 and offset 299,
                        // written as (3 << 5) | 1 = 97 and then 299 & 255 = 43.
                        if (code < 7)
                        {
                            output.WriteByte((byte)((code << 5) | (offset >> 8)));
                        }
                        else
                        {
                            // For a long copy the top bits are 7 and the rest of the code goes in
                            // its own byte; 264 bytes give 7 and then 255.
                            output.WriteByte((byte)((7 << 5) | (offset >> 8)));
                            output.WriteByte((byte)(code - 7));
                        }
                        // The cast keeps only the low eight bits of the offset.
                        output.WriteByte((byte)offset);
                        pos += length;
                        continue;
                    }
                }

                // No match here, so the byte joins the pending literal run.
                literal.Add(input[pos++]);
                if (literal.Count == MaxLiteral)
                {
                    FlushLiteral(output, literal);
                }
            }

            // Flushes the last run; empty input therefore yields an empty array.
            FlushLiteral(output, literal);
            return output.ToArray();
        }

        public static byte[] UncompressCLZF2(byte[] input)
        {
            var output = new List<byte>(input.Length * 2);
            int pos = 0;

            while (pos < input.Length)
            {
                int control = input[pos++];
                if (control < 32)
                {
                    // Copies control + 1 bytes. A run that claims more bytes than remain throws
                    // IndexOutOfRangeException.
                    for (int i = 0; i <= control; i++)
                    {
                        output.Add(input[pos++]);
                    }
                    continue;
                }

                // The top three bits hold length - 2, and 7 means an extra byte adds to it.
                int length = control >> 5;
                if (length == 7)
                {
                    length += input[pos++];
                }
                length += 2;
                // The distance is ((control & 31) << 8) + next byte + 1 back from the current end;
                // for the bytes 97 and 43 this is 300.
                int from = output.Count - ((control & 0x1f) << 8) - input[pos++] - 1;
                if (from < 0)
                {
                    throw new InvalidDataException("CLZF2: back reference before the start of the data");
                }
                // Bytes are copied one at a time because a copy may overlap its own output:
                // distance 1 with length 5 repeats the last byte five times.
                for (int i = 0; i < length; i++)
                {
                    output.Add(output[from + i]);
                }
            }

            return output.ToArray();
        }

        private static void FlushLiteral(Stream output, List<byte> literal)
        {
            if (literal.Count == 0)
            {
                return;
            }

            // count - 1 stays below 32 because runs are flushed at MaxLiteral.
            output.WriteByte((byte)(literal.Count - 1));
            foreach (var b in literal)
            {
                output.WriteByte(b);
            }
            literal.Clear();
        }

        /// <summary>
        /// Shapes the JSON the way field-wise serialization does: all instance fields, public or
        /// not, except [NonSerialized] ones.
        /// </summary>
        private sealed class FieldsContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                // Dictionaries with non-string keys get an array contract, so they are written as
                // a JSON array of key/value entries instead of an object, whose names must be
                // strings.
                var dictionary = objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Dictionary<,>);
                if (dictionary && objectType.GetGenericArguments()[0] != typeof(string))
                {
                    return CreateArrayContract(objectType);
                }

                return base.CreateContract(objectType);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                // Walks from the type itself up to, but not including, object, collecting the
                // fields declared at each level; DeclaredOnly keeps an inherited field from being
                // collected twice.
                for (var type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized));
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Forces both flags so every collected field is read and written whatever its
                // accessibility.
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
