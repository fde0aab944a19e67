/*
 * Samples the frame rate every frame and, about once a second, stores a value for the base or the
 * map while only the main screen is open. It keeps the minimum and maximum for each place and
 * takes the median of every five samples as that place's average. Every 10 s, CheckQuality
 * compares the map average with a threshold to step CurrentStatus down or reset it to G.
 * GetDataForStatistics hands out a snapshot and clears the minimum and maximum values.
 */
using System;
using System.Collections.Generic;
using Core;
using Game;
using UnityEngine;

namespace Core.Hardware
{
    public class MainPerformance : MonoBehaviour
    {
	    /// <summary>
	    /// Declared from slowest to fastest, and CheckQuality depends on this order when comparing
	    /// with &lt;. No method here ever produces B.
	    /// </summary>
	    public enum PerformanceStatus
	    {
		    Vl,
		    L,
		    N,
		    G,
		    B
	    }

	    /// <summary>
	    /// Creates one entry per type string on first request; later requests for the same type
	    /// return that same entry.
	    /// </summary>
	    public class PerformanceStatsCollection
	    {
		    private Dictionary<string, InterfaceStatsEntry> _entries = new Dictionary<string, InterfaceStatsEntry>();

		    public InterfaceStatsEntry GetOrCreateByType(string type)
		    {
			    InterfaceStatsEntry entry;
			    if (!_entries.TryGetValue(type, out entry))
			    {
				    entry = new InterfaceStatsEntry(type);
				    _entries.Add(type, entry);
			    }

			    return entry;
		    }
	    }

	    public class InterfaceStatsEntry
	    {
		    public InterfaceStatsEntry(string type)
		    {
			    Type = type;
			    CachedFps = new List<float>();
		    }

		    public string Type { get; private set; }

		    public float AverageFpsForPeriod { get; set; }
		    public float MaxFps { get; set; }
		    public float MinFps { get; set; }

		    public List<float> CachedFps { get; private set; }
	    }

        public PerformanceStatus InitialStatus { get; private set; }
        public PerformanceStatus CurrentStatus { get; private set; }
	    public PerformanceStatus DevicePerformance { get; private set; }

        /// <summary>
        /// The smoothed rate from the last completed window of one second or more.
        /// </summary>
        public float CurrentValue
        {
            get { return _lastFps; }
        }

        /// <summary>
        /// Zero means no sample yet, so the first sample sets both the minimum and the maximum.
        /// </summary>
        private float _minFpsAtBase;
        private float _maxFpsAtBase;

        private float _minFpsAtMap;
        private float _maxFpsAtMap;

        private float _deltaTime = 0f;
        public float AverFpsAtBase = 0f;
        public float AverFpsAtMap = 0f;
        /// <summary>
        /// Public, grows every frame and is reset only by CheckQuality once 10 s have passed.
        /// </summary>
        public float TimeSinceLastQualityCheck = 0f;
        private const float TimeToProcessAverageValueS = 10f;
        private float _fps;
        private float _lastFps;
		private const float PeriodUnloadResourcesS = 15f;
		private float _lastResourcesUnloadTimeS;

        /// <summary>
        /// CheckQuality reads only the N value of 45; the other entries serve as the statuses it
        /// steps down through.
        /// </summary>
        private readonly Dictionary<PerformanceStatus, float> _globalMapThresholds = new Dictionary<PerformanceStatus, float>()
        {
            {PerformanceStatus.Vl, 25f},
            {PerformanceStatus.L, 35f},
            {PerformanceStatus.N, 45f},
            {PerformanceStatus.G, 100f},
        };

        private readonly List<float> _cachedFpsBase = new List<float>();
        private readonly List<float> _cachedFpsMap = new List<float>();

        public void Init()
        {
	        MainApplication app = MainApplication.Instance;

	        DevicePerformance = CalculateDevicePerformance();

	        _deltaTime = 0f;

            InitialStatus = DevicePerformance;
            CurrentStatus = InitialStatus;

            uLogger.Log("Device performace status: " + CurrentStatus + " avg score: " + app.DeviceRating.averageScore);

            // Starting the timer 15 s ahead means TryUnloadResources first acts more than 30 s
            // after Init.
            _lastResourcesUnloadTimeS = Time.time + PeriodUnloadResourcesS;

	        int mem = GetDeviceMemoryMb();
	        int cores = Environment.ProcessorCount;

	        uLogger.Log("Device memory " + mem + " (mb). Processors count: " + cores);
        }

	    private PerformanceStatus CalculateDevicePerformance()
	    {
		    MainApplication app = MainApplication.Instance;
		    float score = app.DeviceRating.averageScore;

		    // For example, a score of 2.8 gives L, 3.2 gives N and 4 gives G.
		    if (score <= 2.6f) return PerformanceStatus.Vl;
		    if (score <= 3f) return PerformanceStatus.L;
		    if (score <= 3.5f) return PerformanceStatus.N;

		    return PerformanceStatus.G;
	    }

	    public float GetDeviceScore()
	    {
		    MainApplication app = MainApplication.Instance;

		    return app.DeviceRating.averageScore;
	    }

	    public int GetDeviceMemoryMb()
	    {
		    return SystemInfo.systemMemorySize;
	    }

        protected void Update()
        {
            RegisterFps();
        }

        public void RegisterFps()
        {
            // Halves the old value and adds half the instant rate. From 0, a 0.02 s frame gives
            // 25, and a second one gives 37.5, so the first frame of each window counts at half
            // weight.
            _fps = (_fps + 1 / Time.deltaTime) / 2;

            _deltaTime += Time.deltaTime;
            TimeSinceLastQualityCheck += Time.deltaTime;

            if (_deltaTime < 1.0f)
            {
                return;
            }

            _lastFps = _fps;

            _deltaTime = 0f;

            QUATELOR.QUATELORSystem system = QUATELOR.QUATELORSystem.Instance;
            // When other screens are open, the sample is dropped, but _fps is still reset and
            // quality is still checked.
            if (system != null && system.IsOnlyMainScreenOpened())
            {
                if (Game.GameSceneManager.CurrentGameModeType == Game.Common.Modes.GameModeType.Base)
                {
                    RegisterFpsBase(_fps);

                    if (_minFpsAtBase <= 0 || _minFpsAtBase > _fps)
                    {
                        _minFpsAtBase = _fps;
                    }
                    if (_maxFpsAtBase <= 0 || _maxFpsAtBase < _fps)
                    {
                        _maxFpsAtBase = _fps;
                    }
                }
                else
                {
                    RegisterFpsMap(_fps);

                    if (_minFpsAtMap <= 0 || _minFpsAtMap > _fps)
                    {
                        _minFpsAtMap = _fps;
                    }
                    if (_maxFpsAtMap <= 0 || _maxFpsAtMap < _fps)
                    {
                        _maxFpsAtMap = _fps;
                    }
                }
            }

            // Resets the value so the next one-second window starts from zero.
            _fps = 0;

	        // Runs about once a second but acts only after 10 s have built up.
	        CheckQuality();
        }

	    private void RegisterFpsBase(float fps)
	    {
		    _cachedFpsBase.Add(fps);
            // Five samples 20, 50, 30, 40 and 10 sort to 10, 20, 30, 40, 50, so index 2 gives 30.
            // Clearing the list means the average changes only on every fifth sample.
            if (_cachedFpsBase.Count >= 5)
            {
                _cachedFpsBase.Sort();
                AverFpsAtBase = _cachedFpsBase[_cachedFpsBase.Count / 2];
                _cachedFpsBase.Clear();
            }
	    }

        private void RegisterFpsMap(float fps)
        {
	        _cachedFpsMap.Add(fps);
	        if (_cachedFpsMap.Count >= 5)
	        {
		        _cachedFpsMap.Sort();
		        AverFpsAtMap = _cachedFpsMap[_cachedFpsMap.Count / 2];
		        _cachedFpsMap.Clear();
	        }
	    }

        public void CheckQuality()
        {
            if (TimeSinceLastQualityCheck < TimeToProcessAverageValueS)
            {
                return;
            }

            TimeSinceLastQualityCheck = 0;

            // Without a map average the status is kept, but the 10 s timer has already restarted.
            if (AverFpsAtMap <= 0f)
            {
                return;
            }

            PerformanceStatus status = PerformanceStatus.G;

            try
            {
                // At or above 45 the status stays G, which lifts any lower status straight back.
                // For example, an average of 40 moves G to N, and a later 40 moves N to L.
                if (AverFpsAtMap < _globalMapThresholds[PerformanceStatus.N])
                {
                    status = PerformanceStatus.Vl;
                    foreach (KeyValuePair<PerformanceStatus, float> pair in _globalMapThresholds)
                    {
                        // Picks the highest status strictly below the current one, so each slow
                        // check lowers it by one step. At Vl nothing qualifies, so it stays Vl.
                        if (pair.Key < CurrentStatus)
                        {
                            status = pair.Key;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The status reached before the exception is still applied below.
                uLogger.Log(e.Message, uLogLevel.ERROR);
            }

            if (CurrentStatus != status)
            {
                CurrentStatus = status;

                uLogger.Log("Global Map Performance Status Changed to: " + CurrentStatus + ". Average FPS for last " + TimeToProcessAverageValueS 
                            + " seconds is " + AverFpsAtMap, uLogLevel.INFO);
            }
        }

        private void ClearFieldsAfterEventIsSent()
        {
            _maxFpsAtBase = 0f;
            _minFpsAtBase = 0f;
            _maxFpsAtMap = 0f;
            _minFpsAtMap = 0f;
        }

        public FpsForStatistics GetDataForStatistics()
        {
            // Convert.ToUInt32 rounds to the nearest integer, so 29.6 is reported as 30.
            var stats = new FpsForStatistics(
                Convert.ToUInt32(_minFpsAtBase),
                Convert.ToUInt32(_maxFpsAtBase),
                Convert.ToUInt32(AverFpsAtBase),
                Convert.ToUInt32(_minFpsAtMap),
                Convert.ToUInt32(_maxFpsAtMap),
                Convert.ToUInt32(AverFpsAtMap));
            // Only the minimum and maximum values are cleared; the averages carry into the next
            // report.
            ClearFieldsAfterEventIsSent();
            return stats;
        }

        public override string ToString()
        {
            return
                string.Format(
                    "Statistics. MinFpsAtBase - {0}, MaxFpsAtBase - {1}, AverageFpsAtBase - {2}; \n MinFpsAtMap - {3}, MaxFpsAtMap - {4}, AverageFpsAtMap - {5};",
                    _minFpsAtBase, _maxFpsAtBase, AverFpsAtBase, _minFpsAtMap, _maxFpsAtMap, AverFpsAtMap);
        }

	    public void TryUnloadResources()
	    {
		    // Unloads at most once per 15 s, however often this is called.
		    if (Time.time - _lastResourcesUnloadTimeS > PeriodUnloadResourcesS)
		    {
			    _lastResourcesUnloadTimeS = Time.time;
			    uLogger.Log("Unloading unused resources");
			    UnityEngine.Resources.UnloadUnusedAssets();
		    }
	    }
    }
}
