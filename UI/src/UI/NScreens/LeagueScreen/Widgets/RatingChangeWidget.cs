/*
 * Shows a rating change as its absolute value, with an up or down arrow and colour. A zero change
 * hides the label and both arrows.
 */
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets {
	public class RatingChangeWidget : MonoBehaviour {
		[SerializeField] UISprite _ratingUpSprite;
		[SerializeField] UISprite _ratingDownSprite;
		[SerializeField] UILabel _ratingChangeLabel;
		[SerializeField] Color _ratingUpColor;
		[SerializeField] Color _ratingDownColor;

		public void Setup(int ratingChange) {
			var isUp = ratingChange >= 0;
			// For example, -5 gives the label 5, the down sprite and the down colour. Zero counts
			// as up only for the label colour.
			var ratingChangeValue = isUp ? ratingChange : -ratingChange;

			_ratingChangeLabel.gameObject.SetActive(ratingChange != 0);
			_ratingUpSprite.gameObject.SetActive(isUp && ratingChange != 0);
			_ratingDownSprite.gameObject.SetActive(!isUp && ratingChange != 0);
			_ratingChangeLabel.text = ratingChangeValue.ToString();
			_ratingChangeLabel.color = isUp ? _ratingUpColor : _ratingDownColor;
		}
	}
}
