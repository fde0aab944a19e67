/*
 * Renders one technology row: a localized name with an optional boost percentage, advantage
 * colouring and arrow, and a background on every even row.
 */
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportTechnologyItem : MonoBehaviour
	{
		[SerializeField] private UISprite _arrowSprite;
		[SerializeField] private UISprite _backgroundSprite;
		[SerializeField] private UILabel _textLabel;
		
		[SerializeField] private Color _normalColor;
		[SerializeField] private Color _advantageColor;
		
		private const string TechnologyNameKey = "tech_name_{0}";
		private const string BoostTextFormat = "{0} (+{1}%)";
		private const string AdvantageTextFormat = "{0} (+{1}%)";

		public void Setup(ReportTechnologyItemParams itemParams)
		{
			_textLabel.text = GetLabelText(itemParams);
			_textLabel.color = itemParams.IsAdvantage ? _advantageColor : _normalColor;
			
			_arrowSprite.gameObject.SetActive(itemParams.IsAdvantage);
			// Indexes 0, 2, 4 and so on get the background, giving alternating stripes.
			_backgroundSprite.gameObject.SetActive(itemParams.Index % 2 == 0);
		}

		private string GetLabelText(ReportTechnologyItemParams itemParams)
		{
			// The key is tech_name_ plus the technology name, so armor gives tech_name_armor.
			var techNameKey = string.Format(TechnologyNameKey, itemParams.TechnologyKey);
			var techName = NLocaleSystem.GetString(techNameKey);
			
			if (itemParams.Boost.HasValue)
			{
				var format = itemParams.IsAdvantage ? AdvantageTextFormat : BoostTextFormat;
				// The fraction is scaled to percent and truncated, so 0.157 becomes 15 and shows
				// as Name (+15%). A null boost shows the name alone.
				var boost = (long)(itemParams.Boost.Value * 100);
				
				return string.Format(format, techName, boost);
			}

			return techName;
		}
	}
}
