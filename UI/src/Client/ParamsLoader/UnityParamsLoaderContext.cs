/*
 * Gives the params loader access to text files shipped in Resources. Has checks that a path
 * resolves to a TextAsset, Load returns that asset's text, Log forwards to the debug log, and
 * CommonJsonConverter serves as the JSON converter.
 */
namespace Client.ParamsLoader
{
	using Core.Resources.Dynamic;
	using UnityEngine;
	using SA.ParamsManager;

	public class UnityParamsLoaderContext : BaseParamsLoader.IContext
	{
		public UnityParamsLoaderContext()
		{
			JsonConverter = new CommonJsonConverter();
		}

		public BaseParamsLoader.IConverter JsonConverter { get; private set; }

		public bool Has(string path)
		{
			var resultString = MainResources.GetResourceDirectStatic(path) as TextAsset;
			return resultString != null;
		}

		public void Log(string message)
		{
			uLogger.Log(message, uLogLevel.DEBUG);
		}

		public string Load(string path)
		{
			// Call Has first. The cast yields null for a path that is missing or is not a text
			// asset.
			var fileAsset = MainResources.GetResourceDirectStatic(path) as TextAsset;
			var result = fileAsset.text;
			uLogger.Log(path + " loaded from Resources", uLogLevel.INFO, "Login");
			return result;
		}
	}
}
