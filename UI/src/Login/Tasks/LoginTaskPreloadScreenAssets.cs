/*
 * Preloads either the main screens or the other screens, as chosen by the constructor flag. All
 * the work happens within a single Execute call, which always succeeds.
 */
using Core.SceneLoader.TaskManager;
using QUATELOR.Common;

namespace Login.Tasks
{
    public class LoginTaskPreloadScreenAssets : BaseTask
    {
        private bool _preloadMain;

        /// <summary>
        /// The default, false, selects the other screens.
        /// </summary>
        public LoginTaskPreloadScreenAssets(bool preloadMain = false)
        {
            _preloadMain = preloadMain;
        }

        public override TaskExecuteResult Execute()
        {
	        if (_preloadMain)
	        {
		        ScreenAssetsPreloader.PreloadMainScreens();   
	        }
	        else
	        {
		        ScreenAssetsPreloader.PreloadOtherScreens();
	        }

	        return TaskExecuteResultType.Succeded;
        }
    }
}
