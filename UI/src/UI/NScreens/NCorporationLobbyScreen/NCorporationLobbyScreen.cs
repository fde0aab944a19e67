/*
 * A lobby screen with two buttons. One opens the recommended corporations screen, and the other
 * opens corporation creation with a fresh view model. The button handlers are attached when the
 * contents are activated and removed on disable. Before showing the recommendations, it checks the
 * user's quest state to decide whether a reward should be shown, and it logs each outcome.
 */
using Core.Utilities.Extensions;
using MelveLia.UnityLogClient;
using QUATELOR;
using QUATELOR.Screens;
using UI.NScreens.NCorporationCreationScreen;
using UnityEngine;

namespace UI.NScreens.NCorporationLobbyScreen
{
    public class NCorporationLobbyScreen : QUATELORScreen
    {
        [SerializeField]
        protected UIButton SearchCorpButton;

        [SerializeField]
        protected UIButton CreateCorpButton;

        #region Implementation of QUATELORScreen

        public override ScreenType ScreenType
        {
            get { return ScreenType.CorporationLobby; }
        }
        
        /// <summary>
        /// Subscribes only after the base activation has run, and OnDisable removes the handlers
        /// again.
        /// </summary>
        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            Subscribe();
        }

        #endregion

        protected override void OnDisable()
        {
            base.OnDisable();

            Unsubscribe();
        }

        private void Subscribe()
        {
            SearchCorpButton.onClick.AddIfNotPresent(OnSearchButtonPressed);
            CreateCorpButton.onClick.AddIfNotPresent(OnCreateButtonPressed);
        }

        private void Unsubscribe()
        {
            SearchCorpButton.onClick.RemoveIfPresent(OnSearchButtonPressed);
            CreateCorpButton.onClick.RemoveIfPresent(OnCreateButtonPressed);
        }

        /// <summary>
        /// showReward is true only when the client, the user and the quests are all present and
        /// quest 33 is not completed. If any of them is null, an error is logged and the screen
        /// still opens without the reward.
        /// </summary>
        private void OnSearchButtonPressed()
        {
            bool needShowReward = false;

            if ((GameClient.Instance == null) ||
                (GameClient.Instance.User == null) ||
                (GameClient.Instance.User.Quests == null))
            {
                LogManager.SendCustomLogMessage("ShowRecCorpScreen", "error", "have null link");
            }
            else if (!GameClient.Instance.User.Quests.IsQuestCompleted(33))
            {
                needShowReward = true;
                LogManager.SendCustomLogMessage("ShowRecCorpScreen", "IsQuestCompleted(33)", "needShowReward=true");
            }

            QUATELORSystem.Instance.ShowScreen(ScreenType.RecommendedCorporations, 
                new RecommendedCorporationScreenParams() { showReward = needShowReward});
        }
        
        /// <summary>
        /// Each press builds a new creation view model, so no earlier input carries over.
        /// </summary>
        private void OnCreateButtonPressed()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationCreation,
                new NCorporationCreationScreenParameters(new CorporationCreationViewModel(), true, false));
        }
    }
}
