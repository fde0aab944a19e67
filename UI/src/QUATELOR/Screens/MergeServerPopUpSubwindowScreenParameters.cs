/*
 * Subwindow parameters that carry which merge news type the popup is marking as seen.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic.News;

namespace QUATELOR.Screens
{
    public class MergeServerPopUpSubwindowScreenParameters : SubwindowScreenParameters
    {
        public NewsType newsType;

    }

}
