/*
 * Static entry points for the shared tooltip container. Each Show method wraps a content object, a
 * target and a position in TooltipContainerParams and passes them to the container held by the
 * current QUATELORSystem instance. The buff variants first instantiate a fresh buff tooltip
 * prefab. They then configure its TooltipContainerBuffContentWidget from the current user's state,
 * from an item's parameters, or from a supplied boost info. HideTooltip closes whatever the
 * container is showing.
 */
using UnityEngine;
using UI.NScreens.ShipyardScreen.Tooltips;
using Core;
using Core.Resources.Dynamic;
using Game;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using Core.Utilities.GameObject;
using Core.Utilities.Extensions;
using UI.NDialogs.DialogError;
using UI.NStandalones;
using UI.NDialogs.DialogYesNo;
using UI.NDialogs;
using UI.NScreens.NMccScreen.Model;
using UI.NDialogs.DialogMessage;
using UI.NStandalones.TooltipContainerContent;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Assets.Scripts.UI.Helpers
{
    /// <summary>
    /// Helper class to create standalone widget objects
    /// </summary>
    public static class StandaloneWidgetHelper
    {
        /// <summary>
        /// Resolved on every access, so the helpers always use the current QUATELORSystem.Instance
        /// rather than a cached reference.
        /// </summary>
        private static QUATELORSystem QUATELORSystem
        {
            get { return QUATELORSystem.Instance; }
        }

        /// <summary>
        /// Shows caller-built content unchanged; doNotUseAutoHide is forwarded as given to the
        /// container parameters.
        /// </summary>
        public static void ShowTooltip(GameObject content, GameObject target, TooltipContainer.TooltipPosition tooltipPosition, bool doNotUseAutoHide = false)
        {
            QUATELORSystem.TooltipContainerStandaloneWidget.Show(new TooltipContainerParams(content, target, tooltipPosition, doNotUseAutoHide));
        }

        public static void ShowTooltipBuff(GameParameters.BoostTypes buffType, GameObject target, TooltipContainer.TooltipPosition tooltipPosition, bool doNotUseAutoHide = false)
        {
            var tooltipGameObject = CreateTooltipBuffContent();
            var widget = tooltipGameObject.GetComponent<TooltipContainerBuffContentWidget>();
            // Buff state comes from GameClient's current user rather than from a caller argument.
            widget.Setup(GameClient.Instance.User, buffType);
            QUATELORSystem.TooltipContainerStandaloneWidget.Show(new TooltipContainerParams(tooltipGameObject, target, tooltipPosition, doNotUseAutoHide));
        }

        public static void ShowTooltipBuffType(GameParameters.BoostTypes buffType, GameObject target, TooltipContainer.TooltipPosition tooltipPosition, bool doNotUseAutoHide = false)
        {
            var itemParam = new GameParameters.ItemParams();
            // Scans every item and keeps the last one whose BuffType matches, so if two items
            // share the buff type the later one visited wins; with no match the freshly
            // constructed ItemParams is passed on.
            GameParameters.GameParams.Instance.ForEachItem((param) =>
            {
                if (param.BuffType == buffType) itemParam = param;
            });
            var tooltipGameObject = CreateTooltipBuffContent();
            var widget = tooltipGameObject.GetComponent<TooltipContainerBuffContentWidget>();
            widget.SetupMonochrome(buffType, itemParam);
            QUATELORSystem.TooltipContainerStandaloneWidget.Show(new TooltipContainerParams(tooltipGameObject, target, tooltipPosition, doNotUseAutoHide));
        }

        public static void ShowTooltipBuff(IBoostInfo boostInfo, GameObject target, TooltipContainer.TooltipPosition tooltipPosition, bool doNotUseAutoHide = false)
        {
            var tooltipGameObject = CreateTooltipBuffContent();
            var widget = tooltipGameObject.GetComponent<TooltipContainerBuffContentWidget>();
            widget.Setup(boostInfo);
            QUATELORSystem.TooltipContainerStandaloneWidget.Show(new TooltipContainerParams(tooltipGameObject, target, tooltipPosition, doNotUseAutoHide));
        }

        private static GameObject CreateTooltipBuffContent()
        {
            // Each call loads the prefab by resource path and instantiates a new copy, which
            // becomes the tooltip content.
            return GameObjectUtilities.Instantiate(MainResources.GetResourceDirectStatic<GameObject>("QUATELORStandaloneWidgets/TooltipBuffContent"));
        }

        public static void HideTooltip()
        {
            // Hides the shared container regardless of which Show overload opened it.
            QUATELORSystem.TooltipContainerStandaloneWidget.Hide();
        }
    }
}
