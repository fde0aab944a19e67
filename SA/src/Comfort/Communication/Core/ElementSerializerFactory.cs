/*
 * Builds one serializer per data member of a type, using two caller-supplied factories: one for
 * fields and one for properties. Members come from TypeSerializationExtension's custom list when
 * the type is registered there, and otherwise from public reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Comfort.Communication.Core
{
	internal class ElementSerializerFactory<TSerializer, TCodeFactory>
	{
		private readonly Func<FieldInfo, TCodeFactory, TSerializer> _fieldSerializerFactory;
		private readonly Func<PropertyInfo, TCodeFactory, TSerializer> _propertySerializerFactory;

		#region Public
		public ElementSerializerFactory(Func<FieldInfo, TCodeFactory, TSerializer> fieldSerializerFactory, Func<PropertyInfo, TCodeFactory, TSerializer> propertySerializerFactory)
		{
			if (fieldSerializerFactory == null)
				throw new ArgumentNullException("fieldSerializerFactory");
			if (propertySerializerFactory == null)
				throw new ArgumentNullException("propertySerializerFactory");

			_fieldSerializerFactory = fieldSerializerFactory;
			_propertySerializerFactory = propertySerializerFactory;
		}

		public TSerializer[] CreateElementSerializers(Type type, TCodeFactory codeFactory)
		{
			MemberInfo[] members;
			var memberInfos = TypeSerializationExtension.TypesWithCustomMembers.TryGetValue(type, out members) ? members : GetDefaultMembers(type);
			
			return CreateElementSerializers(memberInfos, codeFactory);
		}
		#endregion

		#region Private
		private static IEnumerable<MemberInfo> GetDefaultMembers(Type type)
		{
			// Keeps public fields that are neither readonly nor const, then public properties with
			// both a getter and a setter. For example, for a type with int A, readonly int B, int
			// C {get;set;} and int D {get;}, the members are A and C.
			IEnumerable<MemberInfo> fields = type.GetFields().Where(fi => !fi.IsInitOnly && !fi.IsLiteral).Cast<MemberInfo>();
			IEnumerable<MemberInfo> properties = type.GetProperties().Where(pi => pi.CanRead && pi.CanWrite).Cast<MemberInfo>();
			return fields.Concat(properties);
		}
		
		private TSerializer[] CreateElementSerializers(IEnumerable<MemberInfo> members, TCodeFactory codeFactory)
		{
			var list = new List<TSerializer>();
			foreach (var member in members)
			{
				TSerializer serializer;
				switch (member.MemberType)
				{
					case MemberTypes.Field:
						serializer = _fieldSerializerFactory((FieldInfo)member, codeFactory);
						break;
					case MemberTypes.Property:
						serializer = _propertySerializerFactory((PropertyInfo)member, codeFactory);
						break;
					default:
						throw new NotSupportedException(member.MemberType.ToString());
				}
				// If any single member has no serializer, the whole type fails with null rather
				// than a partial array.
				if (serializer == null)
					return null;
				
				list.Add(serializer);
			}

			// A type with no qualifying members yields an empty array, not null.
			return list.ToArray();
		}
		#endregion
	}
}
