/*
 * On-screen debug overlay that updates labels for FPS, managed heap growth, screen size, build and
 * map ids, and ping. Update runs a countdown that refreshes the FPS, heap and ping text once per
 * second, while heap sampling runs every frame. Start sets the memory baseline and writes the
 * fixed resolution and version lines once. Ping is read through a static getter set by
 * SetPingGetter and shared by all instances.
 */
using System;
using Core;
using Game.GlobalMode.Objects.Environment;
using SA.Network;
using UnityEngine;
using UnityEngine.Profiling;
using Debug = UnityEngine.Debug;
namespace UI.NStandalones
{
    public class DebugStandaloneWidget : BaseStandaloneWidget
    {
        public string FpsResult;
        public string HeapResult;
        public string ScreenResult;
        public string VersionResult;
        public string PingResult;

        public UILabel FpsLabel;
        public UILabel HeapLabel;
        public UILabel ScreenLabel;
        public UILabel VersionLabel;
        public UILabel PingLabel;

        /// <summary>
        /// State for the leak estimate: _storedMem and _storedMemTime are the baseline, and
        /// _memFrames counts frames since that baseline.
        /// </summary>
        private float _maxGcMem;
        private float _storedMem;
        private long _storedMemTime;
        private int _memFrames;
        private float _memLeakage;

        public bool ShowResolution;

        /// <summary>
        /// Seconds between leak-rate recalculations; separate from the one-second label refresh.
        /// </summary>
        public float UpdateInterval = 0.5f;

        private float _minGcMemShown = 1000f;
        private float _prevMem = -1f;

        private const string StringFps = "FPS: ";
        private const string StringFormatF2 = "f2";
        private const string StringFormatF1 = "f1";
        private const string StringFormatF0 = "f0";
        private const string StringX = " x ";
        private const string StringDpi = "Dpi: ";
        private const string StringUsedMemorySize = "Used: ";
        private const string StringMb = @" Mb";
        private const string StringKbframe = @" KbFr";
        private const string StringVersion = "0.1";
        private const string StringPing = "Ping: ";

        public bool ShowFps = true;
        public bool ShowHeap = true;
        public bool ShowVersion = true;
        public bool ShowPing = true;
        private const float OutputUpdateS = 1f;
        private float _updateThreshold;

        public delegate TimeSpan PingGetter();
        /// <summary>
        /// Static, so one SetPingGetter call serves every instance; a null getter leaves the ping
        /// text empty.
        /// </summary>
        private static PingGetter _getPing;

        static DebugStandaloneWidget()
        {
            // Assigns the static Name of the base class when this type is first used.
            BaseStandaloneWidget.Name = "DebugStandaloneWidget";
        }

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            DebugStandaloneWidgetParams debugWidgetParams = widgetParams as DebugStandaloneWidgetParams;
            if (debugWidgetParams != null)
            {
                // Only DebugStandaloneWidgetParams can change ShowHeap; other params keep the
                // current value.
                ShowHeap = debugWidgetParams.ShowHeap;
            }

            base.Show(widgetParams);
        }
        protected void Update()
        {
            MainApplication main = MainApplication.Instance;
            _updateThreshold -= Time.deltaTime;
            // Counts down by frame time and resets to OutputUpdateS, so label text refreshes about
            // once a second whatever the frame rate.
            bool output = _updateThreshold <= 0f;
            if ( output )
            {
                _updateThreshold = OutputUpdateS;
            }

            if ( ShowFps && output)
            {
                Core.Hardware.MainPerformance.PerformanceStatus? performanceStatus = GlobalMapEnvironment.PreviousStatus;
                FpsResult = StringFps + MainApplication.Instance.Performance.CurrentValue.ToString( StringFormatF2 );
                // The Base game mode shows the base average FPS and any other mode the map average;
                // only the map branch appends the performance status.
                FpsLabel.text = FpsResult + "/~" + ( Game.GameSceneManager.CurrentGameModeType == Game.Common.Modes.GameModeType.Base ? main.Performance.AverFpsAtBase.ToString( StringFormatF2 ) : main.Performance.AverFpsAtMap.ToString( StringFormatF2 ) + ( performanceStatus == null ? string.Empty : "/" + performanceStatus.Value ) );
            }

            long now = System.Diagnostics.Stopwatch.GetTimestamp();

            if ( ShowHeap )
            {
                float gcMem = System.GC.GetTotalMemory( false ) / ( 1024.0f * 1024.0f );
                _maxGcMem = Math.Max( _maxGcMem, gcMem );
                _memFrames++;

                // A drop in heap size is treated as a collection, so the baseline restarts and
                // growth is measured from the new, lower value.
                if ( _prevMem > gcMem )
                {
                    _minGcMemShown = gcMem;
                    _maxGcMem = 0.0f;
                    _storedMemTime = now;
                    _storedMem = gcMem;
                    _memFrames = 0;
                }
                else
                {
                    // Stopwatch ticks divided by Frequency gives seconds.
                    float seconds = ( now - _storedMemTime ) / (float) System.Diagnostics.Stopwatch.Frequency;
                    if ( seconds >= UpdateInterval )
                    {
                        // Growth in MB per frame times 1024 gives KB per frame: 2 MB over 100
                        // frames is 0.02 MB, which gives 20.48 KB per frame. _memFrames is at
                        // least 1 here because it is incremented above.
                        _memLeakage = ( ( gcMem - _storedMem ) / _memFrames ) * 1024.0f;
                        _storedMemTime = now;
                        _storedMem = gcMem;
                        _memFrames = 0;
                    }
                }

                _prevMem = gcMem;

                if ( output )
                {
                    // Total allocated memory from the profiler is shown in parentheses next to the
                    // managed heap figure.
                    float usedBytesSize = Profiler.GetTotalAllocatedMemoryLong() / ( 1024.0f * 1024.0f );
                    string realUsedBytesSizeString = usedBytesSize.ToString( StringFormatF2 );
                    HeapResult = StringUsedMemorySize + gcMem.ToString( StringFormatF2 ) + "(" + realUsedBytesSizeString + ")" + StringMb + "\n";
                    HeapResult = HeapResult + "Leak:" + _memLeakage.ToString( StringFormatF1 ) + "/" + StringKbframe;
                    string bundles = "Bundle: " + AsyncMgr.Instance.BundleToLoadCount + "\n";
                    HeapLabel.text = bundles + HeapResult;
                }
            }
            else
            {
                HeapLabel.text = string.Empty;
            }

            if (ShowPing
                && output)
            {
                // Without a registered getter the ping label is cleared instead of showing a stale
                // value.
                if (_getPing != null)
                {
                    TimeSpan ping = _getPing();
                    PingResult = StringPing + ping.TotalMilliseconds.ToString(StringFormatF0) +
                                 " ms";
                }
                else
                    PingResult = string.Empty;
                PingLabel.text = PingResult;
            }
        }

        public static void SetPingGetter(PingGetter pingGetter)
        {
            _getPing = pingGetter;
        }
        protected void Start()
        {
            long now = System.Diagnostics.Stopwatch.GetTimestamp();
            // Baseline is the Mono used size in MB, so the first leak figure measures growth from
            // startup.
            _minGcMemShown = Profiler.GetMonoUsedSizeLong() / ( 1024.0f * 1024.0f );
            _maxGcMem = 0.0f;
            _storedMem = _minGcMemShown;
            _storedMemTime = now;
            _memLeakage = 0.0f;
            _memFrames = 0;

            if ( ShowResolution )
            {
                ScreenResult = Screen.width + StringX + Screen.height + "/Dpi: " + (int) (Screen.dpi);
                ScreenLabel.text = ScreenResult;
            }

            if ( ShowVersion )
            {
                // Fixed version string, then two parameter timestamps, the map settings id and the
                // user id in brackets.
                VersionResult = StringVersion + "\n/" +
                                SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.Timestamp + "/" +
                                SA.Shared.Client.ClientGameParams.Instance.Timestamp + "/" +
                                SA.Shared.Logic.Modules.World.MapLogic.Map.Settings.Id + "\n" + "Id:" + "["+GameClient.Instance.User.Id + "]";
                VersionLabel.text = VersionResult;
            }
        }
    }

    public class DebugStandaloneWidgetParams : StandaloneWidgetParams
    {
        /// <summary>
        /// Defaults to false, so params built without an argument hide the heap section.
        /// </summary>
        public bool ShowHeap { get; private set; }

        public DebugStandaloneWidgetParams(bool showHeap = false) : base(true)
        {
            ShowHeap = showHeap;
        }
    }
}
