/*
 * Loads the user's push settings and two local popup preferences into toggles and a minimum power
 * slider. It sends the edited push settings to the server when the widget is disabled. Setup is
 * deferred from OnEnable to the next Update through _inited, and Save runs on disable only if that
 * Setup has happened. Values are reloaded on every enable, but the statistics and preference
 * handlers are attached only on the first Setup, tracked by _handlersAdded. Battery and event
 * popup toggles write straight to local preferences as they change, while push flags and power are
 * only sent by Save.
 */
using System.Collections.Generic;
using Core;
using Core.Statistics;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Statistics.Events;
using PdEnums = SA.Shared.Logic.Statistics.Events.PdEnums;
using UnityEngine;
using PushSettings = SA.Shared.Logic.Modules.UserLogic.PushSettings;

namespace UI.NScreens
{
    public class NotificationsWidget : MonoBehaviour
    {
        [SerializeField]
        private SettingsItem _battlePopupsItem;
        [SerializeField]
        private SettingsItem _eventPopupsItem;
        [SerializeField]
        private SettingsSlider _powerSlider;
        [SerializeField]
        private List<NotificationSwitchItem> _switchItems;
        /// <summary>
        /// Reset by OnEnable and set by the first Update, so an enable and disable within one frame
        /// skips Save.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// Keeps handlers from stacking across enable cycles, since nothing here ever unsubscribes
        /// them.
        /// </summary>
        private bool _handlersAdded;

        private void Setup()
        {
            PushSettings pushSettings = GameClient.Instance.User.PushSettings;

            foreach (NotificationSwitchItem item in _switchItems)
            {
                bool allowed = pushSettings.AllowedPushes.HasFlag(item.NotificationType);
                item.Toggle.Value = allowed;
                if (_handlersAdded)
                    continue;
                // A local copy is captured so each lambda reports its own item.
                NotificationSwitchItem innerItem = item;
                item.Toggle.ValueChanged += () => StatisticsHelper.SendUiAction(innerItem.NotificationType, innerItem.Toggle.Value);
            }

            // SetPower also switches the slider's on/off item: on when power is above zero, off at
            // zero.
            _powerSlider.SetPower(pushSettings.MinEnemyPower);
            if (!_handlersAdded)
            {
                _powerSlider.ValueChanged += () => StatisticsHelper.SendMinPowerSet(_powerSlider.Value);
                _battlePopupsItem.ValueChanged += OnBattlePopupsValueChanged;
                _eventPopupsItem.ValueChanged += OnEventPopupsValueChanged;
                _handlersAdded = true;
            }
            
            // Assigning Value goes through SettingsToggle's setter, which suppresses ValueChanged,
            // so loading these does not rewrite preferences or send statistics.
            _battlePopupsItem.Value = MainApplication.Instance.Preferences.ShowBattlePopups;
            _eventPopupsItem.Value = MainApplication.Instance.Preferences.ShowEventPopups;
        }

        private void Save()
        {
            PushSettings pushSettings = GameClient.Instance.User.PushSettings;

            // Starts from the current flags, so push types with no switch item here keep their
            // existing state.
            PushTypes types = pushSettings.AllowedPushes;
            foreach (NotificationSwitchItem item in _switchItems)
            {
                // Each switched-on type is OR-ed in, and each switched-off type is cleared with
                // AND NOT.
                if (item.Toggle.Value)
                    types |= item.NotificationType;
                else
                    types &= ~item.NotificationType;
            }
            // A disabled slider sends 0, which SetPower maps back to the off state on the next
            // load.
            long popupsPower = _powerSlider.Enabled ? _powerSlider.Value : 0;
            var command = new ChangePushSettings
            {
                MinPower = popupsPower,
                PushTypes = types
            };
            // Failures are ignored. The screen-closed statistic is sent from the command's result
            // callback.
            GameClient.Instance.Commander.EnqueueCommand(command, CommandExecutionType.Enqueue, CommandFailBehaviour.IgnoreAny,
            result => StatisticsHelper.SendSettingsScreenClosed(),
            null);
        }
        
        private void OnBattlePopupsValueChanged()
        {
            MainApplication.Instance.Preferences.ShowBattlePopups = _battlePopupsItem.Value;
            StatisticsHelper.SendSettingsChanged(PdEnums.SettingsChange.BattlePopups, _battlePopupsItem.Value);
        }

        private void OnEventPopupsValueChanged()
        {
            MainApplication.Instance.Preferences.ShowEventPopups = _eventPopupsItem.Value;
            StatisticsHelper.SendSettingsChanged(PdEnums.SettingsChange.EventPopups, _eventPopupsItem.Value);
        }
        
        private void OnEnable()
        {
            _inited = false;
        }

        private void OnDisable()
        {
            if (_inited)
            {
                Save();
            }
        }

        private void Update()
        {
            if (!_inited)
            {
                _inited = true;
                Setup();
            }
        }
    }
}
