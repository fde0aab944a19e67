/*
 * Loads a params manifest from an embedded resource, then, as a coroutine, loads each local params
 * file either from its cached text or through the loader's full load path. A file that fails to
 * load is retried once after one yield, and a second failure is passed to ErrorHandler as a
 * ReloadableException while the loop moves on. After all files are done,
 * GameParams.Helper.GetListOfSubsequents(true) runs. ReadFile resolves files through
 * MainApplication.Instance.ParamsLoader, not through this instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Core;
using SA.ParamsManager;
using SA.Shared.Logic.Parameters.GameParameters;

namespace Client.ParamsLoader
{
    /// <summary>
    /// Stores server params received from the server.
    /// </summary>
    public class ClientParamsLoader : BaseParamsLoader
    {
        private const string ManifestPath = "EmbeddedSettings/ParamsManifest";
        public List<LocalParamFileInfo> LocalFiles { get; set; }

        public ParamsCacheAccessor CacheAccessor { get; private set; }

        public bool ParamsValid { get; set; }

		public ClientParamsLoader(UnityParamsLoaderContext loaderContext) : base(loaderContext)
		{
            LocalFiles = new List<LocalParamFileInfo>();
            CacheAccessor = new ParamsCacheAccessor("Default");
		}

        public void Init()
        {
			var manifest = LoaderContext.Load( ManifestPath );
			// TypeNameHandling.Auto lets the manifest JSON carry type names, so derived types are
			// restored as their actual types.
			this.Manifest = Newtonsoft.Json.JsonConvert.DeserializeObject<ParamsManifest>( manifest, new Newtonsoft.Json.JsonSerializerSettings() {
				TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto
			} );
		}

        public IEnumerator ActualizeParams()
        {
            foreach (var localFile in LocalFiles)
            {
                // The exception is kept in a variable because C# does not allow yield return
                // inside a catch clause; the retry therefore happens outside the try block.
                Exception readException = null;
                try
                {
                    ReadFile(localFile);
                }
                catch (Exception e)
                {
                    readException = e;
                }
                if (readException != null)
                {
                    uLogger.Log("Retrying. Error reading local file param: " + readException, uLogLevel.WARNING);
                    yield return 0;
                    try
                    {
                        ReadFile(localFile);
                    }
                    catch (Exception e)
                    {
                        Core.ErrorHandling.ErrorHandler.Process(new Core.ErrorHandling.ReloadableException(Core.ErrorHandling.GameErrorType.Excp, "Params Actualization Error", e.ToString()));
                    }
                }
                // One yield per file, or two when the file needed a retry.
                yield return 0;
            }
			GameParams.Helper.GetListOfSubsequents( true );
        }

		private void ReadFile(LocalParamFileInfo localFile)
		{
			var paramsFile = MainApplication.Instance.ParamsLoader.GetParamsInfoById(localFile.ParamFileInfo.ClassId);
			// A null or empty cached string leads to LoadAndInit instead of loading from cache.
			if (!string.IsNullOrEmpty(localFile.CachedContents))
			{
				MainApplication.Instance.ParamsLoader.GetLoader(paramsFile).LoadFromCache(paramsFile, localFile.CachedContents);
			}
			else
			{
				MainApplication.Instance.ParamsLoader.GetLoader(paramsFile).LoadAndInit(paramsFile);
			}
		}
	}
}
