/*
 * Supplies serializers from the common serializer and reports every type as not a registered
 * interface.
 */
using System;
using AdvancedBinary.Core;

namespace Comfort.Communication.Core
{
	internal class SerializeCodeFactory : ISerializeCodeFactory
	{
		public TypeSerializer CreateSerializer(Type type)
		{
			return TypeSerializerFactory.CommonSerializer.Create(type, this);
		}

		public bool IsRegisteredInterface(Type type)
		{
			return false;
		}
	}
}
