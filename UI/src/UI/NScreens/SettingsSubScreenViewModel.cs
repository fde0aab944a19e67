/*
 * Holds the current settings mode and derives the header locale key and back-button visibility
 * from it. SwitchMode raises ScreenModeChanged on every call, even when the mode is unchanged.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;

namespace UI.NScreens
{
	public class SettingsSubScreenViewModel : ViewModelBase<SubwindowScreenParameters>
	{
		/// <summary>
		/// Language and LanguageSystem share one header key. A mode missing here makes HeaderKey
		/// throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<SettingsMode, string> HeaderKeys = new Dictionary<SettingsMode, string>()
		{
			{ SettingsMode.PlayerSettings,  "settings_header_player_settings" },
			{ SettingsMode.Language,        "settings_header_language" },
			{ SettingsMode.LanguageSystem,		"settings_header_language" },
			{ SettingsMode.LanguageChat,		"settings_header_region_chat" },
			{ SettingsMode.Parameters,      "settings_parameters" },
			{ SettingsMode.Community,       "settings_community" },
			{ SettingsMode.Avatar,          "settings_header_avatar" },
			{ SettingsMode.Notifications,   "settings_notifications" },
		};

		public event Action ScreenModeChanged = () => {};

		public SettingsMode CurrentMode { get; private set; }
		public string HeaderKey => HeaderKeys[CurrentMode];
		public bool ShowBackButton => CurrentMode != SettingsMode.PlayerSettings;

		public void SwitchMode(SettingsMode newMode)
		{
			CurrentMode = newMode;
			ScreenModeChanged();
		}
	}
}
