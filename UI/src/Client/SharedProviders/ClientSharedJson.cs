/*
 * Converts client objects to JSON text and back with Newtonsoft.Json. Serialize writes type names
 * only where an object's runtime type differs from its declared type, while SerializeWithTypes
 * writes them on every object. Both feed one shared helper.
 */
namespace Client.SharedProviders
{
	using Newtonsoft.Json;
	using static SA.Common.SharedProviders.SharedJson;

	public sealed class ClientSharedJson : IJson
	{
		public string Serialize<T>(T instance)
		{
			// Defaults to indented output, while SerializeWithTypes defaults to compact output.
			return Serialize(instance, true);
		}
		
		public string Serialize<T>(T instance, bool indent)
		{
			return $"{SerializeInternal(instance, indent, TypeNameHandling.Auto)}";
		}

		public string SerializeWithTypes<T>(T instance)
		{
			return SerializeWithTypes(instance, false);
		}

		public string SerializeWithTypes<T>(T instance, bool indent)
		{
			return $"{SerializeInternal(instance, indent, TypeNameHandling.All)}";
		}
		
		public T Deserialize<T>(string contents)
		{
			return (T)Deserialize(contents, typeof(T));
		}
		
		public object Deserialize(string contents, System.Type type)
		{
			// Reads type names from the incoming JSON and lets ClientSerializationBinder map those
			// names to types.
			return  JsonConvert.DeserializeObject(contents, type,
				new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.All,
					SerializationBinder = new ClientSerializationBinder(),
				});
		}
		
		private static string SerializeInternal<T>(T instance, bool indent, TypeNameHandling typeNameHandling)
		{
			return JsonConvert.SerializeObject(instance, indent ? Formatting.Indented : Formatting.None, new JsonSerializerSettings
			{
				TypeNameHandling = typeNameHandling,
			});
		}
	}
}
