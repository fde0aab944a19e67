/*
 * Holds the rally model and the current rally user, both set only in the constructor, as view
 * parameters for rally widgets.
 */
using QUATELOR.Common.BaseMVVM;


namespace UI.NScreens
{
    public class RallyWidgetParameters : ViewParamsBase
    {
        public RallyModel Model { get; private set; }
        public RallyUser CurrentUser { get; private set; }
        
        public RallyWidgetParameters(RallyModel model, RallyUser currentUser)
        {
            Model = model;
            CurrentUser = currentUser;
        }
    }
}
