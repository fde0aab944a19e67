/*
 * Pairs a params transfer record with optional cached text; when that text is empty,
 * ClientParamsLoader does a full load instead.
 */
using SA.Shared.Logic.Transferable.Params;

namespace Client.ParamsLoader
{
	public class LocalParamFileInfo
    {
        public ParamsTransferInfo ParamFileInfo {get;set;}
        public string CachedContents { get; set; }
    }
}
