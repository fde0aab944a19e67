/*
 * Lets the player pick the interface language from a popup list, between English and Russian.
 * LoadLanguageSettings must run before the system-language toggle is used, because it looks up the
 * popup list, stores it in _list, and subscribes LanguageChange to the list. The toggle handler
 * needs _list to show or hide the list.
 */
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using UnityEngine;

namespace UI.NScreens.NLoginScreen
{
    public class WTLLanguageController : MonoBehaviour
    {
        [SerializeField]
        private UILabel _label;
        public UIToggle UseSystemLanguage;
        private UIPopupList _list;
        
        /// <summary>
        /// Stays "en" until LanguageChange sees a known entry. LoadLanguageSettings sets only the
        /// label from the current locale, not this field.
        /// </summary>
        private string _selectedLanguage = "en";

        public void Init()
        {
            UseSystemLanguage.onChange.AddIfNotPresent(OnSystemLanguageToggled);
        }

        private void OnSystemLanguageToggled()
        {
            var useSystemLanguage = UseSystemLanguage.value;
            _list.gameObject.SetActive(!useSystemLanguage);
        }

        public string GetSelectedLanguage()
        {
            return _selectedLanguage;
        }

        /// <summary>
        /// Maps the popup's display text to a language code and updates the label. Any other entry
        /// is ignored and keeps the previous choice.
        /// </summary>
        public void LanguageChange()
        {
            switch (UIPopupList.current.value)
            {
                case "English":
                    _selectedLanguage = "en";
                    _label.text = "English";
                    break;
                case "Russian":
                    _selectedLanguage = "ru";
                    _label.text = "Russian";
                    break;
            }
        }

        public void LoadLanguageSettings()
        {
            _list = gameObject.GetComponent<UIPopupList>();
            _list.onChange.Add(new EventDelegate(LanguageChange));
            switch (NLocaleSystem.Lang)
            {
                case "en":
                    _label.text = "English";
                    break;
                case "ru":
                    _label.text = "Russian";
                    break;
            }
        }
    }
}
