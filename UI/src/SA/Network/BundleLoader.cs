/*
 * Request loader for an asset bundle: Parse accepts any response, and the bundle is read through
 * AssetBundle, which is null before Load and after Close.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace SA.Network
{
	public class BundleLoader : RequestLoader
	{
		public BundleLoader(string actionName) : base(actionName, false)
		{
		}

		public AssetBundle AssetBundle
		{
			get
			{
				if (_loader == null)
					return null;
				return _loader.AssetBundle;
			}
		}

		protected override bool Parse()
		{
			return true;
		}

		protected override void PrintLoadedDebug()
		{
			if (_loader != null)
			{
				Debug.Log("    <- Bundle loaded (" + _loader.Url + ")");
			}
		}

		public override string ToString()
		{
			return _loader == null ? "empty loader" : _loader.Url;
		}
	}
}
