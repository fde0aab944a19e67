/*
 * Corporation tile with no members of its own; it relies on NCorporationShortView for button
 * wiring and for the locked, coming-soon behaviour.
 */
using Core;
using JetBrains.Annotations;
using QUATELOR.Localization;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.NCorporationMainScreen.SubViews;
using UI.NScreens.NCorporationMembersScreen;
using UnityEngine;
using static Client.Base.GameClientController;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.Corporations;
using UI.NWidgets;

namespace UI.NScreens.NCorporationMainScreen.SubViews {
	[UsedImplicitly]
	public class NCorporationBattlesShortView: NCorporationShortView {

		

	}
}
