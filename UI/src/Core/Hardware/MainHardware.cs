/*
 * Controls the application target frame rate, run-in-background and sleep settings. Init applies
 * defaults once, and SetTargetFramerate picks the rate for the current screen mode. Update
 * restores that rate after a temporary unlock, polls the battery every minute and starts a soft
 * resync after a long gap between frames. An attached FPS emulator takes over the frame rate while
 * it is set.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Core.Hardware
{
	public sealed class MainHardware : MonoBehaviour
	{
        /// <summary>
        /// None and Game have no branch in SetTargetFramerate, so choosing them leaves the current
        /// target rate unchanged.
        /// </summary>
        public enum FramerateType
        {
            None,
            Interface,
            LocalMap,
            GlobalMap,
            Game,
        }

        /// <summary>
        /// A gap between two Update calls longer than this many seconds starts a soft resync.
        /// </summary>
        public const float TimeToReloadS = 120f;
        /// <summary>
        /// Used only by EmulateShortPause; a 7 s gap stays under the 120 s reload threshold, so no
        /// resync follows.
        /// </summary>
        private const float TimeToResetMapS = 7f;
	    private const float TimeToCheckBattery = 60f;
	    /// <summary>
	    /// Seconds for which UnlockFps keeps 60 fps before Update restores the mode's rate.
	    /// </summary>
	    private const float FpsLockTimeout = 1f;
	    private const int UnlockedFps = 60;

        /// <summary>
        /// Update only switches between Normal and LowBattery, so once CheckFpsSettings sets Slow,
        /// battery polling no longer changes it.
        /// </summary>
        private enum FpsType : int
        {
            Normal,
            Slow,
            LowBattery 
        }

	    /// <summary>
	    /// Desktop players on these platforms, and the editor, keep running while unfocused.
	    /// </summary>
	    private readonly RuntimePlatform[] _runInBackgroundPlatforms = new[]
	    {
	        RuntimePlatform.WindowsPlayer,
	        RuntimePlatform.OSXPlayer
	    };

        /// <summary>
        /// Null until the first Update, which stamps it, so the first battery check comes about 60
        /// s later.
        /// </summary>
        private float? _lastBatteryCheck;
        private int _localWorldFramerate = 30;
        private int _globalWorldFramerate = 30;
        private int _interfaceFramerateAverage = 30;

	    private FramerateType _framerateType = FramerateType.None;

	    private IFpsEmulator _emulator;
        private float _fpsLockTime;

        private FpsType _fpstype = FpsType.Normal;
        private DateTime _lastUpdateTime = DateTime.Now;

	    private void Awake()
	    {
	        // Set in Awake so it is in place before Init or any later code on this component runs.
	        Environment.SetEnvironmentVariable("MONO_XMLSERIALIZER_THS", "no");
        }

	    public void Init()
	    {
		    Application.runInBackground = GameSettings.ApplicationSettings.IsEditor || _runInBackgroundPlatforms.Contains(Application.platform);

            SetDefaultsFps();
		    float? batteryLevel = GetBatteryLevel();
            // The level is a percentage. For example, 8 gives LowBattery, while 1, null or 15 keep
            // the defaults.
            if (batteryLevel != null && batteryLevel > 1f && batteryLevel <= 10f)
            {
                SetSlowDeviceFps(FpsType.LowBattery);
            }

		    Screen.sleepTimeout = SleepTimeout.SystemSetting;
            _lastUpdateTime = DateTime.Now;
        }

	    public void CheckFpsSettings()
        {
            float averageScore = MainApplication.Instance.DeviceRating.averageScore;
            // For example, a score of 1.5 gives Slow; a score of 0 or less is ignored.
            if (averageScore > 0 && averageScore <= 1.8f)
            {
                SetSlowDeviceFps(FpsType.Slow);
            }
        }

        public void UnlockFps()
        {
            if (Application.targetFrameRate != UnlockedFps)
            {
                Application.targetFrameRate = UnlockedFps;
            }
            // Each call pushes the lock window to one second from now, so repeated calls keep 60
            // fps.
            _fpsLockTime = Time.time + FpsLockTimeout;
        }

        private void SetDefaultsFps()
        {
            uLogger.Log("Setting default fps", uLogLevel.INFO);
            
            _fpstype = FpsType.Normal;
            
            _localWorldFramerate = 30;
            _globalWorldFramerate = 30;
            _interfaceFramerateAverage = 30;
        }

        private void SetSlowDeviceFps(FpsType type)
        {
            uLogger.Log($"Setting lowered fps with type: {type}", uLogLevel.INFO);

            _fpstype = type;

            _localWorldFramerate = 30;
            _globalWorldFramerate = 30;
            _interfaceFramerateAverage = 30;
        }

        public void SetFpsEmulator(IFpsEmulator emulator)
        {
            _emulator = emulator;
            // Removing the emulator reapplies the stored mode, replacing whatever rate the
            // emulator last set.
            if (_emulator == null)
            {
                SetTargetFramerate(_framerateType);
            }
            else
            {
                uLogger.Log("Started Fps Emulator", uLogLevel.ERROR);
            }
            
        }

        public IFpsEmulator GetFpsEmulator()
        {
            return _emulator;
        }

        public void SetTargetFramerate(FramerateType type)
        {
            // The mode is stored even while an emulator is attached, so it can be reapplied once
            // the emulator is removed.
            _framerateType = type;

            if (_emulator != null)
            {
                // Emulator controls FPS on its own, no need of any framerate adjustment.
                return;
            }

            if (_framerateType == FramerateType.LocalMap)
            {
                Application.targetFrameRate = _localWorldFramerate;
            }
            else if (_framerateType == FramerateType.GlobalMap)
            {
                Application.targetFrameRate = _globalWorldFramerate;
            }
            else if (_framerateType == FramerateType.Interface)
            {
                Application.targetFrameRate = _interfaceFramerateAverage;
            }
        }

        private void Update()
        {
            int targetFramerate = Application.targetFrameRate;
            // Restores only when the rate is 60 or more, or Unity's default of -1. For example,
            // UnlockFps at t=10 sets the lock to 11, and at t=11.1 an Interface mode goes back to
            // 30.
            if (targetFramerate >= UnlockedFps || targetFramerate == -1)
            {
                if (Time.time > _fpsLockTime)
                {
                    SetTargetFramerate(_framerateType);
                }
            }

	        if (!_lastBatteryCheck.HasValue)
	        {
		        _lastBatteryCheck = Time.time;
	        }

	        if (Time.time - _lastBatteryCheck > TimeToCheckBattery)
	        {
		        _lastBatteryCheck = Time.time;
		        // A Slow device is never polled, so it never returns to Normal.
		        if (_fpstype == FpsType.Normal || _fpstype == FpsType.LowBattery)
		        {
			        float? batteryLevel = GetBatteryLevel();
			        // Here the threshold is 20%: 20 or below gives LowBattery, while a higher or
			        // unknown level restores the defaults.
			        if (batteryLevel != null && batteryLevel.Value <= 20f)
			        {
				        SetSlowDeviceFps(FpsType.LowBattery);
			        }
			        else
			        {
				        SetDefaultsFps();
			        }
		        }
	        }

            double totalSeconds = (DateTime.Now - _lastUpdateTime).TotalSeconds;
            // For example, after a 180 s suspension, the first frame sees 180 > 120 and resyncs.
            // The timestamp is refreshed in both branches.
            if (totalSeconds > TimeToReloadS)
            {
                _lastUpdateTime = DateTime.Now;
                uLogger.Log("Resetting because of long pause", uLogLevel.INFO);
                MainApplication.Instance.PreloaderManager.ResyncSoft();
            }
            else
            {
                _lastUpdateTime = DateTime.Now;
                // The emulator's next rate is applied only on frames without a long pause.
                if (_emulator != null && _emulator.CanChangeFpsThreshold())
                {
                    
                    Application.targetFrameRate = _emulator.GenerateNextFpsThreshold();
                    return;
                }
            }
		}

		public void EmulateLongPause()
		{
			// Sets the gap to exactly 120 s, and the check needs strictly more, so the next
			// Update, which comes slightly later, triggers the resync.
			_lastUpdateTime = DateTime.Now - TimeSpan.FromSeconds(TimeToReloadS);
        }

		public void EmulateShortPause()
		{
		    _lastUpdateTime = DateTime.Now - TimeSpan.FromSeconds(TimeToResetMapS);
        }

		public static float? GetBatteryLevel()
		{
			float? retval = null;

			// Returns null on every other platform, and on any exception while querying Android.
			if (Application.platform == RuntimePlatform.Android)
			{
				try
				{
					using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ))
					using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						if (obj_Activity != null)
						{
							using (AndroidJavaObject batteryIntentFilter = new AndroidJavaObject("android.content.IntentFilter", "android.intent.action.BATTERY_CHANGED"))
							using (AndroidJavaObject batteryIntent = obj_Activity.Call<AndroidJavaObject>("registerReceiver", null, batteryIntentFilter))
							{
								int level = batteryIntent.Call<int>("getIntExtra", "level", -1);
								int scale = batteryIntent.Call<int>("getIntExtra", "scale", -1);

								if (level != -1 && scale != -1)
								{
									// For example, level 45 with scale 100 gives 45, and level 9
									// with scale 10 gives 90.
									retval = ((float) level / scale) * 100.0f;
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}

			return retval;
		}
    }
}
