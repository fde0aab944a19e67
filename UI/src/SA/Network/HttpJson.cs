/*
 * Named request field whose content is its data object serialized to JSON by JsonFx on each call.
 */
using JsonFx.Json;

namespace SA.Network
{
	public class HttpJson : IHttpField
	{
		private readonly string _name;
		private readonly object _data;

		public HttpJson(string name, object data)
		{
			_name = name;
			_data = data;
		}

		public string Name => _name;

		public string ContentToString()
		{
			return JsonWriter.Serialize(_data);
		}
	}
}
