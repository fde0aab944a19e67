/*
 * Named request field whose content is the string given to the constructor, returned unchanged on
 * each call.
 */
#region

using UnityEngine;
using UnityEngine.Networking;

#endregion

namespace SA.Network
{
	public class HttpVariable : IHttpField
	{
		private readonly string _name;
		private readonly string _value;

		public HttpVariable(string name, string value)
		{
			_name = name;
			_value = value;
		}

		public string Name => _name;

		public string ContentToString()
		{
			return _value;
		}
	}
}
