/*
 * Request loader that accepts any response; callers read it through RawData or Bytes.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace SA.Network
{
	public class RawLoader : RequestLoader
	{
		public RawLoader(string actionName, bool printLoadedData) : base(actionName, printLoadedData)
		{
		}

		protected override bool Parse()
		{
			return true;
		}
	}
}
