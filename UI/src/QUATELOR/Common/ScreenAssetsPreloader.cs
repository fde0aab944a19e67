using Core.Resources.Dynamic;
using QUATELOR.Screens;
using UnityEngine;

namespace QUATELOR.Common
{
    /// <summary>
    /// Loads screen prefabs into the screen cache ahead of their first show. The main screens are those
    /// the settings create on start (LoadOnStart set); the other screens are the rest.
    /// </summary>
    public static class ScreenAssetsPreloader
    {
        public static void PreloadMainScreens()
        {
            Preload(true);
        }

        public static void PreloadOtherScreens()
        {
            Preload(false);
        }

        private static void Preload(bool main)
        {
            var system = QUATELORSystem.Instance;
            if (system == null)
            {
                return;
            }

            foreach (var source in system.GetScreensToLoad())
            {
                bool isMain = source.LoadOnStart != QUATELORSettings.LoadOnStartType.None;
                if (isMain != main)
                {
                    continue;
                }

                var asset = MainResources.GetResourceDirectStatic<GameObject>(ScreenAssetsCache.ScreensPath + source.Name);
                if (asset != null)
                {
                    system.AddScreenAsset(source.Type, asset);
                }
            }
        }
    }
}
