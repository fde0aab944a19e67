/*
 * Shows the current global chat region and the interface language on two buttons each time the
 * widget is enabled. Awake registers the button click handlers once. OnEnable reads the chat
 * region, passes it to the chat locale widget and to the chat button title, and builds the system
 * button title from the active locale.
 */
using Client.Helpers;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using UI.NScreens;
using UnityEngine;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

public class LanguageTypeSelectorWidget : MonoBehaviour
{
    [SerializeField]
    private UIButton _systemLanguageButton;
    [SerializeField]
    private UIButton _chatLanguageButton;
    [SerializeField]
    private QUATELORLabelLocale _systemLanguageButtonTitle;
    [SerializeField]
    private QUATELORLabelLocale _chatLanguageButtonTitle;
    [SerializeField]
    private CurrentLocaleWidget _systemLanguageWidget;
    [SerializeField]
    private CurrentLocaleWidget _chatLanguageWidget;
    
    private void Awake()
    {
        // Awake runs before the first OnEnable, so this flag is set before SetLanguage is called
        // there.
        _chatLanguageWidget.SetOnEnable = false;
        _systemLanguageButton.onClick.AddIfNotPresent(OpenSystemLanguageSelectWindow);
        _chatLanguageButton.onClick.AddIfNotPresent(OpenChatLanguageSelectWindow);
    }

    private void OnEnable()
    {
        GameParameters.Regions globalChatRegion = ChatHelper.ChatRegion;
        // The region enum name is lowercased and "region" is removed, so a value named EnRegion
        // would become "en".
        _chatLanguageWidget.SetLanguage(globalChatRegion.ToString().ToLower().Replace("region", string.Empty));
        _chatLanguageButtonTitle.Set(globalChatRegion.ToString());
        // The title key is a fixed prefix plus the active locale code.
        _systemLanguageButtonTitle.Set("settings_language_" + NLocaleSystem.Lang);
    }

    private void OpenSystemLanguageSelectWindow()
    {
    }

    private void OpenChatLanguageSelectWindow()
    {
    }
}
