/*
 * Debug login panel that installs a debug data provider and restores the realm and custom device
 * id from the same PlayerPrefs keys the login toggles use. PlayGame pushes the entered values into
 * the application, saves them, and then calls the callback passed to Init, if any.
 */
using System;
using Core;
using UI.NScreens.NLoginScreen;
using UnityEngine;

public class WTLQaLoginPanel : MonoBehaviour
{
    public UIInput InputCustomId;
    public UIInput InputRealmId;
    private Action callback;
    
    private void Awake()
    {
        MainApplication.Instance.Debug.SetProvider(new DebugDataProvider());
        InputRealmId.savedAs = "CustomRealmIdKey";
        if (!string.IsNullOrEmpty(InputRealmId.savedAs))
        {
            InputRealmId.value = PlayerPrefs.GetString(InputRealmId.savedAs, "Any");
        }
        InputCustomId.savedAs = "CustomDeviceIdInputKey";
        if (!string.IsNullOrEmpty(InputCustomId.savedAs))
        {
            InputCustomId.value = PlayerPrefs.GetString(InputCustomId.savedAs, "1");
        }
    }

    public void Init(Action _action)
    {
        callback = _action;
    }

    public void PlayGame()
    {
        // An empty realm falls back to "Any", which is also the restore default.
        if (!string.IsNullOrEmpty(InputRealmId.value))
        {
            MainApplication.Instance.Debug.Provider.TargetRealm = InputRealmId.value;
        }
        else
        {
            MainApplication.Instance.Debug.Provider.TargetRealm = "Any";
        }

        // An empty device id leaves the application's current DeviceId unchanged, but the empty
        // value is still saved below.
        if (!string.IsNullOrEmpty(InputCustomId.value))
        {
            MainApplication.Instance.ApplicationSettings.DeviceId = InputCustomId.value;
        }
        PlayerPrefs.SetString(InputRealmId.savedAs, InputRealmId.value);
        PlayerPrefs.SetString(InputCustomId.savedAs, InputCustomId.value);
        // Without a prior Init call there is no callback, so the values are applied and saved but
        // nothing else happens.
        if (callback == null)
        {
            return;
        }
        callback();
    }
}
