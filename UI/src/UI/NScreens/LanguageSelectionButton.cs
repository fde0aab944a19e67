/*
 * Shows one chat region or language as a toggle with a flag sprite and a label, and raises Clicked
 * with itself. One Setup overload takes a region and selects the toggle from the saved chat
 * region. The other takes a language code and maps it to a region through a fixed table. When the
 * toggle is assigned in code, SetToggle must run before either Setup.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Parameters;
using UnityEngine;

namespace UI.NScreens
{
	public class LanguageSelectionButton : MonoBehaviour
	{
		private const string LanguageLocaleKey = "settings_language_{0}";
		[SerializeField] private UISprite _spriteRegion;
		[SerializeField] private UIToggle _toggle;
		[SerializeField] private QUATELOR.Localization.QUATELORLabelLocale _languageLabel;
		
        public event Action<LanguageSelectionButton> Clicked = button => { };

        /// <summary>
        /// Keys are matched exactly, so codes such as "EN" or "en-US" find no entry.
        /// </summary>
        private readonly Dictionary<string, GameParameters.Regions> _languageRegionMap = new Dictionary<string, GameParameters.Regions>()
		{
			{ "ru", GameParameters.Regions.RegionRU },		
			{ "en", GameParameters.Regions.RegionUS }, 
			{ "de", GameParameters.Regions.RegionDE }, 
			{ "fr", GameParameters.Regions.RegionFR }, 
			{ "es", GameParameters.Regions.RegionES }, 
			{ "it", GameParameters.Regions.RegionIT }, 
			{ "br", GameParameters.Regions.RegionBR }, 
		};

		public bool Selected => _toggle.value;
        
        private string _language;
        public string Language => _language;

        public GameParameters.Regions Region { get; private set; }

		/// <summary>
		/// Must be called before Setup, which reads _toggle.
		/// </summary>
		public void SetToggle(UIToggle toggle)
		{
			_toggle = toggle;
		}

		public void Setup(GameParameters.Regions region)
        {
            Region = region;

			GameParameters.Regions setRegion = Core.MainApplication.Instance.Preferences.ChatRegion;
			// Only the button whose region equals the saved preference starts switched on.
			_toggle.value = region == setRegion;

            _language = GetLanguageTag(region);

            // The label gets the enum name, such as "RegionDE", while the sprite gets the tag,
            // such as "de".
            _languageLabel.Set(region.ToString());
            _spriteRegion.spriteName = _language;
        }

		public void Setup(string language, bool isSelected)
		{
			_language = language;
			_toggle.value = isSelected;

			string regionTag = string.Empty;
			string regionLabel = string.Empty;

			// Languages missing from the map get an empty sprite and an empty label.
			if (_languageRegionMap.ContainsKey(language))
			{
				GameParameters.Regions region = _languageRegionMap[language];
				
				regionTag = GetLanguageTag(region);
				// The key uses the language code but the sprite uses the mapped region's tag, so
				// "en" gives the key "settings_language_en" and the sprite "us".
				regionLabel = string.Format(LanguageLocaleKey, _language);
			}
 
			_spriteRegion.spriteName = regionTag;
			_languageLabel.Set(regionLabel);
		}

		private string GetLanguageTag(GameParameters.Regions region)
		{
			// Lower-cases the enum name and removes "region", e.g. RegionDE gives "de".
			return region.ToString().ToLower().Replace("region", String.Empty);	
		}

		private void OnClick()
		{
			Clicked(this);
		}
    }
}
