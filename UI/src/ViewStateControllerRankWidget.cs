/*
 * Declares nothing new; state switches requested before Init are cached and replayed by the base.
 */
using VSM.Scripts;

public class ViewStateControllerRankWidget : ViewStateControllerWithPresetup
{
    
}
