/*
 * Maps a UISlider's 0 to 1 value onto integers between MinValue and MaxValue, rounded to a step
 * and, while LimitsActive, clamped to a narrower MinLimit to MaxLimit band, and reports changes
 * through events. UISlider change callbacks only compute a target and mark a drag. Update turns
 * that into at most one OnChange per frame, and after a drag ends it eases the slider toward the
 * target, firing OnRelease each frame until it arrives. Setters raise ForceUpdate so LateUpdate
 * redraws the slider once per frame. ConfigureSlider must be called first, since it fetches the
 * UISlider and subscribes.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace QUATELOR.Widgets.Sliders
{
    [RequireComponent(typeof(UISlider))]
    public class NSliderWrapper : MonoBehaviour
    {
        /// <summary>
        /// Occurs when slider value was changed wihin <see cref="MinLimit"/> and <see cref="MaxLimit"/> limits.
        /// </summary>
        public event Action<int> OnChange = (i) => { };
        
        /// <summary>
        /// Occurs when <see cref="UnlimitedValue"/> change. 
        /// </summary>
        public event Action<int> OnUnlimitedValueChange = (i) => { };
        
        public event Action<int> OnRelease = (i) => { };
        
        public event Action<bool> OnSliderPress = (b) => { };
        
        public event Action OnSliderDrag = () => { };
        
        /// <summary>
        /// MinValue to MaxValue is the full range mapped onto the slider track; the limits narrow
        /// the selectable part inside it.
        /// </summary>
        private int _minValue;

        private int _maxValue;

        /// <summary>
        /// Min value of current diapazon.
        /// </summary>
        private int _minLimit;

        /// <summary>
        /// Max value of current diapazon.
        /// </summary>
        private int _maxLimit;

        /// <summary>
        /// _currentValue is the snapped, clamped value last reported. _unlimitedValue is the last
        /// published unclamped value, compared with UnlimitedValue to decide whether to raise
        /// OnUnlimitedValueChange.
        /// </summary>
        private int _currentValue;

        private int _unlimitedValue;

        /// <summary>
        /// This is the step between selectable values; ConfigureSlider resets it to 1.
        /// </summary>
        private int _customStep;

        private UISlider _uiSlider;
        
        /// <summary>
        /// Float value that determines snap speed.
        /// </summary>
        private const float SnapToTargetSpeed = 2f;
        /// <summary>
        /// One delegate instance is kept so the same object can be found and removed from onChange.
        /// </summary>
        private EventDelegate _draggingEvent;
        private bool _firstTimeValueSetting = true;
        private bool _subscribed;

        /// <summary>
        /// Lower bound of the slider range.
        /// </summary>
        public int MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value) return;
                _minValue = value;
                // Recomputes the target from the slider's current position; the slider itself is
                // not moved.
                CalculateTargetClosetsPosition();
                ForceUpdate = true;
            }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value) return;
                
                _maxValue = value;
                CalculateTargetClosetsPosition();
                ForceUpdate = true;
            }
        }

        public int Lenght
        {
            get { return MaxValue - MinValue; }
        }

        public int MinLimit
        {
            // With limits inactive the getter returns the full-range bound, so the stored limits
            // stop clamping.
            get { return LimitsActive ? _minLimit : _minValue; }
            set
            {
                if (_minLimit == value) return;
                _minLimit = value;
                CalculateTargetClosetsPosition();
                ForceUpdate = true;
            }
        }

        public int MaxLimit
        {
            get { return LimitsActive ? _maxLimit : _maxValue; }
            set
            {
                if (_maxLimit == value) return;
                _maxLimit = value;
                CalculateTargetClosetsPosition();
                ForceUpdate = true;
            }
        }

        public int LimitLenght
        {
            get { return MaxLimit - MinLimit; }
        }

        public bool LimitsActive { get; set; }

        public int StepInPecents
        {
            get
            {
                // Gives the percent of the track per step, rounded up: 5 steps give 25 and 4 give
                // 34.
                double stepInPacents = Math.Ceiling(100f / (Convert.ToSingle(Steps) - 1));
                return (int) stepInPacents;
            }
        }

        /// <summary>
        /// Current slider value relative to <see cref="MinValue"/> and <see cref="MaxValue"/>.
        /// Can be rewrote using setter.
        /// </summary>
        public int CurrentValue
        {
            get { return _currentValue; }
            set
            {
                if (_currentValue == value) return;
                
                // The unsnapped input is compared first, then rounded down to a step and clamped
                // to the limits before being stored and pushed to the slider.
                _currentValue = CalculateTargetClosetsPositionForValue(value);
                RefreshSlider();
            }
        }

        public int CurrentSliderValue
        {
            get
            {
                // Rounds to the nearest step but clamps to the full range, not the limits.
                // Example: range 0 to 100, step 1 and slider 0.437 give 44.
                float plainSliderValue = MinValue + _uiSlider.value * Lenght;
                float steppedValue = plainSliderValue / CustomStep;
                int wantedPosition = (int) Math.Round(steppedValue) * CustomStep;
                wantedPosition = Mathf.Clamp(wantedPosition, MinValue, MaxValue);
                return wantedPosition;

            }
        }

        public int Steps
        {
            get { return _uiSlider.numberOfSteps; }
            set {  _uiSlider.numberOfSteps = value; }
        }

        private int CustomStep
        {
            get { return _customStep; }
            set
            {
                if (_customStep == value) return;
                _customStep = value;
                ForceUpdate = true;
            }
        }

        public bool DragFinished { get; private set; }

        /// <summary>
        /// <code> <para> true </para> </code> if slider is currently drgged.
        /// </summary>
        private bool Dragging { get; set; }

        /// <summary>
        /// This is the snapped, clamped value the slider is heading toward; UnlimitedValue holds
        /// the same value before clamping.
        /// </summary>
        private int TargetClosetsPosition { get; set; }

        public int UnlimitedValue { get; set; }

        /// <summary>
        /// Relative target value.
        /// </summary>
        private float TargetClosetsPositionForSlider
        {
            // Example: range 0 to 200 with a target of 150 gives 0.75.
            get { return (float) (TargetClosetsPosition - MinValue) / Lenght; }
        }
        
        /// <summary>
        /// Bool that determines does slider data must be updated/refreshed.
        /// </summary>
        private bool ForceUpdate { get; set; }

        private void Init()
        {
            // Runs once; later calls return because the slider is already cached.
            if (_uiSlider != null) return;
            _uiSlider = gameObject.GetComponent<UISlider>();
            Subscribe();
        }

        private void OnEnable()
        {
            // Before the first ConfigureSlider there is no slider to subscribe to, so Init makes
            // the first subscription.
            if (_uiSlider != null) Subscribe();
        }

        private void Subscribe()
        {
            // The flag stops a second enable or Init from adding the handlers twice.
            if (_subscribed) return;
            if (_draggingEvent == null) _draggingEvent = new EventDelegate(OnSliderDraging);

            if (!_uiSlider.onChange.Contains(_draggingEvent))
                _uiSlider.onChange.Add(_draggingEvent);

            _uiSlider.onDragFinished += OnSliderDragFinished;

            if (_uiSlider.thumb != null)
            {
                UIEventListener listener = UIEventListener.Get(_uiSlider.thumb.gameObject);
                listener.onPress += OnThumbPress;
                listener.onDrag += OnThumbDrag;
            }
            _subscribed = true;
        }

        private void OnDisable()
        {
            if (_uiSlider == null) return;
            
            _uiSlider.onDragFinished -= OnSliderDragFinished;

            if (_draggingEvent == null) _draggingEvent = new EventDelegate(OnSliderDraging);

            if (_uiSlider.onChange.Contains(_draggingEvent))
                _uiSlider.onChange.Remove(_draggingEvent);

            // The next Update then clears stale drag flags.
            _firstTimeValueSetting = true;
            
            if (_uiSlider.thumb != null)
            {
                var listener = UIEventListener.Get(_uiSlider.thumb.gameObject);
                if (listener != null)
                {
                    listener.onPress -= OnThumbPress;
                    listener.onDrag -= OnThumbDrag;
                }
            }
            _subscribed = false;
        }

        private void OnPress(bool pressed)
        {
            OnSliderPress(pressed);
        }

        public void ConfigureSlider(int minValue, int maxValue)
        {
            // The limits equal the range, and the value starts at minValue.
            ConfigureSlider(minValue, maxValue, minValue, maxValue);
        }

        public void ConfigureSlider(int minValue, int maxValue, int currentValue)
        {
            ConfigureSlider(minValue, maxValue, minValue, maxValue, currentValue);
        }

        public void ConfigureSlider(int minValue, int maxValue, int minLimit, int maxLimit, int? currentValue = null, bool? limitsActive = null)
        {
            Init();

            // Fields are written directly, skipping the setters' recalculation from the slider's
            // old position. The later clamp uses MinLimit and MaxLimit, which follow LimitsActive
            // as it stands after the optional change.
            _minValue = minValue;
            _maxValue = maxValue;
            _minLimit = minLimit;
            _maxLimit = maxLimit;
            _customStep = 1;
            
            if (limitsActive != null)
            {
                LimitsActive = limitsActive.Value;
            }
            
            _currentValue = (currentValue == null) ? minLimit : currentValue.Value;
            // Example: range 0 to 200, active limits 50 to 150 and current 173 give 150 and a
            // slider value of 0.75.
            _currentValue = CalculateTargetClosetsPositionForValue(_currentValue);
            _unlimitedValue = _currentValue;
            // Divides by Lenght after subtracting MinValue, like
            // TargetClosetsPositionForSlider.
            _uiSlider.value = (float) (_currentValue - MinValue) / Lenght;
            ForceUpdate = true;
        }

        [UsedImplicitly]
        public void SetUnlimited(int value)
        {
            // Unlike CurrentValue, the value is stored without snapping or clamping.
            if(_currentValue == value) return;
            _currentValue = value;
            RefreshSlider();
        }

        private void RefreshSlider()
        {
            _uiSlider.value = (float) (_currentValue - MinValue) / Lenght;
            OnChange(_currentValue);
            _unlimitedValue = _currentValue;
            UnlimitedValue = _currentValue;
            OnUnlimitedValueChange(UnlimitedValue);
            // OnRelease also fires here unless a drag is being processed.
            if (!Dragging && OnRelease != null) OnRelease(_currentValue);
            ForceUpdate = true;
        }

        private void Update()
        {
            if (_firstTimeValueSetting)
            {
                Dragging = false;
                DragFinished = false;
                _firstTimeValueSetting = false;
            }
            
            // Dragging is set by the UISlider change callback. However many callbacks arrive, the
            // change is published once here and the flag is cleared.
            if (Dragging)
            {
                if (_currentValue != TargetClosetsPosition)
                {
                    OnChange(TargetClosetsPosition);
                }

                if (_unlimitedValue != UnlimitedValue)
                {
                    OnUnlimitedValueChange(UnlimitedValue);
                }

                _currentValue = TargetClosetsPosition;
                _unlimitedValue = UnlimitedValue;
                Dragging = false;
            }

            // After a drag ends, the slider moves 2 units per second toward the target, a full
            // track in half a second. OnRelease, OnChange and OnUnlimitedValueChange fire every
            // frame until it arrives.
            if (!DragFinished) return;
            
            OnRelease(_currentValue);
            
            _uiSlider.value = Mathf.MoveTowards(_uiSlider.value, TargetClosetsPositionForSlider,
                SnapToTargetSpeed * Time.deltaTime);
            _currentValue = TargetClosetsPosition;
            OnChange(_currentValue);
            _unlimitedValue = CurrentValue;
            UnlimitedValue = CurrentValue;
            OnUnlimitedValueChange(UnlimitedValue);

            // MoveTowards never overshoots, so the value reaches the target exactly and this
            // equality ends snapping.
            if (_uiSlider.value == TargetClosetsPositionForSlider)
                DragFinished = false;
        }

        private void LateUpdate()
        {
            // Every ForceUpdate raised during the frame results in a single UISlider redraw here.
            if (!ForceUpdate) return;
            
            _uiSlider.ForceUpdate();
            ForceUpdate = false;
        }

        private void OnSliderDragFinished()
        {
            // Dragging is cleared so the next Update skips the per-drag publish and goes straight
            // to snapping.
            Dragging = false;
            CalculateTargetClosetsPosition();
            DragFinished = true;
        }

        private void OnSliderDraging()
        {
            CalculateTargetClosetsPosition();
            Dragging = true;
        }

        /// <inheritdoc cref="CalculateTargetClosetsPositionForValue"/>
        private void CalculateTargetClosetsPosition()
        {
            // Rounds to the nearest step, and Math.Round sends halves to the even neighbor.
            // Example: range 0 to 100, limits 20 to 80, step 5 and slider 0.87 give 87, then 17.4,
            // then 17, then 85, so the target is 80 and UnlimitedValue is 85.
            float plainSliderValue = MinValue + _uiSlider.value * Lenght;
            float steppedValue = plainSliderValue / CustomStep;
            int wantedPosition = (int) Math.Round(steppedValue) * CustomStep;
            TargetClosetsPosition = Mathf.Clamp(wantedPosition, MinLimit, MaxLimit);
            UnlimitedValue = wantedPosition;
        }

        /// <summary>
        /// <code>
        /// <para> Calculate value that represents the nearest position on the drawn slider.</para>
        /// <para> Does this based on <see cref="CustomStep"/>. </para>
        /// <para> Result is clamped to <see cref="MinLimit"/> and <see cref="MaxLimit"/>. </para>
        /// </code>
        /// </summary>
        private int CalculateTargetClosetsPositionForValue(int wantedValue)
        {
            // Truncates toward zero rather than rounding: with step 5, 87 gives 85 and -7 gives
            // -5. It also sets TargetClosetsPosition and UnlimitedValue as a side effect.
            var plainSliderValue = (float) wantedValue / CustomStep;
            var steppedValue = (int) (plainSliderValue) * CustomStep;

            TargetClosetsPosition = Mathf.Clamp(steppedValue, MinLimit, MaxLimit);
            
            UnlimitedValue = steppedValue;
            return TargetClosetsPosition;
        }

        private void ToMax()
        {
            CurrentValue = _maxValue;
        }

        private void ToMin()
        {
            CurrentValue = _minValue;
        }

        private void OnThumbPress(GameObject go, bool pressed)
        {
            OnSliderPress(pressed);
        }
        
        private void OnThumbDrag(GameObject go, Vector2 delta)
        {
            OnSliderDrag();
        }
    }
}
