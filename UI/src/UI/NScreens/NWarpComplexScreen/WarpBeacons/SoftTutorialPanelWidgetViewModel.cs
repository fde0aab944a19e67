/*
 * Reads a show flag from PlayerPrefs under the given key: it is true only when the key exists and
 * its stored int is above zero. Uninit clears the key and resets the flag to false.
 */
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
    public class SoftTutorialPanelWidgetViewModel
    {
        public bool NeedsToShowWidget;

        private string _textLocaleId;

        public void Init(string textLocaleId)
        {
            _textLocaleId = textLocaleId;
            NeedsToShowWidget = PlayerPrefs.HasKey(_textLocaleId) && PlayerPrefs.GetInt(_textLocaleId) > 0;
        }

        public void Uninit()
        {
            _textLocaleId = null;
            NeedsToShowWidget = false;
        }
    }
}
