/*
 * Picks a loader for parameter files described by a manifest and turns their text into typed
 * parameter objects or version data. Derived classes set Manifest. GetParamsInfoById finds an
 * entry by ClassID, and GetLoader picks the loader registered for that entry's Format; only the
 * JSON format is registered. The JSON loader reads the text through the context and passes it to
 * the context's converter. Depending on the call, the converter produces only timestamp and tier,
 * a full BaseParams, or a parse check that returns the raw text for caching.
 */
namespace SA.ParamsManager {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Shared.Logic.Parameters;

    public class BaseParamsLoader {
        /// <summary>
        /// LoadVersion leaves Success at its default of false; only the contents path sets it.
        /// </summary>
        public class VersionLoadResult {
            public long Timestamp { get; set; }
            public string Tier { get; set; }
            public bool Success { get; set; }
        }
		
        public class ContentsLoadResult : VersionLoadResult {
            public string Contents { get; set; }
        }

        /// <summary>
        /// Supplies logging, file access and the converter; the loader reads JsonConverter once, in
        /// its constructor.
        /// </summary>
        public interface IContext {
            void Log(string message);
            string Load(string path);
            bool Has(string path);
            IConverter JsonConverter { get; }
        }

        public interface IConverter {
            IDocumentProvider LoadForVersion(string contents);
            IDocumentProvider LoadForContents(string contents, Type type);
            BaseParams LoadParams(string contents, Type type);
        }

        public interface IDocumentProvider {
            long Timestamp { get; }
            string Tier { get; }
        }

        // interface of params loader
        public interface IParamsLoader {
            bool HasFile(ParamsFile paramsInfo);

            VersionLoadResult LoadVersion(ParamsFile paramsInfo);
            BaseParams Load(ParamsFile paramsInfo);

            ContentsLoadResult LoadAndInit(ParamsFile paramsInfo);
            ContentsLoadResult LoadFromCache(ParamsFile paramsInfo, string cachedContents);
        }

        public const string FormatJson = "Json";

        // publics
        public BaseParamsLoader(IContext loaderContext) {
            // Assigned first because the loader table below reads JsonConverter from it.
            LoaderContext = loaderContext;

            _loaders = new Dictionary<string, IParamsLoader>() {
                { FormatJson, new CommonFormatLoader(LoaderContext, LoaderContext.JsonConverter) },
            };
        }

        /// <summary>
        /// GetParamsInfoById dereferences this, so it must be set before that call.
        /// </summary>
        public ParamsManifest Manifest { get; protected set; }

        public ParamsFile GetParamsInfoById(string classId) {
            // Returns null when no entry has that ClassID; if several do, the first in list order
            // wins.
            return Manifest.ParamsFiles.FirstOrDefault(x => x.ClassID == classId);
        }

        public IParamsLoader GetLoader(ParamsFile fileInfo) {
            // The dictionary indexer throws for a format with no registered loader, and also for a
            // null Format.
            return _loaders[fileInfo.Format];
        }

        private class BaseLoader {
            protected readonly IContext Context;

            protected BaseLoader(IContext context) {
                Context = context;
            }

            protected string LoadResource(string path) {
                return Context.Load(path);
            }
        }

        private class CommonFormatLoader : BaseLoader, IParamsLoader {
            private readonly IConverter _converter;
            public CommonFormatLoader(IContext context, IConverter converter) : base(context) {
                _converter = converter;
            }

            public bool HasFile(ParamsFile paramsInfo) {
                return Context.Has(paramsInfo.Path);
            }

            public VersionLoadResult LoadVersion(ParamsFile paramsInfo) {
                var document = _converter.LoadForVersion(LoadResource(paramsInfo.Path));
                return new VersionLoadResult() {
                    Timestamp = document.Timestamp,
                    Tier = document.Tier
                };
            }

            public BaseParams Load(ParamsFile paramsInfo) {
                return _converter.LoadParams(LoadResource(paramsInfo.Path), GetParamsType(paramsInfo));
            }

            public ContentsLoadResult LoadAndInit(ParamsFile paramsInfo) {
                // Reads from the context path, then follows the same parsing path as cached text.
                return LoadFromString(paramsInfo, LoadResource(paramsInfo.Path));
            }

            /// <summary>
            /// Skips file access and parses text the caller already holds, so the result can be
            /// checked the same way as a fresh load.
            /// </summary>
            public ContentsLoadResult LoadFromCache(ParamsFile paramsInfo, string cachedContents) {
                return LoadFromString(paramsInfo, cachedContents);
            }

            private ContentsLoadResult LoadFromString(ParamsFile paramsInfo, string contents) {
                var type = GetParamsType(paramsInfo);
                var document = _converter.LoadForContents(contents, type);
                // Success is set to true unconditionally; a parse failure can only surface as an
                // exception from the converter or context.
                return new ContentsLoadResult() {
                    Contents = contents,
                    Success = true,
                    Timestamp = document.Timestamp,
                    Tier = document.Tier
                };
            }

            private Type GetParamsType(ParamsFile paramsInfo) {
                // Entries flagged ConvertToBaseClassOnly parse as plain BaseParams; otherwise the
                // concrete type is looked up from ClassID.
                return paramsInfo.ConvertToBaseClassOnly ? typeof(BaseParams) : Common.Misc.TypeUtils.GetType(paramsInfo.ClassID);
            }
        }

        protected readonly IContext LoaderContext;
        private readonly Dictionary<string, IParamsLoader> _loaders;

    }
}
