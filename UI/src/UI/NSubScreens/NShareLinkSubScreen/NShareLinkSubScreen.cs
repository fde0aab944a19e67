/*
 * Sub-screen that previews a shared planet link and posts it to the world or corporation chat.
 * ActivateContents expects NShareLinkSubScreenParams and initialises the model with the link. If
 * the messenger is unavailable it shows an error popup and goes back; otherwise it fills the
 * labels and shows the corporation button only for corporation members. Button handlers are
 * attached in OnEnable and detached in OnDisable, which also calls the model's Uninit. Both
 * sending buttons end by going back, whether or not anything was posted.
 */
using Core;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Labels;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NWidgets;
using UnityEngine;

namespace UI.NSubScreens.NShareLinkSubScreen
{
    public class NShareLinkSubScreen : QUATELORSubScreen
    {
        [SerializeField]
        private NLabel _positionLabel;

        [SerializeField]
        private NLabel _planetNameLabel;

        [SerializeField]
        private NLabel _ownerNickLabel;

        [SerializeField]
        private NStandaloneRankWidget _battlePowerRankWidget;

        [SerializeField]
        private NTable _tableButtons;

        [SerializeField]
        private NLocalizedButton _worldChatButton;

        [SerializeField]
        private NLocalizedButton _corporationChatButton;

        [SerializeField]
        private NLocalizedButton _privateChatButton;
        
        /// <summary>
        /// The model is created once per component and re-initialised on each activation.
        /// </summary>
        private NShareLinkSubScreenModel _model = new NShareLinkSubScreenModel();

        public override ScreenType ScreenType
        {
            get { return ScreenType.ShareLink; }
        }
        
        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            // This is a direct cast, so parameters of any other type throw InvalidCastException
            // here.
            NShareLinkSubScreenParams shareLinkParameters = (NShareLinkSubScreenParams) parameters;

            // Init stores the link and starts the monitor before it reports availability, so the
            // monitor also starts when this returns false.
            if (!_model.Init(shareLinkParameters.LinkMessage))
            {
                MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(MessengerErrorStrings.error_messenger_unavailable);
                QUATELORSystem.Instance.Back();
                return;
            }

            PlanetId planetId = _model.LinkMessage.PlanetId;
            // For example, a planet at X 12, Y 34 shows "X: 12   Y: 34", with three spaces between
            // the parts.
            _positionLabel.text = "X: " + planetId.X + "   Y: " + planetId.Y;
            _planetNameLabel.text = _model.LinkMessage.EntityName;
            _ownerNickLabel.text = _model.LinkMessage.Owner;
            _battlePowerRankWidget.Setup(_model.LinkMessage.EntityPower, 0);

            // Corporation membership is read once here. A change while the screen is open does not
            // update the button.
            _corporationChatButton.gameObject.SetActive(_model.IsInCorporation);
            // The private chat button is always kept hidden.
            _privateChatButton.gameObject.SetActive(false);

            // Re-lays out the button table after the visibility changes above.
            _tableButtons.Reposition();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _worldChatButton.onClick.AddIfNotPresent(OnWorldChatButtonPressed);
            _corporationChatButton.onClick.AddIfNotPresent(OnCorporationChatButtonPressed);
            _privateChatButton.onClick.AddIfNotPresent(OnPrivateChatButtonPressed);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();

            _worldChatButton.onClick.RemoveIfPresent(OnWorldChatButtonPressed);
            _corporationChatButton.onClick.RemoveIfPresent(OnCorporationChatButtonPressed);
            _privateChatButton.onClick.RemoveIfPresent(OnPrivateChatButtonPressed);

            _model.Uninit();
        }

        private void OnWorldChatButtonPressed()
        {
            // Users below level 5 are refused. A level 4 user gets a popup and the screen goes
            // back without sending; level 5 and above post to the world group.
            if (GameClient.Instance.User.Level < 5)
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("sharelink_blocked_mcc_level"));
                QUATELORSystem.Instance.Back();
                return;
            }
            ShareLink(_model.WorldCorporationId, true);
        }

        private void OnCorporationChatButtonPressed()
        {
            // This button is visible only when the user was in a corporation at activation.
            ShareLink(_model.CorporationChannelId, true);
        }

        private void OnPrivateChatButtonPressed()
        {
        }
        /// <summary>
        /// A false result means the messenger was unavailable at send time. The screen goes back in
        /// both cases.
        /// </summary>
        private void ShareLink(long id, bool isGroup)
        {
            if (!_model.SendMessage(id, isGroup))
            {
                MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(MessengerErrorStrings.error_messenger_unavailable);
            }
            
            QUATELORSystem.Instance.Back();
        }
    }
}
