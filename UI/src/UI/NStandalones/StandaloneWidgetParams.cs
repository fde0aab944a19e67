/*
 * Base parameters for standalone widgets, carrying a Show flag that is true unless the constructor
 * receives false.
 */
using Core.ErrorHandling;
using QUATELOR.Common.BaseMVVM;

namespace UI.NStandalones
{
    public class StandaloneWidgetParams : ViewParamsBase
    {
        public bool Show;

        public StandaloneWidgetParams(bool show = true)
        {
            Show = show;
        }
    }
}
