/*
 * Binds the sound, music and battery saving toggles to application preferences. After each enable,
 * the next Update runs Setup, which loads the stored values and then subscribes the change
 * handlers. OnDisable unsubscribes them, so exactly one set of handlers is attached per enable
 * cycle. Music and sound changes update the preference, the audio system and statistics. Turning
 * battery saving on while DeviceRating reports a low-end device asks for confirmation first. Every
 * other battery change is applied directly.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using Core;
using Core.Statistics;
using eageramoeba.DeviceRating;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using UI.NDialogs;
using UnityEngine;

namespace UI.NScreens
{
    public class ParametersWidget : MonoBehaviour
    {
        [SerializeField]
        private SettingsItem _soundItem;
        [SerializeField]
        private SettingsItem _musicItem;
        [SerializeField]
        private SettingsItem _batterySavingItem;
        
        /// <summary>
        /// Set by OnEnable and consumed by the next Update, which runs Setup once.
        /// </summary>
        private bool _needSetup;

        private void OnMusicValueChanged()
        {
            // Skips the work when the toggle already matches the preference, so repeated
            // notifications do not resend statistics.
            if (MainApplication.Instance.Preferences.MusicEnabled == _musicItem.Value)
            {
                return;
            }
            MainApplication.Instance.Preferences.MusicEnabled = _musicItem.Value;
            MainApplication.Instance.AudioSystem.ChangeMusicSettings(_musicItem.Value);
            StatisticsHelper.SendMusicSet(_musicItem.Value);
        }

        private void OnSoundValueChanged()
        {
            if (MainApplication.Instance.Preferences.SoundEnabled == _soundItem.Value)
            {
                return;
            }
            MainApplication.Instance.Preferences.SoundEnabled = _soundItem.Value;
            MainApplication.Instance.AudioSystem.ChangeFXSettings(_soundItem.Value);
            StatisticsHelper.SendSoundSet(_soundItem.Value);
        }

        private void OnBatterySavingValueChanged()
        {
            // Only turning battery saving on while a low-end device is reported opens the dialog.
            // Turning it off, or any change elsewhere, goes straight to SetBatterySavingValue.
            if (DeviceRating.IsLowDevice && _batterySavingItem.Value)
            {
                MainApplication.Instance.DialogManager.Show(
                    QUATELORDialogType.YesNo,
                    new DialogYesNo.YesNoDialogParameters(
                        string.Empty,
                        NLocaleSystem.GetString("batteryoff_lowdevice"),
                        NLocaleSystem.GetString("Common_YesBtn"),
                        NLocaleSystem.GetString("Common_NoBtn")
                    ),
                    SetBatterySavingValue);
            }
            else
            {
                // A locally built result lets both branches share the same handler.
                SetBatterySavingValue(new DialogYesNo.YesNoDialogResult(true, false));
            }
        }

        private void SetBatterySavingValue(INUIDialogResult result)
        {
            var dialogResult = (DialogYesNo.YesNoDialogResult)result;
            if (dialogResult.YesClicked)
            {
                MainApplication.Instance.Preferences.BatterySaving = _batterySavingItem.Value;
                StatisticsHelper.SendSafeBatterySet(_batterySavingItem.Value);
                // On, it drops to quality level 0, the first entry in Unity's quality list. Off,
                // it reruns automatic quality detection.
                if (_batterySavingItem.Value)
                    QualitySettings.SetQualityLevel(0);
                else 
                    MainApplication.Instance.AutoQuality.runAll();
            }
            else
            {
                // Reverts the toggle after a declined dialog. The SettingsToggle setter suppresses
                // ValueChanged, so this does not reopen the dialog.
                _batterySavingItem.Value = false;
            }
        }

        private void Setup()
        {
            // Values are loaded before subscribing, so the loaded values are never handled as user
            // changes.
            _musicItem.Value = MainApplication.Instance.Preferences.MusicEnabled;
            _soundItem.Value = MainApplication.Instance.Preferences.SoundEnabled;
            _batterySavingItem.Value = MainApplication.Instance.Preferences.BatterySaving;
            _musicItem.ValueChanged += OnMusicValueChanged;
            _soundItem.ValueChanged += OnSoundValueChanged;
            _batterySavingItem.ValueChanged += OnBatterySavingValueChanged;
        }

        private void OnEnable()
        {
            _needSetup = true;
        }

        private void OnDisable()
        {
            // Removing a handler that was never added is a no-op, so disabling before Setup runs
            // is harmless.
            _musicItem.ValueChanged -= OnMusicValueChanged;
            _soundItem.ValueChanged -= OnSoundValueChanged;
            _batterySavingItem.ValueChanged -= OnBatterySavingValueChanged;
        }

        private void Update()
        {
            if (_needSetup)
            {
                _needSetup = false;
                Setup();
            }
        }
    }
}
