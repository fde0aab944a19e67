/*
 * Drives the context menu for one member row. Activate selects the row's view state and fills a
 * shared info model with the target, the initiator, whether the initiator is the leader and
 * whether the target is the current user. It then sets up every option from that model and opens
 * the menu at the row's context sprite. Two fade sprites are anchored around the row and faded in.
 * When the menu hides, the fade runs out, the caller's close action runs and the row is
 * deselected. Init must run before Activate, because the fade animation is created on the top fade
 * sprite's parent.
 */
using System;
using QUATELOR;
using QUATELOR.Common.Deprecated;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersScreenInteractionPopupViewModel
    {
        private UISprite _contextMenuFadeTop;
        private UISprite _contextMenuFadeBot;

        public CorporationMembersScreenInteractionPopupViewModel()
        {
        }

        /// <summary>
        /// A single model is reused and overwritten on each activation.
        /// </summary>
        private readonly CorporationMembersContextMenuItemInfo _contextMenuItemsModel = new CorporationMembersContextMenuItemInfo();
        /// <summary>
        /// The options are built once; the same instances are set up from the model on every
        /// activation.
        /// </summary>
        private BaseContextMenuOption[] _contextMenuOptions =
        {
            new CorporationMembersMessageContextMenuOption(), // Send Message
            new CorporationMembersSendResourcesContextMenuOption(), // Send Resources
            new CorporationMembersReinforceContextMenuOption(), // Reinforcement
            new CorporationMembersRaiseTierContextMenuOption(), // Raise Efficiency Tier
            new CorporationMembersLowerTierContextMenuOption(), // Lower Efficiency Tier
            new CorporationMembersKickOrLeaveContextMenuOption(), // Kick from or Leave Alliance
            new CorporationMembersOnMapContextMenuOption() //Show On Map
        };
        /// <summary>
        /// These times are shared by the fade and the row's selection transition so the two run
        /// together.
        /// </summary>
        private const float FadeShowAnimationTime = 0.35f;
        private const float FadeHideAnimationTime = 0.20f;
        private QUATELOR.Common.NAnimation.AnimationWidgets.WidgetAlphaAnimationWidget _contextMenuFadeAlphaAnimationWidget;
        /// <summary>
        /// Created on first use by adding the component to the top fade sprite's parent; later
        /// calls reuse that component.
        /// </summary>
        private QUATELOR.Common.NAnimation.AnimationWidgets.WidgetAlphaAnimationWidget ContextMenuFadeAlphaAnimationWidget
        {
            get
            {
                return _contextMenuFadeAlphaAnimationWidget ??
                       (_contextMenuFadeAlphaAnimationWidget = _contextMenuFadeTop.transform.parent.gameObject
                           .AddComponent<QUATELOR.Common.NAnimation.AnimationWidgets.WidgetAlphaAnimationWidget>());
            }
        }

        private Action _onClose;
        private ViewStateControllerCorporationMemberListItem _listItemViewStateController;
        public void Init(UISprite fadeTop, UISprite fadeBot)
        {
            _contextMenuFadeTop = fadeTop;
            _contextMenuFadeBot = fadeBot;
        }

        public void Activate(Action onClosingAction, CorporationMemberInfo targetInfo, UserCorporationMemberInfo initiator, CorporationMemberView view)
        {
            // The row must carry this controller. It is kept so that ContextMenuClosed deselects
            // the same row.
            _listItemViewStateController =
                    view.GetComponent<ViewStateControllerCorporationMemberListItem>();
            SwitchState(true);

            _contextMenuItemsModel.TargetInfo = targetInfo;
            _contextMenuItemsModel.InitiatorInfo = initiator;
            // The initiator counts as creator when their rank is Leader.
            _contextMenuItemsModel.CorporationCreator = initiator.Rank == CorporationRank.Leader;
            _contextMenuItemsModel.IsSelf = GameClient.Instance.User.Id == targetInfo.UserId;
            Setup();

            var corners = view.ContextMenuSprite.worldCorners;
            // NGUI's worldCorners start at the bottom-left and then the top-left corner, so this
            // point is the middle of the sprite's left edge.
            var center = Vector3.Lerp(corners[0], corners[1], 0.5f);

            // The Id includes the target's user id, so each member gets a separate menu id.
            QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(_contextMenuOptions, center)
            {
                Id = "CorpMembersInfo" + targetInfo.UserId,
                HiddenHandler = ContextMenuClosed,
                ShowDisabledOptions = false
            });

            _onClose = onClosingAction;
            var viewTransform = view.transform;
            // Anchors the bottom fade's top edge and the top fade's bottom edge to the row, so the
            // two fades frame it.
            NAnchorsSeterUtil.SetTopAnchor(_contextMenuFadeBot, viewTransform, 0);
            NAnchorsSeterUtil.SetBottomAnchor(_contextMenuFadeTop, viewTransform, 1);

            ContextMenuFadeAlphaAnimationWidget.Setup(FadeShowAnimationTime);
            ContextMenuFadeAlphaAnimationWidget.AnimateTo(1f);
        }

        private void Setup()
        {
            foreach (var option in _contextMenuOptions)
                option.Setup(_contextMenuItemsModel);
        }

        private void ContextMenuClosed()
        {
            ContextMenuFadeAlphaAnimationWidget.Setup(FadeHideAnimationTime);
            ContextMenuFadeAlphaAnimationWidget.AnimateTo(0);
            _onClose.NullCheckInvoke();
            SwitchState(false);
        }

        private void SwitchState(bool isSelected)
        {
            // The manager and state names come from enum ToString. Casting 1 or 0 picks the
            // selected or unselected value, and the transition time matches the fade direction.
            _listItemViewStateController.SwitchIntoState(VSM_CorporationMemberListItem.Managers.Selection.ToString(), ((VSM_CorporationMemberListItem.Selection)(isSelected ? 1 : 0)).ToString(), isSelected ? FadeShowAnimationTime : FadeHideAnimationTime);
        }
    }
}
