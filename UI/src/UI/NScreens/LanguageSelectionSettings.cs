/*
 * Creates one selection button per supported language code on Start and marks the button that
 * matches the stored language preference. Apply compares the selection with the running locale. If
 * they match, it only raises ChangesApplied. Otherwise it opens a reload confirmation dialog.
 * Confirming stores the language, reports it and reloads the application. Declining raises
 * ChangesApplied. Each time the screen is enabled, the selected button is scrolled into view after
 * a short delay.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Statistics;
using Core.Utilities.Extensions;
using UI.NDialogs;
using UnityEngine;

namespace UI.NScreens
{
    public class LanguageSelectionSettings : MonoBehaviour
    {
        [SerializeField]
        private GameObject _buttonPrefab;
        [SerializeField]
        private UIButton _applyButton;
        [SerializeField]
        private UITable _table;
        [SerializeField]
        private UIScrollView _scrollView;
        /// <summary>
        /// Starts with an empty delegate, so raising the event without subscribers does not throw.
        /// </summary>
        public event Action ChangesApplied = delegate { };
        private List<LanguageSelectionButton> _buttons = new List<LanguageSelectionButton>();
        /// <summary>
        /// The index is zero-padded to three digits and followed by the upper-cased code; for
        /// example, i = 0 with "ru" gives "002_ButtonRU".
        /// </summary>
        private const string ItemNameFormat = "{0:000}_Button{1}";
        /// <summary>
        /// Added to the loop index, so numbering starts at 002 rather than 000.
        /// </summary>
        private const int ItemNameOffset = 2;
        /// <summary>
        /// List order sets both the creation order and the numeric prefix of each button name.
        /// </summary>
        private readonly List<string> _availableLanguages = new List<string>
        {
            "ru",
            "en",
            "de",
            "fr",
            "es",
            "it",
            "br"
        };

        private void Setup()
        {
            string currentLanguage = MainApplication.Instance.Preferences.Language;

            for (var i = 0; i < _availableLanguages.Count; ++i)
            {
                string language = _availableLanguages[i];
                string itemName = string.Format(ItemNameFormat, i + ItemNameOffset, language.ToUpperInvariant());
                GameObject selectButton = Instantiate(_buttonPrefab, _table.transform);
                selectButton.name = itemName;
                LanguageSelectionButton button = selectButton.GetComponent<LanguageSelectionButton>();
                // A button starts selected only if its code equals the stored preference, so an
                // unlisted preference leaves no button selected.
                button.Setup(language, language == currentLanguage);
                button.Clicked += OnLanguageButtonClicked;
                _buttons.Add(button);
            }

            // Flags the table to lay out the newly added children.
            _table.repositionNow = true;
        }

        private string GetSelectedLanguage()
        {
            LanguageSelectionButton button = _buttons.FirstOrDefault(b => b.Selected);
            // Falls back to "en" when no button is selected.
            return button != null ? button.Language : "en";
        }

        private IEnumerator ShowSelectedButtonCoroutine()
        {
            // Yields before searching, because on first activation OnEnable runs before Start.
            // Until Start calls Setup, the button list is still empty.
            yield return new WaitForSeconds(0);
            LanguageSelectionButton selectedButton = _buttons?.FirstOrDefault(b => b.Selected);

            if (selectedButton != null)
            {
                var widget = selectedButton.GetComponent<UIWidget>();
                ListHelper.ScrollIntoView(widget, _scrollView);
            }
        }

        private void OnApplyButtonClick()
        {
            // Compares against the locale currently loaded, not the stored preference, so picking
            // the running language never triggers a reload.
            if (GetSelectedLanguage() == QUATELOR.Localization.NLocaleSystem.Lang)
            {
                ChangesApplied();
                return;
            }
            
            SettingsHelper.ShowReloadYesNoDialog(OnDialogResult);
        }
        
        private void OnDialogResult(QUATELOR.Deprecated.Dialogs.INUIDialogResult result)
        {
            // The cast assumes the reload dialog answers with a YesNoDialogResult; any other
            // result type throws here.
            var dialogResult = (DialogYesNo.YesNoDialogResult) result;
            
            if (dialogResult.YesClicked)
            {
                MainApplication.Instance.Preferences.Language = GetSelectedLanguage();
                StatisticsHelper.SendLanguageSet(MainApplication.Instance.Preferences.Language);
                // The new language takes effect only through this reload.
                MainApplication.Instance.PreloaderManager.Reload(0f);
            }
            else
            {
                ChangesApplied();
            }
        }

        private void OnLanguageButtonClicked(LanguageSelectionButton button)
        {
            var widget = button.GetComponent<UIWidget>();
            ListHelper.ScrollIntoView(widget, _scrollView, false);
        }

        private void OnEnable()
        {
            StartCoroutine(ShowSelectedButtonCoroutine());
        }

        private void OnDisable()
        {
            // Stops a pending scroll coroutine if the screen is hidden before it runs.
            StopAllCoroutines();
        }

        private void Start()
        {
            Setup();
            // AddIfNotPresent keeps the handler registered once even if Start logic repeats.
            _applyButton.onClick.AddIfNotPresent(OnApplyButtonClick);
        }
    }
}
