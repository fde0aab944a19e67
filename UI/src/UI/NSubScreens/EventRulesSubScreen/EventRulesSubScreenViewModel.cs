/*
 * Turns the event's rules into row data for the rules subscreen. The data list is rebuilt from
 * pooled objects on every activation and released on deactivation. The left text of each rule is
 * localised. The right side is either localised text or, when it starts with "function", a
 * callback. The callback parses a screen name out of the string and opens that screen, and for
 * some screen types it also switches game mode.
 */
using Client.Wrappers;
using static Client.Wrappers.ClientEventsStore;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.Pools;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters;
using System;
using System.Collections.Generic;
using UI.Helpers;
using Core;
using Game;
using Game.Common.Modes;
using UI.NScreens.NFleetConstructionScreen;
using UI.NScreens.NTechnologiesScreen;
using UI.NScreens.NWarpComplexScreen.Views;

namespace UI.NSubScreens.EventRulesSubScreen
{
    public class EventRulesSubScreenViewModel : ViewModelBase<EventRulesSubScreenViewParams>
    {
        /// <summary>
        /// Row data objects are reused through this pool instead of being allocated on every
        /// activation.
        /// </summary>
        private AutonomicDataPool<EventRulesListItemData> _dataPool = new AutonomicDataPool<EventRulesListItemData>();

        public List<EventRulesListItemData> ItemsData = new List<EventRulesListItemData>();

        private SA.Shared.Logic.Parameters.EventParams EventParams => ViewParams.EventModelSource.Params;


        protected override void OnActivated()
        {
            // Releasing and clearing first keeps repeated activations from duplicating rows.
            _dataPool.ReleaseUsedItems();
            ItemsData.Clear();

            for (int i = 0; i < EventParams.Rules.Length; i++)
            {
                var rule = EventParams.Rules[i];
                // Format parameters are used only when the rule provides them.
                var left = rule.LeftParams != null ?
                    NLocaleSystem.GetString(rule.Left, rule.LeftParams)
                    :
                    NLocaleSystem.GetString(rule.Left);

                if (rule.Right.StartsWith("function"))
                {
                    // Declared inside the loop body, so each callback captures its own rule's
                    // string.
                    var functionString = rule.Right;
                    var callback = new Action(() => OnFunctionClicked(functionString));

                    // The rule index i is passed into each row along with its texts.
                    ItemsData.Add(_dataPool.Get().Setup(i, left, callback));
                }
                else
                {
                    var right = rule.RightParams != null ?
                    NLocaleSystem.GetString(rule.Right, rule.RightParams)
                    :
                    NLocaleSystem.GetString(rule.Right);

                    ItemsData.Add(_dataPool.Get().Setup(i, left, right));
                }
            }
        }

        private void OnFunctionClicked(string functionString)
        {
            // Part 1 must name a ScreenType member; for example, "function_Technologies" opens the
            // technologies screen. Enum.Parse throws on an unknown name, and a string without an
            // underscore leaves no part 1.
            string[] functionParts = functionString.Split('_');
            ScreenType screenType = (ScreenType)Enum.Parse(typeof(ScreenType), functionParts[1]);

            // With UI animation off, the current screen is backed out of before the target opens.
            // With it on, no back step happens here.
            if (!QUATELORHelper.AnimateUI)
            {
                QUATELORSystem.Instance.Back();
            }

            switch (screenType)
            {
                case ScreenType.Twc:
                    ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons);
                    break;
                case ScreenType.FleetConstruction:
                    ShowUIScreen.ShowFleetConstructionScreen(null, SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType.UnitManufacturer, null);
                    break;
                case ScreenType.Technologies:
                    ShowUIScreen.ShowTechnologiesScreen(string.Empty);
                    break;
                // Base and GlobalMap show their screen and also switch the scene mode, but only
                // when the game is not already in that mode.
                case ScreenType.Base:
                    QUATELORSystem.Instance.ShowScreen(ScreenType.Base);
                    if (GameSceneManager.CurrentGameModeType != GameModeType.Base) Core.MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode(true, true);
                    break;
                case ScreenType.GlobalMap:
                    QUATELORSystem.Instance.ShowScreen(ScreenType.GlobalMap);
                    if (GameSceneManager.CurrentGameModeType != GameModeType.GlobalMap) Core.MainApplication.Instance.GetScene<GameSceneManager>().ActivateGlobalMapMode();
                    break;
                case ScreenType.Building:
                    // Building strings carry a third part, such as "function_Building_X", which is
                    // passed to the buildings screen.
                    ShowUIScreen.ShowBaseBuildingsScreen(functionParts[2]);
                    break;
                // Any other parsed screen type is shown directly.
                default:
                    QUATELORSystem.Instance.ShowScreen(screenType);
                    break;
            }
        }

        protected override void OnDeactivated()
        {
            _dataPool.ReleaseUsedItems();
            ItemsData.Clear();
        }
    }
}
