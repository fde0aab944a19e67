/*
 * Builds TypeSerializer delegates that write a value of a given Type to a BinaryWriter, picking a
 * strategy by reflection. CreateSerializer sends two kinds of type to WrapperSerializer:
 * interfaces with a nonzero registry identifier, and non-interfaces whose Invoke method returns
 * void. WrapperSerializer adds a wrapper to the pipe and writes only the resulting
 * CommunicationId. All other handled types go to CommonSerializer, which tries a found serialize
 * method, then arrays, lists, dictionaries, enums and nullable enums, and otherwise serializes
 * members one by one. Nested serializers come back through codeFactory.CreateSerializer, so the
 * same choice repeats at every level.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdvancedBinary;
using AdvancedBinary.Core;
using Comfort.Common;
using Comfort.Communication;
using Comfort.Communication.Core;
using Comfort.Communication.Wrappers;
using Comfort.Communication.Proxies;
using IPipe = Comfort.Communication.Core.IPipe;
#pragma warning disable 1591, 0219, 0414

namespace Comfort.Communication.Core
{
    internal static class TypeSerializerFactory
    {
        /// <summary>
        /// If no strategy applies, the error is reported through ErrorFormat and null is still
        /// returned. For example, a non-interface type whose Invoke returns int falls through both
        /// branches and yields null.
        /// </summary>
        public static TypeSerializer CreateSerializer(this Type type, ICodeFactory codeFactory)
        {
            TypeSerializer serializer = null;
            if (type.IsInterface)
            {
                // An interface with identifier 0 is not wrapped; it is serialized by value through
                // CommonSerializer instead.
                if (codeFactory.TypesRegistry.Identifier(type) != 0)
                    serializer = WrapperSerializer.Create(type, codeFactory, false);
                else
                    serializer = CommonSerializer.Create(type, codeFactory);
            }
            else
            {
                // Any non-interface type with a public method named Invoke, delegates included,
                // takes the wrapper path when that method returns void.
                MethodInfo invoker = type.GetMethod("Invoke");
                if (invoker == null)
                    serializer = CommonSerializer.Create(type, codeFactory);
                else
                {
                    if (invoker.ReturnType == typeof(void))
                        serializer = WrapperSerializer.Create(type, codeFactory, true);
                }
            }
            if (serializer == null)
                codeFactory.ErrorFormat("Can't create serializer for type:{0}", type);

            return serializer;
        }

        // --------------------------------------------------------

        internal static class CommonSerializer
        {
            /// <summary>
            /// The checks run in order, so a type for which FindSerializeMethod finds a method is
            /// written by that method even if it is an array, list or enum.
            /// </summary>
            internal static TypeSerializer Create(Type type, ISerializeCodeFactory codeFactory)
            {
                Action<BinaryWriter, object> method = type.FindSerializeMethod();
                if (method != null)
                    return new TypeSerializer((writer, pipe, value) => { method(writer, value); });

                if (type.IsArray)
                    return CollectionSerializer.Create(type, codeFactory);

                if (type.IsGenericType)
                {
                    Type genericType = type.GetGenericTypeDefinition();

                    // Only the IList<> and List<> generic definitions count as collections here. A
                    // concrete Dictionary<,> does not match IDictionary<,> below and reaches
                    // ObjectSerializer.
                    if (genericType == typeof(IList<>) || genericType == typeof(List<>))
                        return CollectionSerializer.Create(type, codeFactory);

                    if (genericType == typeof(IDictionary<,>))
                        return DictionarySerializer.Create(type, codeFactory);
                } 

                if (type.IsEnum)
                    return EnumSerializer.Create();

                // A Nullable<T> over a non-enum T does not match here, so it reaches
                // ObjectSerializer unless a serialize method was found first.
                Type nullType = Nullable.GetUnderlyingType(type);
                if (nullType != null && nullType.IsEnum)
                    return NullableEnumSerializer.Create();

                return ObjectSerializer.Create(type, codeFactory);
            }
        }

        // --------------------------------------------------------

        private static class WrapperSerializer
        {
            /// <summary>
            /// The wrapper factory is looked up once, when the serializer is built. Each write then
            /// creates a new wrapper for the value and adds it to the pipe, so writing the same
            /// object twice yields two ids.
            /// </summary>
            internal static TypeSerializer Create(Type type, ICodeFactory codeFactory, bool isCallback)
            {
                WrapperFactory wrapperFactory = codeFactory.CreateWrapperFactory(type);
                if (wrapperFactory == null) return null;

                return new TypeSerializer((writer, pipe, value) =>
                {
                    IWrapper wrapper = wrapperFactory(value);

                    CommunicationId id = pipe.Add(wrapper, isCallback);
                    // An invalid id is reported, but it is still written so the output keeps its
                    // layout.
                    if (id.Valid() == false)
                        codeFactory.ErrorFormat("Callback wrapper serialize error for type:{0}", value.GetType());

                    id.Serialize(writer);
                });
            }
        }

        // --------------------------------------------------------

        private static class CollectionSerializer
        {
            internal static TypeSerializer Create(Type type, ISerializeCodeFactory codeFactory)
            {
                // GetElementType covers arrays; for List<T> and IList<T> it returns null, so the
                // first generic argument is used. For example, int[] gives int and List<string>
                // gives string.
                Type elementType = type.GetElementType() ?? type.GetGenericArguments()[0];

                TypeSerializer elementSerializer = codeFactory.CreateSerializer(elementType);
                if (elementSerializer == null) return null;

                return new TypeSerializer((writer, pipe, value) =>
                {
                    // Layout: a bool presence flag, then an Int32 count and each element in
                    // enumeration order. For new int[]{5,6} this is true, 2, then 5 and 6 through
                    // the element serializer. A null value writes only false.
                    bool notNull = value != null;
                    writer.Write(notNull);
                    if (notNull == false) return;

                    // The value must implement the non-generic ICollection, which arrays and
                    // List<T> do.
                    ICollection collection = (ICollection)value;
                    int count = collection.Count;
                    writer.Write(count);
                    foreach (object elem in collection)
                        elementSerializer(writer, pipe, elem);
                });
            }
        }

        // --------------------------------------------------------

        private static class DictionarySerializer
        {
            internal static TypeSerializer Create(Type type, ISerializeCodeFactory codeFactory)
            {
                // Layout matches collections, a presence flag and a count, followed by alternating
                // key and value for each entry.
                Type[] argTypes = type.GetGenericArguments();
                Type keyType = argTypes[0];
                Type itemType = argTypes[1];

                TypeSerializer keySerializer = codeFactory.CreateSerializer(keyType);
                TypeSerializer itemSrializer = codeFactory.CreateSerializer(itemType);

                if (keySerializer == null || itemSrializer == null)
                    return null;

                return new TypeSerializer((writer, pipe, value) =>
                {
                    bool notNull = value != null;
                    writer.Write(notNull);
                    if (notNull == false) return;

                    IDictionary dict = (IDictionary)value;
                    int count = dict.Count;
                    writer.Write(count);
                    // Entries follow the order of dict.Keys, and each value is fetched again
                    // through the indexer.
                    foreach (object key in dict.Keys)
                    {
                        keySerializer(writer, pipe, key);
                        itemSrializer(writer, pipe, dict[key]);
                    }
                });
            }
        }

        // --------------------------------------------------------

        private static class EnumSerializer
        {
            /// <summary>
            /// The enum value is passed to the method found for int, so enums share int's encoding
            /// and need no serializer of their own.
            /// </summary>
            internal static TypeSerializer Create()
            {
                Action<BinaryWriter, object> method = typeof(int).FindSerializeMethod();
                if (method == null) return null;

                return new TypeSerializer((writer, pipe, value) => { method(writer, value); });
            }
        }

        // --------------------------------------------------------

        private static class NullableEnumSerializer
        {
            internal static TypeSerializer Create()
            {
                Action<BinaryWriter, object> method = typeof(int).FindSerializeMethod();
                if (method == null) return null;

                // A Nullable holding a value boxes to the bare enum, so method gets the same input
                // as in EnumSerializer, preceded by a true flag.
                return new TypeSerializer((writer, pipe, value) =>
                {
                    if (value != null)
                    {
                        writer.Write(true);
                        method(writer, value);
                    }
                    else writer.Write(false);
                });
            }
        }

        // --------------------------------------------------------

        private static class ObjectSerializer
        {
            /// <summary>
            /// Built once for the class and shared by all object types. It is given the field and
            /// property callbacks below, which build one serializer per member.
            /// </summary>
            private static readonly ElementSerializerFactory<TypeSerializer, ISerializeCodeFactory> ElementSerializerFactory =
                new ElementSerializerFactory<TypeSerializer, ISerializeCodeFactory>(CreateFieldSerializer, CreatePropertySerializer);

            private static TypeSerializer CreateFieldSerializer(FieldInfo fieldInfo, ISerializeCodeFactory codeFactory)
            {
                Type fieldType = fieldInfo.FieldType;
                // A null result here is passed on, so the enclosing serializer is null too.
                TypeSerializer elementSerializer = codeFactory.CreateSerializer(fieldType);
                if (elementSerializer == null) return null;
                // The field is read by reflection from the enclosing object at write time, not
                // when the serializer is built.
                return new TypeSerializer((writer, pipe, value) =>
                {
                    object fieldValue = fieldInfo.GetValue(value);
                    elementSerializer(writer, pipe, fieldValue);
                });
            }

            private static TypeSerializer CreatePropertySerializer(PropertyInfo propertyInfo, ISerializeCodeFactory codeFactory)
            {
                Type propertyType = propertyInfo.PropertyType;
                TypeSerializer elementSerializer = codeFactory.CreateSerializer(propertyType);
                if (elementSerializer == null) return null;
                return new TypeSerializer((writer, pipe, value) =>
                {
                    // Passing null as the index arguments reads the property as non-indexed.
                    object fieldValue = propertyInfo.GetValue(value, null);
                    elementSerializer(writer, pipe, fieldValue);
                });
            }

            /// <summary>
            /// Registered interfaces get the bare member serializer with no tag. Other types get a
            /// leading byte: 0 for null, 1 when the runtime type equals the declared type (members
            /// follow), and 2 for any other runtime type (a type descriptor and that type's
            /// serialization follow). For example, declared Base holding a Derived writes 2,
            /// Derived's type, then Derived's own output.
            /// </summary>
            internal static TypeSerializer Create(Type type, ISerializeCodeFactory codeFactory)
            {
                TypeSerializer serializer = CreateElementsSerializer(type, codeFactory);
                if (serializer == null) return null;

                if (codeFactory.IsRegisteredInterface(type))
                {
                    return serializer;
                }
                else
                    return
                      new TypeSerializer((writer, pipe, value) =>
                      {
                          if (value == null)
                              writer.Write((byte)0);
                          else
                          {
                              Type objectType = value.GetType();
                              if (objectType == type)
                              {
                                  writer.Write((byte)1);
                                  serializer(writer, pipe, value);
                              }
                              else
                              {
                                  writer.Write((byte)2);
                                  TypeExtension.Write(writer, objectType);
                                  // This serializer is built on every write for the runtime type
                                  // and can pick any strategy, wrapping included.
                                  TypeSerializer objectSerializer = codeFactory.CreateSerializer(objectType);
                                  objectSerializer(writer, pipe, value);
                              }
                          }
                      });
            }

            /// <summary>
            /// Each member serializer receives the whole object and pulls its own member out of it,
            /// so the array order is the order of members on the wire.
            /// </summary>
            private static TypeSerializer CreateElementsSerializer(Type type, ISerializeCodeFactory codeFactory)
            {
                TypeSerializer[] elementSerializers = ElementSerializerFactory.CreateElementSerializers(type, codeFactory);
                if (elementSerializers == null) return null;

                return new TypeSerializer((writer, pipe, value) =>
                {
                    foreach (TypeSerializer serializer in elementSerializers)
                        serializer(writer, pipe, value);
                });
            }
        }
    }
}
