/*
 * Drives the rate-us window through its modes: an offer, questions, then a store prompt or a
 * next-time message. Mode changes go through the view model, whose change event makes the state
 * controller show the matching panel. Each submitted rating sends a reward command and, on its
 * result, plays a premium trail and a gain widget, then switches mode half a second later; the
 * collected star counts decide the final mode. Closing records a decline in PlayerPrefs for
 * RateUsSubScreenCall, while going to the store clears it, publishes completion and opens the
 * store.
 */
using Core;
using System;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Statistics.Events;
using Core.Statistics;
using Core.Utilities.Extensions;
using UnityEngine;

namespace UI.NScreens
{
    public class RateUsSubScreenView : ScreenViewBase<RateUsSubScreenViewModel, SubwindowScreenParameters>
    {
        // Необходимое количество оценок
        [SerializeField] private int _ratingNeeded;

        // Список виджетов роста валюты
        [SerializeField] private ValueChangeNotificationWidget[] widgets;

        // Данные локализации
        [SerializeField] private QUATELORLabelLocale _offerCompleteDescriptionLocale;
        [SerializeField] private QUATELORLabelLocale _offerCompleteButtonLocale;

        // Кнопки окна
        [SerializeField] private UIButton[] _buttonsClose;
        [SerializeField] private UIButton _buttonNoThanks;
        [SerializeField] private UIButton _buttonLetsStart;
        [SerializeField] private UIButton _buttonGoToStore;
        [SerializeField] private UIButton _buttonOk;

        // Лейбл награды
        [SerializeField] private UILabel _rewardValue;

        // Объект рендера картинки бота
        [SerializeField] private UIRenderTexture _botRenderTexture;

        [SerializeField] private RateUsSubScreenQuestionState _questionState;
        [SerializeField] private RateUsSubScreenViewStateController _viewStateController;

        private RateUsWindowAction _windowAction;
        private string _store;

        // Инициализация экрана
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The value from game parameters overrides whatever was set in the inspector.
            _ratingNeeded = GameParams.Instance.RateUsScreenStarsNeeded;
            _rewardValue.text = GameParams.Instance.RateUsScreenReward.ToString();

            _buttonLetsStart.onClick.AddIfNotPresent(OnAcceptOffer);
            _buttonNoThanks.onClick.AddIfNotPresent(OnDeclineOffer);

            // One statistics event per initialization collects the compliance flags and both star
            // counts; it is sent when the window closes or the player goes to the store.
            _windowAction = ClientStatistics.CreateEvent<RateUsWindowAction>();

            for (int i = 0; i < _buttonsClose.Length; i++)
                _buttonsClose[i].onClick.AddIfNotPresent(OnCloseButtonClick);
            _buttonGoToStore.onClick.AddIfNotPresent(OnGoToStore);

            // The store is fixed here, so the locale ids below and OpenStore always take the
            // google branch.
            _store = "google";
            FillLocale(_store);
        }

        //Наполнение локаоизации, исходя из типа используемого магазина
        private void FillLocale(string store)
        {
            // Example: store "google" gives the id rateus_go_to_google_description.
            _offerCompleteDescriptionLocale.Id = "rateus_go_to_" + store + "_description";
            _offerCompleteButtonLocale.Id = "rateus_go_to_" + store + "_button";
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // Every activation resets to the offer mode; the continue event can then move the
            // window straight to the questions.
            ViewModel.SwitchMode(RateUsMode.Offer);
        }

        //Реакция на нажатие кнопки - Нет, спасибо
        private void OnDeclineOffer()
        {
            // Declining goes through the close path, so it also records the decline and starts the
            // cooldown.
            OnCloseButtonClick();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.ScreenModeChanged += OnScreenModeChanged;
            _questionState.SubmitAllRatings += OnSubmitAllRating;
            _questionState.SubmitRating += OnSubmitRating;
            // The continue event is static, so this subscription is removed again in Unsubscribe.
            RateUsSubScreenCall.RateUsSubScreenContinueEvent.Subscribe(ContinueQuery);
        }

        private void ContinueQuery()
        {
            // Index 1 resumes at the second question; this runs when RateUsSubScreenCall reopens
            // the window for the second stage.
            _questionState.SetQuestionIndex(1);
            SwitchMode(RateUsMode.Questions);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            ViewModel.ScreenModeChanged -= OnScreenModeChanged;
            _questionState.SubmitAllRatings -= OnSubmitAllRating;
            _questionState.SubmitRating -= OnSubmitRating;
            RateUsSubScreenCall.RateUsSubScreenContinueEvent.Del(ContinueQuery);
        }

        //Окно состояний
        private void SwitchMode(RateUsMode newMode)
        {
            ViewModel.SwitchMode(newMode);
            // The bot preview texture is refreshed only when the store prompt is shown.
            if (newMode == RateUsMode.GooglePlay)
                _botRenderTexture.UpdateRenderTexture();
        }

        //Изменение состояния окна с учётом аттрибута
        private void OnScreenModeChanged()
        {
            _viewStateController.SwitchMode(ViewModel.CurrentMode);
        }

        //Реакция на закрытие окна
        private void OnCloseButtonClick()
        {
            // Written before the decline event is published because RateUsSubScreenCall re-reads
            // both keys in its decline handler; the time is saved with DateTime.ToString and
            // parsed back there with DateTime.TryParse.
            PlayerPrefs.SetString("RateUsScreen", "declined");
            PlayerPrefs.SetString("RateUsScreenDeclineTime", DateTime.Now.ToString());
            RateUsSubScreenCall.RateUsSubScreenDeclineEvent.Publish();
            StatisticsHelper.SendRateUsWindowAction(_windowAction);
            QUATELOR.QUATELORSystem.Instance.Back();
        }

        //Полное принятие исхода оценки бота
        private void OnSubmitAllRating(int rating)
        {
            // Type 2 marks the second-stage reward; OnFetchBonus runs as the command's completion
            // callback.
            var command = new ReceiveRateUsRewardCmd() { Type = 2 };
            GameClient.Instance.Commander.EnqueueCommand(command, default(CommandFailBehaviour), OnFetchBonus);

            void OnFetchBonus(VoidResult onResult)
            {
                var trailItem = new ItemParams();
                trailItem.Id = null;
                trailItem.Type = ItemParams.ItemType.Premium;
                trailItem.Quantity = 250f;
                QUATELOR.QUATELORSystem.Instance.TrailEffectSystem.Play(trailItem, _buttonGoToStore.transform, 3, false);
                widgets[1].Show(250, new ValueChangeNotificationWidgetParams(), ValueFormatDouble.DefaultWithSign);
                // Subtracting the first-stage stars from the total gives the second-stage stars,
                // so the two fields add up to the total rating.
                _windowAction.RateUsStars2 = (byte)(rating - _windowAction.RateUsStars1);
                // Called by name after half a second, letting the reward effects start before the
                // mode changes.
                Invoke("SwitchStateFinal", 0.5f);
            }
        }

        //ПЕреключение состояния в зависимости от вынесенных вердиктов
        private void SwitchStateFinal()
        {
            // With no first-stage stars recorded, only a second-stage rating above 4 leads to the
            // store prompt.
            if (_windowAction.RateUsStars1 == 0)
            {
                if (_windowAction.RateUsStars2 > 4)
                    SwitchMode(RateUsMode.GooglePlay);
                else SwitchMode(RateUsMode.NextTime);
            }
            else
            {
                // Example: with 8 needed, 4 first-stage stars and a total of 9, the sum is 9 and
                // the store prompt opens; a total of 6 gives the next-time message.
                if (_windowAction.RateUsStars2 + _windowAction.RateUsStars1 < _ratingNeeded)
                    SwitchMode(RateUsMode.NextTime);
                else SwitchMode(RateUsMode.GooglePlay);
            }
        }

        //Начальное оценивание бота
        private void OnSubmitRating(int rating)
        {
            // Type 1 marks the first-stage reward; the rating is stored only once the command's
            // result arrives.
            var command = new ReceiveRateUsRewardCmd() { Type = 1 };
            GameClient.Instance.Commander.EnqueueCommand(command, default(CommandFailBehaviour), OnFetchBonus);

            void OnFetchBonus(VoidResult onResult)
            {
                var trailItem = new ItemParams();
                trailItem.Id = null;
                trailItem.Type = ItemParams.ItemType.Premium;
                trailItem.Quantity = 250f;
                QUATELOR.QUATELORSystem.Instance.TrailEffectSystem.Play(trailItem, _buttonGoToStore.transform, 3, false);
                _windowAction.RateUsStars1 = (byte)rating;
                widgets[0].Show(250, new ValueChangeNotificationWidgetParams(), ValueFormatDouble.DefaultWithSign);
                Invoke("SwitchState", 0.5f);
            }
        }

        //Реакция на согласие пользователя оценивать бота
        private void OnAcceptOffer()
        {
            SwitchMode(RateUsMode.Questions);
            // Records in the statistics event that the player agreed to rate.
            _windowAction.RateUsCompliance = 1;
        }

        //Реакция на кнопку - Перейти в магазин
        private void OnGoToStore()
        {
            // The decline record is deleted before completion is published, so RateUsSubScreenCall
            // no longer sees a decline; its complete handler then destroys that component.
            PlayerPrefs.DeleteKey("RateUsScreen");
            PlayerPrefs.DeleteKey("RateUsScreenDeclineTime");
            RateUsSubScreenCall.RateUsSubScreenCompleteEvent.Publish();
            // Runs 0.2 seconds later, while Back below closes the window right away.
            Invoke("OpenStore", 0.2f);
            Invoke("OpenGoogle", 0.2f);
            _windowAction.RateUsStoreCompliance = 1;
            StatisticsHelper.SendRateUsWindowAction(_windowAction);
            QUATELOR.QUATELORSystem.Instance.Back();
        }

        //Открытие магазина, соответсвенно используемой платформе
        private void OpenStore()
        {
            // Only "apple" and "google" open a page; any other value opens nothing.
            if (_store == "apple")
                Application.OpenURL("https://itunes.apple.com/ru/app/stellar-age-mmo-strategy/id930064323");
            else if (_store == "google")
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }
    }
}
