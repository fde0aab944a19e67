/*
 * Keeps one table per process that maps each Type to a delegate writing a value of that type to a
 * BinaryWriter, and a second table mapping it to a delegate reading the value back from a
 * BinaryReader. The static constructor fills both tables with built-in formats. Register adds or
 * replaces entries, and the internal Find methods hand them to callers. Each table is locked on
 * its own instance for every read and write, so registration and lookup may run on different
 * threads.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AdvancedBinary
{
    public static class BinaryExtension
    {

        /// <summary>
        /// Writer delegates take the value boxed as object and cast it back to the key type
        /// themselves.
        /// </summary>
        private static readonly Dictionary<Type, Action<BinaryWriter, object>> Type2WriteMethod;

        private static readonly Dictionary<Type, Func<BinaryReader, object>> Type2ReadMethod;

        static BinaryExtension()
        {
            Type2WriteMethod = new Dictionary<Type, Action<BinaryWriter, object>>();
            Type2ReadMethod = new Dictionary<Type, Func<BinaryReader, object>>();
            // Both tables must exist before this call, because each Register overload locks on
            // them.
            RegisterDefaults();
        }

        /// <summary>
        /// Returns null when nothing is registered for the type, since TryGetValue leaves the out
        /// value at its default; callers have to check for that.
        /// </summary>
        internal static Action<BinaryWriter, object> FindSerializeMethod(this Type type)
        {
            Action<BinaryWriter, object> action;
            lock (Type2WriteMethod)
                Type2WriteMethod.TryGetValue(type, out action);
            return action;
        }

        internal static Func<BinaryReader, object> FindDeserializeMethod(this Type type)
        {
            Func<BinaryReader, object> func;
            lock (Type2ReadMethod)
                Type2ReadMethod.TryGetValue(type, out func);
            return func;
        }

        /// <summary>
        /// The writer and reader are stored under separate locks, one after the other, so a lookup
        /// made between the two steps can see the new writer with the old reader.
        /// </summary>
        public static void Register(Type type, Action<BinaryWriter, object> writer, Func<BinaryReader, object> reader)
        {
            Register(type, writer);
            Register(type, reader);
        }

        /// <summary>
        /// Wraps the typed delegates so they fit the object-based tables; the cast to T runs on
        /// each write, so a value of another type throws InvalidCastException at write time rather
        /// than here.
        /// </summary>
        public static void Register<T>(Action<BinaryWriter, T> writer, Func<BinaryReader, T> reader)
        {
            var type = typeof(T);
            Register(type, (binaryWriter, t) => writer(binaryWriter, (T) t));
            Register(type, binaryReader => reader(binaryReader));
        }

        private static void Register(Type type, Action<BinaryWriter, object> writer)
        {
            lock (Type2WriteMethod)
            {
                // A later registration overwrites an earlier one for the same type, which lets
                // callers replace any of the defaults below.
                if (Type2WriteMethod.ContainsKey(type))
                    Type2WriteMethod[type] = writer;
                else
                    Type2WriteMethod.Add(type, writer);
            }
        }

        private static void Register(Type type, Func<BinaryReader, object> reader)
        {
            lock (Type2ReadMethod)
            {
                if (Type2ReadMethod.ContainsKey(type))
                    Type2ReadMethod[type] = reader;
                else
                    Type2ReadMethod.Add(type, reader);
            }
        }

        /// <summary>
        /// A float is widened to double, takes eight bytes and is narrowed back on read. A Guid is
        /// written as its 16 raw bytes with no length prefix, matching the fixed ReadBytes(16). A
        /// DateTime goes through ToBinary, which keeps its Kind, and a TimeSpan is stored as its
        /// tick count.
        /// </summary>
        private static void RegisterDefaults()
        {
            // string
            Register(typeof(string),
                (writer, value) =>
                {
                    // A string gets a leading bool so that null survives the round trip: null
                    // writes a single false byte, while "ab" writes true, then BinaryWriter's
                    // length prefix, then the encoded characters.
                    var hasData = value != null;
                    writer.Write(hasData);
                    if (!hasData)
                        return;
                    writer.Write((string) value);
                }, reader => reader.ReadBoolean() ? reader.ReadString() : null);
            //float
            Register(typeof(float), (writer, value) => writer.Write(Convert.ToDouble(value)),
                reader => (float) reader.ReadDouble());
            // ulong
            Register(typeof(ulong), (writer, value) => writer.Write((ulong) value), reader => reader.ReadUInt64());
            //long
            Register(typeof(long), (writer, value) => writer.Write((long) value), reader => reader.ReadInt64());
            // uint
            Register(typeof(uint), (writer, value) => writer.Write((uint) value), reader => reader.ReadUInt32());
            // int
            Register(typeof(int), (writer, value) => writer.Write((int) value), reader => reader.ReadInt32());
            // ushort
            Register(typeof(ushort), (writer, value) => writer.Write((ushort) value), reader => reader.ReadUInt16());
            // short
            Register(typeof(short), (writer, value) => writer.Write((short) value), reader => reader.ReadInt16());
            // decimal
            Register(typeof(decimal), (writer, value) => writer.Write((decimal) value), reader => reader.ReadDecimal());
            // double
            Register(typeof(double), (writer, value) => writer.Write((double) value), reader => reader.ReadDouble());
            // char
            Register(typeof(char), (writer, value) => writer.Write((char) value), reader => reader.ReadChar());
            // byte
            Register(typeof(byte), (writer, value) => writer.Write((byte) value), reader => reader.ReadByte());
            // sbyte
            Register(typeof(sbyte), (writer, value) => writer.Write((sbyte) value), reader => reader.ReadSByte());
            // bool
            Register(typeof(bool), (writer, value) => writer.Write((bool) value),
                reader => reader.ReadBoolean() ? true : false);
            // DateTime
            Register(typeof(DateTime), (writer, value) => writer.Write(((DateTime) value).ToBinary()),
                reader => DateTime.FromBinary(reader.ReadInt64()));
            // TimeSpan
            Register(typeof(TimeSpan), (writer, value) => writer.Write(((TimeSpan) value).Ticks),
                reader => new TimeSpan(reader.ReadInt64()));
            // Guid
            Register(typeof(Guid), (writer, value) => writer.Write(((Guid) value).ToByteArray()),
                reader => new Guid(reader.ReadBytes(16)));
            // byte[]
            Register(typeof(byte[]), (writer, value) =>
            {
                // Arrays carry an Int32 length prefix, with -1 marking null. For example, {1,2,3}
                // writes 3 and then three bytes, seven bytes in all, while null writes only the
                // four bytes of -1.
                if (value != null)
                {
                    writer.Write(((byte[]) value).Length);
                    writer.Write((byte[]) value);
                }
                else
                    writer.Write(-1);
            }, reader =>
            {
                var count = reader.ReadInt32();
                // An empty array writes a count of 0 and reads back as an empty array, not as
                // null.
                return count == -1 ? null : reader.ReadBytes(count);
            });
            // char[] 
            Register(typeof(char[]), (writer, value) =>
            {
                if (value != null)
                {
                    // This prefix counts characters, not bytes. The bytes written depend on the
                    // writer's encoding, and ReadChars reads back that many characters using the
                    // reader's encoding, so both ends need the same encoding.
                    writer.Write(((char[]) value).Length);
                    writer.Write((char[]) value);
                }
                else
                    writer.Write(-1);
            }, reader =>
            {
                var count = reader.ReadInt32();
                return count == -1 ? null : reader.ReadChars(count);
            });
        }
    }
}
