/*
 * Fills a chest header with the chest's title and description, tinting the header, stripes and
 * glow in the text color of the chest's league. Stripes, glow and description are optional and are
 * skipped when not assigned. The locked state is shown only if a locked label exists.
 */
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;
using Client.Helpers;
using UI.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Items;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;

namespace UI.NScreens.LeagueRewardSubScreen.Widgets
{
	public class LeagueRewardHeader : MonoBehaviour
	{
        private const string LockedDescriptionKey = "shopscreen_chest_locked_description";

        [SerializeField] private UILabel _headerLabel;
		[SerializeField] private UILabel _descriptionLabel;
		[SerializeField] private UIWidget _stripes;
		[SerializeField] private UILabel _lockedLabel;
		[SerializeField] private UITexture _headerGlow;

		public void Setup(CustomChestItem chest, bool locked = false, int requiredRank = 0)
		{
			LeagueLevel leagueType = InventoryHelper.GetLeague(chest);
			TitleAndDescription texts = CommonUIHelpers.GetTitleAndDescription(chest);
            LeagueSettings.LeagueColors leagueColors = LeagueSettings.GetLeagueColors(leagueType);

			Color textColor = leagueColors.Text;
			_headerLabel.color = textColor;
			_headerLabel.text = texts.Title;

			if (_descriptionLabel != null)
			{
				_descriptionLabel.text = texts.Description;
			}
			
			if (_stripes != null)
			{
				_stripes.color = textColor;
			}
			
			if (_headerGlow != null)
			{
				QUATELORHelper.SetWidgetColor(_headerGlow, textColor, true);
			}

            SetupLockedContent(locked, requiredRank);
        }

        /// <summary>
        /// Swaps the description for the locked label. This path also uses _descriptionLabel
        /// without a check, so a header with a locked label needs a description label too. The
        /// locked template is formatted with requiredRank and then uppercased.
        /// </summary>
        private void SetupLockedContent(bool locked, int requiredRank)
        {
            if (_lockedLabel == null)
            {
                return;
            }

            _descriptionLabel.gameObject.SetActive(!locked);
            _lockedLabel.gameObject.SetActive(locked);

            if (locked)
            {
                string template = NLocaleSystem.GetString(LockedDescriptionKey);
                string text = string.Format(template, requiredRank).ToUpperInvariant();
                _lockedLabel.text = text;
            }
        }
	}
}
