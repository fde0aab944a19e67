/*
 * Tile on the corporation main screen that shows the reinforce count from RallyHelper and opens
 * the rally list for JointMissionType.Reinforce when tapped. The label is filled during Init and
 * again whenever the owning screen calls RefreshReinforceCount.
 */
using Core;
using JetBrains.Annotations;
using QUATELOR.Localization;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens;
using UI.NScreens.NCorporationMainScreen.SubViews;
using UI.NScreens.NCorporationMembersScreen;
using UnityEngine;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.Corporations;
using UI.NWidgets;
using UI.Helpers;

[UsedImplicitly]
public class NCorporationReinforceShortView : NCorporationShortView
{

	[SerializeField] private UILabel _reinforceCountLabel;

	public override void Init()
	{
		base.Init ();

		RefreshReinforceCount ();
	}


	public void RefreshReinforceCount () {
		// Reads the helper's count at call time, so the label is only as fresh as the last
		// refresh.
		_reinforceCountLabel.text = RallyHelper.ReinforceCount.ToString ();
	}

	protected override void Clicked()
	{
		ShowUIScreen.ShowRallyListScreen (JointMissionType.Reinforce);
	}

}
