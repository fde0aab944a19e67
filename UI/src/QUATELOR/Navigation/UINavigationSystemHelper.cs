/*
 * Extension helpers for the navigation system. ToLogString renders a screen target as its type
 * plus an optional ":info" suffix. RemoveHighlight undoes tutorial highlight wiring: it detaches
 * GoToNextStepInSequence from a highlighted button's click or from the base screen's building menu
 * shown and hidden events, then stops the particle highlight.
 */
using QUATELOR.Notifications;
using QUATELOR.Screens;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;

namespace QUATELOR.Navigation
{
    public static class UINavigationSystemHelper
    {
        public static string ToLogString(this ScreenTarget screenTarget)
        {
            // Gives e.g. "Base:extra" when additional info is set, otherwise just the type.
            return screenTarget.ScreenType + (screenTarget.ScreenAdditionalInfo != null
                       ? ":" + screenTarget.ScreenAdditionalInfo
                       : string.Empty);
        }

        public static void RemoveHighlight(this HighlightedElement highlightedElement)
        {
            UI.NScreens.NLocalMapScreen.BaseScreen baseScreen;


            // A null element or target returns before the particle highlight is stopped; other
            // target kinds still reach that stop.
            if (highlightedElement == null || highlightedElement.ElementTarget == null)
                return;

            var buttonTarget = highlightedElement.ElementTarget as ButtonTarget;

            // Remove is given a new EventDelegate wrapping the same GoToNextStepInSequence method.
            if (buttonTarget != null && highlightedElement.UINavigationSystem != null)
                buttonTarget.Button.onClick.Remove(
                    new EventDelegate(highlightedElement.UINavigationSystem.GoToNextStepInSequence));

            var buildingTarget = highlightedElement.ElementTarget as BuildingTarget;
            if (buildingTarget != null)
            {
                // FindOrCreateScreen may create the base screen just to unsubscribe its building
                // menu.
                baseScreen = QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.Base) as UI.NScreens.NLocalMapScreen.BaseScreen;
                if (baseScreen != null)
                {
                    baseScreen.BuildingMenu.OnShown -= QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                    baseScreen.BuildingMenu.OnHidden -= QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                }
            }


            QUATELORSystem.Instance.ParticleSystem.StopTutorialHighlight();
        }
    }
}
