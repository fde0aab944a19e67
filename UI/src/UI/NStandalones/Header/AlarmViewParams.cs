/*
 * Empty parameter type for the alarm view and view model.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NStandalones.Header
{
    public class AlarmViewParams : ViewParamsBase
    {

    }
}
