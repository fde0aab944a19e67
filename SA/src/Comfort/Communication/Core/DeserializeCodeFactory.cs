/*
 * Supplies deserializers by delegating to the common deserializer. Unlike
 * CommunicationErrorHandler, it turns every reported error into a thrown CommunicationException
 * after logging it, so a failure propagates to the caller instead of returning.
 */
using System;
using AdvancedBinary;
using AdvancedBinary.Core;

namespace Comfort.Communication.Core
{
	internal class DeserializeCodeFactory : IDeserializeCodeFactory
	{
		public TypeDeserializer CreateDeserializer(Type type)
		{
			return TypeDeserializerFactory.CommonDeserializer.Create(type, this);
		}

		public void Error(string message)
		{
			var log = SerializationLog.Instance;
			if (log != null)
				log.Error(message);
			
			throw new CommunicationException(message);
		}

		public void Error(Exception e)
		{
			var log = SerializationLog.Instance;
			if (log != null)
				log.Error(e);
			
			throw new CommunicationException("Deserialize error", e);
		}

		public void ErrorFormat(string format, params object[] @params)
		{
			Error(string.Format(format, @params));
		}
	}
}
