/*
 * Decides when to open the rate-us screen, driven by static event triggers that the rate-us view
 * and other screens publish. FixedUpdate polls until the game client and user exist. It then
 * either arms the listeners (first-stage reward not yet received), reopens the screen at its
 * second stage on the battle or global map screens, or destroys the component once both rewards
 * are received. Arming reads the decline state from PlayerPrefs, subscribes the handlers once and
 * disables the component, which ends polling. The screen opens only when the reward center closes
 * after a call event, and only after a cooldown if the player declined.
 */
using System;
using Core;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

public class RateUsSubScreenCall : MonoBehaviour
{
    #region Выстроенный механизм вызова окна на EventTrigger'ах

    /// <summary>
    /// Static triggers shared with RateUsSubScreenView: it publishes decline, complete and
    /// continue, and handles continue itself; the handlers here stay on the triggers until
    /// UnSubscribe runs.
    /// </summary>
    public static EventTrigger RateUsSubScreenCallEvent = new EventTrigger();
    public static EventTrigger RateUsSubScreenDeclineEvent = new EventTrigger();
    public static EventTrigger RewardCenterScreenCloseEvent = new EventTrigger();
    public static EventTrigger RateUsSubScreenCompleteEvent = new EventTrigger();
    public static EventTrigger RateUsSubScreenContinueEvent = new EventTrigger();

    #endregion

    /// <summary>
    /// Set by the call event and cleared by the decline event; RewardCenterScreenCloseEventHandler
    /// opens nothing while it is false.
    /// </summary>
    private bool _canCallRateUsSubScreen;
    private DateTime _declineTime;
    private int _cooldownTime;

    private bool _rateUsSubScreenDeclined;
    private bool _rateUsSubScreenCompleted;
    private bool _subscribed;

    private void FixedUpdate()
    {
        if (GameClient.Instance != null && GameClient.Instance.User != null)
        {
            if (!GameClient.Instance.User.RateGraphicsRewardReceived)
                CheckRewardData();
            else if (GameClient.Instance.User.RateGraphicsRewardReceived &&
                     !GameClient.Instance.User.RateGameplayRewardReceived)
            {
                // If the current screen is neither of these, nothing gets disabled, so the same
                // check repeats on the next fixed step.
                if (MainApplication.Instance.QUATELORSystem.CurrentScreen.ScreenType == ScreenType.Battle ||
                    MainApplication.Instance.QUATELORSystem.CurrentScreen.ScreenType == ScreenType.GlobalMap)
                {
                    // Schedules the second-stage query two seconds later; CheckRewardData below
                    // disables the component, so the polling does not schedule it again.
                    Invoke("ContinueQuery", 2f);
                    CheckRewardData();
                }
            }
            else Destroy(this);
        }
    }

    private void ContinueQuery()
    {
        MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.RateUs, new SubwindowScreenParameters());
        RateUsSubScreenContinueEvent.Publish();
    }

    private void CheckRewardData()
    {
        // "declined" and the decline time are written by RateUsSubScreenView when the window is
        // closed without rating, and deleted when the player goes to the store.
        _rateUsSubScreenDeclined = PlayerPrefs.GetString("RateUsScreen", string.Empty) == "declined";

        // Если окно было отклонено, то попытаться получить данные о времени отклонения
        if (_rateUsSubScreenDeclined)
        {
            // A missing or unparsable time leaves _declineTime at DateTime.MinValue, so the later
            // cooldown check counts as elapsed.
            DateTime.TryParse(PlayerPrefs.GetString("RateUsScreenDeclineTime"), out _declineTime);
        }

        // The flag keeps handlers from being added twice if this runs again.
        if (!_subscribed)
        {
            RateUsSubScreenCallEvent.Subscribe(RateUsSubScreenCallEventHandler);
            RateUsSubScreenDeclineEvent.Subscribe(RateUsSubScreenDeclineEventHandler);
            RateUsSubScreenCompleteEvent.Subscribe(RateUsSubScreenCompleteEventHandler);
            RewardCenterScreenCloseEvent.Subscribe(RewardCenterScreenCloseEventHandler);

            _subscribed = true;
        }

        // Disabling stops FixedUpdate, so polling ends once the handlers are armed.
        enabled = false;
    }

    #region Destruction

    /// <summary>
    /// Handlers are removed whenever this component is destroyed while still subscribed.
    /// </summary>
    private void OnDestroy()
    {
        if (_subscribed)
            UnSubscribe();
    }

    /// <summary>
    /// Also called from the complete handler; clearing _subscribed there keeps OnDestroy from
    /// removing the handlers a second time.
    /// </summary>
    private void UnSubscribe()
    {
        RateUsSubScreenCallEvent.Del(RateUsSubScreenCallEventHandler);
        RateUsSubScreenDeclineEvent.Del(RateUsSubScreenDeclineEventHandler);
        RateUsSubScreenCompleteEvent.Del(RateUsSubScreenCompleteEventHandler);
        RewardCenterScreenCloseEvent.Del(RewardCenterScreenCloseEventHandler);
        _subscribed = false;
    }

    #endregion

    #region EventTrigger handlers

    private void RateUsSubScreenCallEventHandler()
    {
        _canCallRateUsSubScreen = true;
    }

    private void RateUsSubScreenCompleteEventHandler()
    {
        // The component is destroyed either way; handlers are removed here only when the
        // first-stage reward is recorded, otherwise OnDestroy removes them.
        _rateUsSubScreenCompleted = GameClient.Instance.User.RateGraphicsRewardReceived;
        if (_rateUsSubScreenCompleted) UnSubscribe();
        Destroy(this);
    }

    private void RateUsSubScreenDeclineEventHandler()
    {
        // Re-read because the view stores the decline in PlayerPrefs just before publishing this
        // event.
        _rateUsSubScreenDeclined = PlayerPrefs.GetString("RateUsScreen", string.Empty) == "declined";

        if (_rateUsSubScreenDeclined)
            DateTime.TryParse(PlayerPrefs.GetString("RateUsScreenDeclineTime"), out _declineTime);

        // Clearing the flag means the next reward center close shows nothing until another call
        // event arrives.
        _canCallRateUsSubScreen = false;
    }

    private void RewardCenterScreenCloseEventHandler()
    {
        if (_canCallRateUsSubScreen)
        {
            if (_rateUsSubScreenDeclined)
            {
                _cooldownTime = GameParams.Instance.RateUsScreenCooldownM;
                // Example: with a 60-minute cooldown, a decline 45 minutes ago keeps the screen
                // closed, while one 61 minutes ago opens it.
                if ((DateTime.Now - _declineTime).TotalMinutes > _cooldownTime)
                    MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.RateUs, new SubwindowScreenParameters());
            }
            else
                MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.RateUs, new SubwindowScreenParameters());
        }
    }

    #endregion
}
