using System.Collections.Generic;
using Core;
using Core.Resources.Dynamic;
using UnityEngine;

namespace QUATELOR.Screens
{
    /// <summary>
    /// Screen prefabs by screen type. Prefabs preloaded with AddScreenAsset are handed out as they are; a screen that
    /// was not preloaded is loaded from the resources (QUATELORScreens/ + its name) the first time it is asked for.
    /// </summary>
    public class ScreenAssetsCache
    {
        public const string ScreensPath = "QUATELORScreens/";

        private readonly Dictionary<ScreenType, GameObject> _assets = new Dictionary<ScreenType, GameObject>();

        public bool IsAssetLoaded(ScreenType type)
        {
            GameObject asset;
            return _assets.TryGetValue(type, out asset) && asset != null;
        }

        public void AddScreenAsset(ScreenType type, GameObject asset)
        {
            _assets[type] = asset;
        }

        public GameObject GetScreenAsset(QUATELORSettings.ScreenSource source)
        {
            GameObject asset;
            if (!_assets.TryGetValue(source.Type, out asset) || asset == null)
            {
                asset = MainResources.GetResourceDirectStatic<GameObject>(ScreensPath + source.Name);
                _assets[source.Type] = asset;
            }

            return asset;
        }

        public void Clear()
        {
            _assets.Clear();
        }
    }
}
