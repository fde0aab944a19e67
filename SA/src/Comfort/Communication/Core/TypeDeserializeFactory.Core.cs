/*
 * Builds a TypeDeserializer, a function from reader and pipe to object, for a given type.
 * CreateDeserializer splits remote references from data: interfaces with a nonzero registry
 * identifier and non-interface types whose public Invoke returns void become proxies, and
 * everything else goes to CommonDeserializer, which picks a layout by shape. Container and object
 * layouts ask the code factory for member deserializers once, when built, then call them for each
 * value read. A null deserializer means the type can't be read, and each creator passes that null
 * upward instead of building a partial reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using AdvancedBinary;
using AdvancedBinary.Core;
using Comfort.Communication.Proxies;

namespace Comfort.Communication.Core
{
    /// <summary>
    /// The reading side of TypeSerializerFactory: every layout here reads exactly what the
    /// serializer of the same shape writes.
    /// </summary>
    internal static class TypeDeserializerFactory
    {
        /// <summary>
        /// Examples: an interface with identifier 0 is read by shape; a class without a public
        /// Invoke goes to CommonDeserializer; a type whose Invoke returns int matches neither
        /// branch, so null is returned and an error reported.
        /// </summary>
        public static TypeDeserializer CreateDeserializer(this Type type, ICodeFactory codeFactory)
        {
            TypeDeserializer deserializer = null;
            if (type.IsInterface)
            {
                if (codeFactory.TypesRegistry.Identifier(type) != 0)
                    deserializer = ProxyDeserializer.Create(type, codeFactory);
                else
                    deserializer = CommonDeserializer.Create(type, codeFactory);
            }
            else
            {
                // A void delegate arrives as the id of the sender's wrapper and becomes a proxy
                // that calls back through the pipe.
                MethodInfo invoker = type.GetMethod("Invoke");
                if (invoker == null)
                    deserializer = CommonDeserializer.Create(type, codeFactory);
                else if (invoker.ReturnType == typeof(void))
                    deserializer = ProxyDeserializer.Create(type, codeFactory);
            }
            // Failure is reported, not thrown; callers must check for null.
            if (deserializer == null)
                codeFactory.ErrorFormat("Can't create deserializer for type:{0}", type);

            return deserializer;
        }

        // --------------------------------------------------------

        internal static class CommonDeserializer
        {
            /// <summary>
            /// The first match wins, so a type with its own reader from FindDeserializeMethod never
            /// reaches the structural rules below; that reader ignores the pipe.
            /// </summary>
            internal static TypeDeserializer Create(Type type, IDeserializeCodeFactory codeFactory)
            {
                Func<BinaryReader, object> method = type.FindDeserializeMethod();
                if (method != null)
                    return (reader, pipe) => method(reader);

                if (type.IsArray)
                    return CollectionDeserializer.Create(type, codeFactory);

                if (type.IsGenericType)
                {
                    Type genericType = type.GetGenericTypeDefinition();
                    // Only these two definitions count as lists; other generic collections fall
                    // through to the object layout.
                    if (genericType == typeof(IList<>) || genericType == typeof(List<>))
                        return CollectionDeserializer.Create(type, codeFactory);

                    // Only the IDictionary<,> interface matches; a declared Dictionary<,>
                    // continues to the later checks.
                    if (genericType == typeof(IDictionary<,>))
                        return DictionaryDeserializer.Create(type, codeFactory);
                }

                if (type.IsEnum)
                    return EnumDeserializer.Create(type);

                Type nullType = Nullable.GetUnderlyingType(type);
                // A nullable of a non-enum type is left to the object layout.
                if (nullType != null && nullType.IsEnum)
                    return NullableEnumDeserializer.Create(nullType);

                return ObjectDeserializer.Create(type, codeFactory);
            }
        }

        // --------------------------------------------------------

        private static class ProxyDeserializer
        {
            /// <summary>
            /// The proxy factory is made once; each read takes a CommunicationId from the stream
            /// and turns it into a proxy bound to the given pipe.
            /// </summary>
            internal static TypeDeserializer Create(Type type, ICodeFactory codeFactory)
            {
                ProxyFactory proxyFactory = codeFactory.CreateProxyFactory(type);
                if (proxyFactory == null) return null;

                return (reader, pipe) =>
                {
                    CommunicationId id = CommunicationId.Deserialize(reader);
                    return proxyFactory(ref id, byte.MaxValue, pipe);
                };
            }
        }

        // --------------------------------------------------------

        private static class CollectionDeserializer
        {
            /// <summary>
            /// Layout: Boolean presence flag, Int32 count, then that many elements; true, 3 and
            /// three elements give a three-item result. Element and List&lt;T&gt; types are
            /// resolved once here, not per read.
            /// </summary>
            internal static TypeDeserializer Create(Type type, IDeserializeCodeFactory codeFactory)
            {
                // GetElementType is null for non-array types, so lists use their first generic
                // argument.
                Type elementType = type.GetElementType() ?? type.GetGenericArguments()[0];

                TypeDeserializer elementDeserializer = codeFactory.CreateDeserializer(elementType);
                if (elementDeserializer == null) return null;

                bool isArray = type.IsArray;
                Type listType = typeof(List<>).MakeGenericType(elementType);

                return (reader, pipe) =>
                {
                    // False means null was sent; no count follows.
                    if (reader.ReadBoolean() == false) return null;

                    int count = reader.ReadInt32();
                    if (isArray)
                    {
                        // A count of 0 gives an empty array, not null.
                        Array array = Array.CreateInstance(elementType, count);
                        for (int i = 0; i < count; i++)
                            array.SetValue(elementDeserializer(reader, pipe), i);
                        return array;
                    }

                    // A declared IList<T> also gets a List<T>, with count as its initial capacity.
                    IList list = (IList)Activator.CreateInstance(listType, count);
                    for (int i = 0; i < count; i++)
                        list.Add(elementDeserializer(reader, pipe));
                    return list;
                };
            }
        }

        // --------------------------------------------------------

        private static class DictionaryDeserializer
        {
            /// <summary>
            /// Layout: presence flag, Int32 count, then key and value alternately per entry; both
            /// types must be readable or null is returned.
            /// </summary>
            internal static TypeDeserializer Create(Type type, IDeserializeCodeFactory codeFactory)
            {
                Type[] argTypes = type.GetGenericArguments();
                TypeDeserializer keyDeserializer = codeFactory.CreateDeserializer(argTypes[0]);
                TypeDeserializer itemDeserializer = codeFactory.CreateDeserializer(argTypes[1]);
                if (keyDeserializer == null || itemDeserializer == null)
                    return null;

                Type dictionaryType = typeof(Dictionary<,>).MakeGenericType(argTypes);

                return (reader, pipe) =>
                {
                    if (reader.ReadBoolean() == false) return null;

                    int count = reader.ReadInt32();
                    IDictionary dict = (IDictionary)Activator.CreateInstance(dictionaryType);
                    for (int i = 0; i < count; i++)
                    {
                        object key = keyDeserializer(reader, pipe);
                        // Indexer assignment lets a repeated key overwrite the earlier value
                        // instead of throwing.
                        dict[key] = itemDeserializer(reader, pipe);
                    }
                    return dict;
                };
            }
        }

        // --------------------------------------------------------

        private static class EnumDeserializer
        {
            /// <summary>
            /// The enum travels as its Int32 value, read with int's own deserialize method;
            /// Enum.ToObject converts it even when no member has that value, such as 99.
            /// </summary>
            internal static TypeDeserializer Create(Type type)
            {
                Func<BinaryReader, object> method = typeof(int).FindDeserializeMethod();
                if (method == null) return null;

                return (reader, pipe) => Enum.ToObject(type, method(reader));
            }
        }

        // --------------------------------------------------------

        private static class NullableEnumDeserializer
        {
            internal static TypeDeserializer Create(Type enumType)
            {
                Func<BinaryReader, object> method = typeof(int).FindDeserializeMethod();
                if (method == null) return null;

                // False reads nothing more and yields null; true is followed by the Int32 value.
                return (reader, pipe) => reader.ReadBoolean() ? Enum.ToObject(enumType, method(reader)) : null;
            }
        }

        // --------------------------------------------------------

        private delegate void ElementDeserializer(BinaryReader reader, IPipe pipe, object target);

        /// <summary>
        /// Object readers are assembled from per-member readers that ElementSerializerFactory
        /// produces through the two creators below.
        /// </summary>
        private static class ObjectDeserializer
        {
            /// <summary>
            /// Members are read in the same order the ObjectSerializer writes them.
            /// </summary>
            private static readonly ElementSerializerFactory<ElementDeserializer, IDeserializeCodeFactory> ElementDeserializerFactory =
                new ElementSerializerFactory<ElementDeserializer, IDeserializeCodeFactory>(CreateFieldDeserializer, CreatePropertyDeserializer);

            /// <summary>
            /// Null when the field's type has no deserializer; otherwise the setter writes into the
            /// target that Create passes in.
            /// </summary>
            private static ElementDeserializer CreateFieldDeserializer(FieldInfo fieldInfo, IDeserializeCodeFactory codeFactory)
            {
                TypeDeserializer elementDeserializer = codeFactory.CreateDeserializer(fieldInfo.FieldType);
                if (elementDeserializer == null) return null;
                return (reader, pipe, target) => fieldInfo.SetValue(target, elementDeserializer(reader, pipe));
            }

            private static ElementDeserializer CreatePropertyDeserializer(PropertyInfo propertyInfo, IDeserializeCodeFactory codeFactory)
            {
                TypeDeserializer elementDeserializer = codeFactory.CreateDeserializer(propertyInfo.PropertyType);
                if (elementDeserializer == null) return null;
                return (reader, pipe, target) => propertyInfo.SetValue(target, elementDeserializer(reader, pipe), null);
            }

            internal static TypeDeserializer Create(Type type, IDeserializeCodeFactory codeFactory)
            {
                ElementDeserializer[] elementDeserializers = ElementDeserializerFactory.CreateElementSerializers(type, codeFactory);
                // A null member reader list means the type can't be read.
                if (elementDeserializers == null) return null;

                // Value types and types without a public parameterless constructor are created
                // uninitialized: no constructor runs and members start at zero or null until read.
                TypeDeserializer body = (reader, pipe) =>
                {
                    // A struct is filled while boxed, so the member setters reach the returned
                    // value.
                    object value = type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null
                        ? FormatterServices.GetUninitializedObject(type)
                        : Activator.CreateInstance(type);
                    // Each reader consumes its member's bytes in turn, so this order must be the
                    // writer's order.
                    foreach (ElementDeserializer elementDeserializer in elementDeserializers)
                        elementDeserializer(reader, pipe, value);
                    return value;
                };

                // Tag byte: 0 null, 1 the declared type, 2 a subtype named on the wire.
                return (reader, pipe) =>
                {
                    switch (reader.ReadByte())
                    {
                        case 0:
                            return null;
                        case 1:
                            return body(reader, pipe);
                        case 2:
                            // Everything after the type name is read by the deserializer built for
                            // that type.
                            Type objectType = TypeExtension.ReadType(reader);
                            TypeDeserializer objectDeserializer = objectType != null ? codeFactory.CreateDeserializer(objectType) : null;
                            // Here failure throws, unlike the null results when deserializers are
                            // built.
                            if (objectDeserializer == null)
                                throw new CommunicationException("Can't deserialize subtype of " + type);
                            return objectDeserializer(reader, pipe);
                        default:
                            throw new CommunicationException("Bad object tag for " + type);
                    }
                };
            }
        }
    }
}
