/*
 * Shows a flag sprite for a language code. It sets the sprite on enable unless SetOnEnable was
 * cleared by code; the field is hidden from the inspector.
 */
using QUATELOR.Localization;
using UnityEngine;

namespace UI.NScreens
{
    public class CurrentLocaleWidget : MonoBehaviour
    {
        [SerializeField] private UISprite _localeSprite;
        [SerializeField] private string _ruLocaleSprite;
        [SerializeField] private string _enLocaleSprite;
        [SerializeField] private string _deLocaleSprite;

        [HideInInspector]
        public bool SetOnEnable = true;

        private void OnEnable()
        {
            if (SetOnEnable)
            {
                SetLanguage(NLocaleSystem.Lang);
            }
        }

        public void SetLanguage(string lang)
        {
            string language;
            switch (lang)
            {
                case "ru":
                    language = _ruLocaleSprite;
                    break;
                case "de":
                    language = _deLocaleSprite;
                    break;
                case "en":
                    language = _enLocaleSprite;
                    break;
                // Any code other than ru, de or en is used directly as the sprite name. For
                // example, "fr" sets spriteName "fr".
                default:
                    language = lang;
                    break;
            }

            _localeSprite.spriteName = language;
        }
    }
}
