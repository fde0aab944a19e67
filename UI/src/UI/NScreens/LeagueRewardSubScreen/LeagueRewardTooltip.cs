/*
 * Fills a reward tooltip with a title and a description, and grows its widget when the description
 * is too tall. For the four item types listed in GetDescription, the text is built from the item's
 * localized info template instead of the reward's own description.
 */
using System.Text.RegularExpressions;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Helpers;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen
{
	public class LeagueRewardTooltip : MonoBehaviour
	{
		[SerializeField]
		private UILabel _titleLabel;

		[SerializeField]
		private UILabel _descriptionLabel;

		[SerializeField]
		private int _descriptionMaxHeight;

		public void Setup(LeagueRewardInfo rewardInfo)
		{
			_titleLabel.text = rewardInfo.Title;
			_descriptionLabel.text = GetDescription(rewardInfo);
			// The widget grows by the overflow only: a 180-high description with a 120 limit adds
			// 60.
			if (_descriptionLabel.height > _descriptionMaxHeight)
			{
				UIWidget widget = GetComponent<UIWidget>();
				widget.height += _descriptionLabel.height - _descriptionMaxHeight;
			}
		}

		private string GetDescription(LeagueRewardInfo rewardInfo)
		{
			string text = rewardInfo.Description;
			// Premium currency and level rewards keep the plain description, as do items not found
			// in the game parameters or of other types.
			if (!rewardInfo.IsPremiumCurrency && !rewardInfo.IsLevel)
			{
				ItemParams item = GameParams.Instance.GetItem(rewardInfo.ItemId);
				if (item != null)
				{
					switch (item.Type)
					{
					case ItemParams.ItemType.Movement:
					case ItemParams.ItemType.Armour:
					case ItemParams.ItemType.Locator:
					case ItemParams.ItemType.Blocker:
					{
						string itemInfo = NItemsLocalizationHelper.GetItemInfo(item);
						// The template's {affected}, {quantity} and {duration} placeholders are
						// filled in turn with the reward title, the item quantity and the
						// formatted buff duration.
						string withTitle = itemInfo.Replace("{affected}", rewardInfo.Title);
						string withQuantity = withTitle.Replace("{quantity}", NItemsLocalizationHelper.GetItemQuantityString(item));
						string withDuration = withQuantity.Replace("{duration}", CommonUIHelpers.TimeToString(item.BuffDuration, NFormatHelperEnums.ValueFormatTime.Default));
						// Every plus and minus character is removed from the finished text.
						text = Regex.Replace(withDuration, "[\\+\\-]", string.Empty);
						break;
					}
					}
				}
			}
			return text;
		}
	}
}
