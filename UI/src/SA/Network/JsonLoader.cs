/*
 * Request loader that deserializes the response text into T with JsonFx and exposes the result as
 * Data.
 */
using JsonFx.Json;
using UnityEngine;

namespace SA.Network
{
	public class JsonLoader<T> : RequestLoader
	{
		private T _data;

		public JsonLoader(string actionName, bool printLoadedData) : base(actionName, printLoadedData)
		{
		}

		protected override bool Parse()
		{
			// An empty body or a deserialization exception sets WrongJson and returns false, which
			// makes RequestLoader raise Error; after an exception Data is reset to default(T).
			bool hasErro = string.IsNullOrEmpty(RawData);
			string errorMessage = string.Empty;
			if(!hasErro)
			{
				try {
					_data = JsonReader.Deserialize<T>(RawData);
				}
				catch (System.Exception e) {
					errorMessage = e.ToString();
					_data = default(T);
					hasErro = true;
				}
			}
			if (hasErro)
			{
				_errorMessage = string.Format("Parse JSON error: '{0}', data:'{1}'", errorMessage, RawData);
				Debug.Log(_errorMessage);
				_errorCode = LoaderErrorCode.WrongJson;
				return false;
			}
			return true;
		}

		public T Data { get { return _data; } }
	}
}
