/*
 * Parses parameter JSON into BaseParams or a derived type through SharedJson, then copies only
 * timestamp and tier into a document provider for version checks.
 */
namespace SA.ParamsManager {
    using System;
    using Common.SharedProviders;
    using Shared.Logic.Parameters;

    public class CommonDocumentProvider : BaseParamsLoader.IDocumentProvider {
        public long Timestamp { get; set; }
        public string Tier { get; set; }
    }

    public class CommonJsonConverter : BaseParamsLoader.IConverter {
        public BaseParamsLoader.IDocumentProvider LoadForVersion(string contents) {
            // on version load always use base params
            var data = LoadParams(contents, typeof(BaseParams));
            // Only the timestamp and tier are kept; the parsed object is discarded.
            return new CommonDocumentProvider() {
                Timestamp = data.Timestamp,
                Tier = data.Tier
            };
        }

        public BaseParamsLoader.IDocumentProvider LoadForContents(string contents, Type type) {
            // Parsing into the full target type makes this a check that the text fits that type,
            // not just its base fields.
            var data = LoadParams(contents, type);
            return new CommonDocumentProvider() {
                Timestamp = data.Timestamp,
                Tier = data.Tier
            };
        }

        public BaseParams LoadParams(string contents, Type type) {
            if (contents == null)
                throw new ArgumentNullException("contents");
            if (type == null)
                throw new ArgumentNullException("type");
            // The cast requires the deserialized object to be a BaseParams or derived type.
            return (BaseParams)SharedJson.Deserialize(contents, type);
	        }
    }
}
