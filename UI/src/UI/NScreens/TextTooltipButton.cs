/*
 * Shows a localized text tooltip at _target when either optional trigger is clicked. Each click
 * instantiates a new label from _contentPrefab, sets its text and width, and hands it to
 * StandaloneWidgetHelper for placement.
 */
using Assets.Scripts.UI.Helpers;
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using GameObjectUtilities = Core.Utilities.GameObject.GameObjectUtilities;

namespace UI.NScreens
{
	public class TextTooltipButton : MonoBehaviour
	{
		[SerializeField] private UIEventTrigger _showTrigger;
		[SerializeField] private UIButton _showButton;

		[SerializeField] private GameObject _target;
		[SerializeField] private GameObject _contentPrefab;
		[SerializeField] private string _contentLocaleKey;
		[SerializeField] private int _tooltipWidth;

		[SerializeField] private TooltipContainer.TooltipPosition _tooltipPosition;

		private void ShowFleetVolumeTooltip()
		{
			// The prefab has to carry a UILabel, or GetComponent returns nothing and the next line
			// fails.
			var tooltip = GameObjectUtilities.Instantiate(_contentPrefab).GetComponent<UILabel>();
			tooltip.text = NLocaleSystem.GetString(_contentLocaleKey);
			tooltip.width = _tooltipWidth;
			StandaloneWidgetHelper.ShowTooltip(tooltip.gameObject, _target, _tooltipPosition);
		}

		private void Start()
		{
			// Either trigger may be left unset; the handler is added only to those that are
			// assigned.
			if (_showTrigger != null)
			{
				_showTrigger.onClick.AddIfNotPresent(ShowFleetVolumeTooltip);
			}

			if (_showButton != null)
			{
				_showButton.onClick.AddIfNotPresent(ShowFleetVolumeTooltip);
			}
		}
	}
}
