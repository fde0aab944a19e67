/*
 * Builds one toggle button per chat region from ChatHelper.RegionGroupMap and saves the chosen
 * region to the player's preferences when Apply is pressed. Awake wires the Apply handler and
 * creates the buttons. Start then asks the table to lay them out. On Apply, the first selected
 * button decides the region, and ChangesApplied fires whether or not the preference changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using Core;
using Core.Statistics;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Parameters;
using UI.NScreens;
using UnityEngine;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

public class LanguageChatSelectionSettings : MonoBehaviour
{
	[SerializeField] private GameObject _buttonGO;
	[SerializeField] private UITable _tableButtons;
	[SerializeField] private UIButton _applyButton;

	public event Action ChangesApplied = () => { };

	private List<LanguageSelectionButton> _buttons = new List<LanguageSelectionButton>();
	/// <summary>
	/// Counter used only as the name prefix of each created button. It starts at 2, so the first
	/// button is named "2_&lt;ChannelGroupID&gt;", the next "3_&lt;ChannelGroupID&gt;".
	/// </summary>
	private int _regionCount = 2;

	private void Awake()
	{
		_applyButton.onClick.AddIfNotPresent(OnApplyButtonClick);
		CreateButtons();
	}

	private void Start()
	{
		_tableButtons.repositionNow = true;
	}

	private void CreateButtons()
	{
		// Keeps a second CreateButtons call from adding duplicate buttons.
		if (_buttons.Count != 0)
			return;

		var regions = ChatHelper.RegionGroupMap;
		regions.Values.ForEach(CreateButton);
	}

	private void CreateButton(ChatRegion region)
	{
		GameObject button = Instantiate(_buttonGO);
		button.AddComponent<UICenterOnClick>();
		button.transform.parent = _tableButtons.transform;
		button.name = $"{_regionCount}_{region.ChannelGroupID}";
		button.transform.localScale = Vector3.one;
		button.transform.localPosition = Vector3.zero;

		var toggle = button.GetComponent<UIToggle>();
		// The button for the current ChatHelper.ChatRegion starts on. All toggles share group 5,
		// so turning one on turns the others off.
		toggle.startsActive = region.Region == ChatHelper.ChatRegion;
		toggle.group = 5;

		var selectButton = button.GetComponent<LanguageSelectionButton>();
		selectButton.SetToggle(toggle);
		selectButton.Setup(region.Region);

		_buttons.Add(selectButton);
		_regionCount++;
	}

	private void OnApplyButtonClick()
	{
		// An unchanged region skips the preference write and the statistics event, but listeners
		// are still told the changes were applied.
		if (GetSelectedRegion() == MainApplication.Instance.Preferences.ChatRegion)
		{
			ChangesApplied();
			return;
		}
		
		MainApplication.Instance.Preferences.ChatRegion = GetSelectedRegion();

		StatisticsHelper.SendChatRegionSet(MainApplication.Instance.Preferences.ChatRegion);
		
		ChangesApplied();
	}

	private GameParameters.Regions GetSelectedRegion()
	{
		LanguageSelectionButton button = _buttons.FirstOrDefault(b => b.Selected);
		// With no button selected, RegionUS is returned and saved.
		return button != null ? button.Region : GameParameters.Regions.RegionUS;
	}
}
