/*
 * Runs the left menu's support and news buttons. OnEnable hooks the button clicks, decides whether
 * the merge news button should appear, and starts Initialize, which polls every 0.05 seconds until
 * MainApplication and its MainHelpShift exist, then fills the support button's notification
 * counter and subscribes to count changes. OnDisable removes the click handlers and the count
 * subscription. The news button opens the server merge popup once and then hides.
 */
using System.Collections;
using Core;
using Core.ErrorHandling;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using UnityEngine;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic.News;

namespace UI.NScreens.NLocalMapScreen
{
    public class BaseLeftMenuWidget : MonoBehaviour
    {
        [SerializeField]
        private NBaseButton ButtonNewsServer;
        [SerializeField]
        private GameObject ButtonNewsGameObject;
        public NBaseButton SupportButton;

        /// <summary>
        /// True while the merge news button should be shown; cleared by the first news click.
        /// </summary>
        private bool _needShowMergeButton;

        private void Subscribe()
        {
            MainApplication.Instance.MainHelpShift.OnNotificationsCountChanged += HelpShiftNotificationsCountChanged;
        }

        private void Unsubscribe()
        {
            // The null checks allow disabling before Initialize has found MainHelpShift, or when
            // MainApplication is gone.
            if (MainApplication.Instance != null && MainApplication.Instance.MainHelpShift != null)
            {
                MainApplication.Instance.MainHelpShift.OnNotificationsCountChanged -= HelpShiftNotificationsCountChanged;
            }
        }

        /// <summary>
        /// Gates RefreshHelpshiftNotifier until MainHelpShift has been found.
        /// </summary>
        private bool _initialized;

        private IEnumerator Initialize()
        {
            if (_initialized) yield return null;
            while (true)
            {
                if (MainApplication.Instance != null && MainApplication.Instance.MainHelpShift != null)
                    break;
                yield return new WaitForSeconds(0.05f);
            }
            // Set first because RefreshHelpshiftNotifier does nothing until it is true; the call
            // below therefore reads the count on the first run too.
            _initialized = true;
            RefreshHelpshiftNotifier();
            Subscribe();
        }

        /// <summary>
        /// Cleared only when the merge check passes, so once the button has been offered, later
        /// enables keep the stored flag instead of checking again.
        /// </summary>
        private bool _firstShowMergeButton = true;

        protected void OnEnable()
        {
            MainApplication.Instance.CoroutineManager.StartCoroutine(this, Initialize());
            SupportButton.OnPostponedClick += OnSupportButtonClick;
            ButtonNewsServer.OnPostponedClick += OnShowNewsClick;
            var logger = "_firstShowMergeButton=" + _firstShowMergeButton + ";";
            logger += "G.Instance=" + GameClient.Instance + ";";
            if (GameClient.Instance != null)
                logger += "G.I.User=" + GameClient.Instance.User + ";";
            logger += "_needShowMergeButton=" + _needShowMergeButton + ";";
            // Offers the button to merged users who have not seen the merge news;
            // MergeBreakingNewsSeen is only read here.
            if (_firstShowMergeButton && GameClient.Instance != null && GameClient.Instance.User.IsMerged &&
                GameClient.Instance.User.MergeBreakingNewsSeen == false)
            {
                _needShowMergeButton = true;
                _firstShowMergeButton = false;
            }

            if (_needShowMergeButton)
                ButtonNewsGameObject.SetActive(true);
            else
                ButtonNewsGameObject.SetActive(false);
        }

        protected void OnDisable()
        {
            SupportButton.OnPostponedClick -= OnSupportButtonClick;
            ButtonNewsServer.OnPostponedClick -= OnShowNewsClick;
            Unsubscribe();
        }

        private void HelpShiftNotificationsCountChanged()
        {
            RefreshHelpshiftNotifier();
        }

        private void RefreshHelpshiftNotifier()
        {
            if (!_initialized) return;
            // The counter is optional on the button and is skipped when absent.
            if (SupportButton.NotificationCounter != null)
            {
                SupportButton.NotificationCounter.Set(MainApplication.Instance.MainHelpShift.GetCachedNotificationsCount());
            }
        }

        public void OnSupportButtonClick()
        {
            // Sends a support message report before opening the FAQ.
            ErrorReporter.SendSupportMessage();
            MainApplication.Instance.MainHelpShift.ShowFaq();
        }

        private void OnShowNewsClick()
        {
            // The flag is cleared and the button hidden before the popup opens, so a later click
            // does nothing.
            if (_needShowMergeButton)
            {
                _needShowMergeButton = false;
                ButtonNewsGameObject.SetActive(false);
                var screenParameters = new MergeServerPopUpSubwindowScreenParameters
                {
                    newsType = NewsType.ServerMergeCompensation
                };
                QUATELORSystem.Instance.ShowScreen(ScreenType.PopUpMergeServer, screenParameters);
            }
        }
    }
}
