/*
 * Shows one pooled row of the corporation members list. Activate fills the avatar, name, power,
 * online status and activity from the member view model, and subscribes to name changes. It also
 * wires the manage and tooltip buttons to callbacks supplied by the owner. The manage button
 * toggles its icon and opens the popup; the popup calls PopupClosed to reset the icon.
 * ReturnObject drops the name subscription and passes the row back through ReturnObjectAction, so
 * a pooled row can be activated again with other data.
 */
using System;
using Client;
using Core;
using DG.Tweening;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.Corporations;
using UI.Helpers;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NWidgets.V2;
using UnityEngine;
using Client.Helpers;
using SA.Shared.Logic.Storable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMemberView : MonoBehaviour, IPoolableObject
    {
        #region Fields and Properties

        #region Unity Scena Members

        public UISprite ContextMenuSprite;

        [SerializeField] protected UILabel LabelName;
        [SerializeField] protected UILabel LabelPower;
        [SerializeField] protected UILabel LabelLastOnline;

        [SerializeField] protected UILabel ActivityLevel;

        [SerializeField] protected UIButton ButtonManage;
        [SerializeField] protected UIButton ButtonToolTip;

        [SerializeField] protected GameObject RaiseUpContainer;

        [SerializeField]
        private NWidgetSocialAvatar _userAvatarWidget;

        #endregion Unity Scene Members

        #region Actions

        /// <summary>
        /// Set by whoever pools the row; ReturnObject calls it without a null check, so it must be
        /// assigned before the row is returned.
        /// </summary>
        public Action<GameObject> ReturnObjectAction { get; set; }

        #endregion Actions

        #region Other Members

        private ViewStateControllerCorporationMemberListItem _viewStateController;
        /// <summary>
        /// Stored by Activate and invoked by OnToolTipClick with the row's member.
        /// </summary>
        private Action<CorporationMemberFullViewModel, Vector3> _toolTipAction;
        private CorporationMemberFullViewModel _source;
        private UIWidget _widget;

        #endregion Other Members

        #endregion Fields and Properties

        #region Methods and Callbacks

        public void Activate(CorporationMemberFullViewModel source,
                                    Action<Action, CorporationMemberInfo, UserCorporationMemberInfo, CorporationMemberView> showPopupAction,
                                    Action<CorporationMemberFullViewModel, Vector3> tooltipAction,
                                    UIScrollView parentScrollView)
        {
            _userAvatarWidget.SetTexture(source.Info.AvatarUrl);
            _userAvatarWidget.SetRank(SocialNetworksHelper.GetRank(source.Info.Power));
            _viewStateController = GetComponent<ViewStateControllerCorporationMemberListItem>();
            // Puts the row back into the default selection state, since a pooled row may still
            // carry the state of its previous use.
            _viewStateController.SwitchIntoState(VSM_CorporationMemberListItem.Managers.Selection.ToString(), VSM_CorporationMemberListItem.Selection.Default.ToString());
            _toolTipAction = tooltipAction;
            _source = source;
            _widget = GetComponent<UIWidget>();
            
            // Lets drags that start on either button still scroll the parent list.
            ButtonManage.GetComponent<UIDragScrollView>().scrollView = parentScrollView;
            ButtonToolTip.GetComponent<UIDragScrollView>().scrollView = parentScrollView;
            
            // When the next tier is not defined, TryGetValue leaves the threshold at 0; the
            // Efficiency > 0 test below still keeps members with no activity from qualifying.
            GameParams.Instance.CorporationMembersTiers.TryGetValue(_source.Info.EfficiencyTier + 1, out var minEfficiencyByTire);
            // The raise-up marker appears only for an Admiral viewer when the member meets the
            // next tier's threshold, has positive efficiency and sits below the second-highest
            // tier. Example: with a maximum tier of 5, only tiers up to 3 qualify.
            var needActivateRaiseUpContainer = GameClient.Instance != null &&
                                               GameClient.Instance.User != null &&
                                               GameClient.Instance.User.Corporations != null &&
                                               GameClient.Instance.User.Corporations.Rank == CorporationRank.Admiral &&
                                               _source.Info.Efficiency >= minEfficiencyByTire &&
                                               _source.Info.Efficiency > 0 &&
                                               _source.Info.EfficiencyTier <
                                               GameParams.Instance.GetMaxCorporationEfficiencyTier() - 1;

            RaiseUpContainer.SetActive(needActivateRaiseUpContainer);

            // Paired with the removal in ReturnObject, so the handler only lives while the row
            // shows this member.
            source.OnNameChanged += MemberNameChanged;
            LabelName.text = source.Name;
            var viewModel = source.Info;

            LabelPower.text = CommonUIHelpers.PowerValueFormat(viewModel.Power);
            // The viewer's own row always reads as online; other members count as online if last
            // seen under three minutes ago.
            if (viewModel.UserId == GameClient.Instance.User.Id || SharedTime.Instance.Now - viewModel.LastOnline < TimeSpan.FromMinutes(3))
            {
                LabelLastOnline.text = NLocaleSystem.GetString("corporationmembers_online");
                LabelLastOnline.color = SharedSpriteHelper.SharedToColor(new SharedColor(48, 255, 117, 255));
            }
            else
            {
                // Otherwise the label builds "last seen <approximate span> ago", with the span and
                // the suffix in upper case.
                LabelLastOnline.text = NLocaleSystem.GetString("corporationmembers_last_seen") + " " +
                                       NLocaleSystem.GetTimeSpanApproximationString(SharedTime.Instance.Now - viewModel.LastOnline).ToUpper()
                                       + " " + NLocaleSystem.GetString("ago").ToUpper();
                LabelLastOnline.color = SharedSpriteHelper.SharedToColor(new SharedColor(153, 209, 238, 50));
            }

            ActivityLevel.text = CommonUIHelpers.ReductValue(viewModel.Efficiency, false);
            // Clearing first keeps a reused row from firing the click handlers of an earlier
            // activation.
            ButtonManage.onClick.Clear();
            ButtonManage.onClick.Add(new EventDelegate(() =>
            {
                // Each click swaps between the active and normal menu icon; PopupClosed forces it
                // back to normal.
                ButtonManage.normalSprite = ButtonManage.normalSprite == "common_icon_interaction_menu_active_D" ? "common_icon_interaction_menu_D" : "common_icon_interaction_menu_active_D";
                if (showPopupAction != null)
                {
                    // Hands PopupClosed to the popup so it can reset the icon, together with the
                    // clicked member and the viewer's own member info.
                    showPopupAction(PopupClosed, source.Info, GameClient.Instance.User.Corporations.CorporationInfo.MemberInfo, this);
                }
            }));
        }

        private void MemberNameChanged(string newName)
        {
            if (LabelName != null)
            {
                LabelName.text = newName;
            }
        }

        /// <summary>
        /// Does nothing when the width is unchanged. After a resize, turning the object off and on
        /// re-runs its components' disable and enable callbacks.
        /// </summary>
        public void SetWidth(int width)
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            if (_widget.width == width)
            {
                return;
            }

            _widget.SetDimensions(width, _widget.height);

            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Converts the manage button's world position into screen pixels through the UI camera.
        /// </summary>
        public Vector2 ButtonScreenPosition()
        {
            var mainCamera = MainApplication.Instance.UICamera.gameObject.GetComponent(typeof(Camera)) as Camera;
            return mainCamera.WorldToScreenPoint(ButtonManage.transform.position);
        }

        public void ReturnObject()
        {
            if (_source != null)
            {
                _source.OnNameChanged -= MemberNameChanged;
            }

            ReturnObjectAction(gameObject);
        }

        public void PopupClosed()
        {
            ButtonManage.normalSprite = "common_icon_interaction_menu_D";
        }

        /// <summary>
        /// Passes the tooltip button's world position, not a screen position, to the screen's
        /// tooltip callback.
        /// </summary>
        public void OnToolTipClick()
        {
            if (_toolTipAction != null)
                _toolTipAction(_source, ButtonToolTip.transform.position);
        }

        #endregion Methods and Callbacks
    }
}
