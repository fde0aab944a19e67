/*
 * Drives a number shown in a UILabel, or the fill of a UIProgressBar, from one value to another
 * with a DOTween sequence, and keeps the last shown value so the next call can continue from it.
 * The double and long overloads keep separate state (From/To/Current and FromL/ToL/CurrentL). Each
 * Animate kills any running sequence before starting a new one, while Set jumps straight to a
 * value. A from of -1 means "continue from the current value"; any other from redraws at that
 * value first. Static helpers supply format handlers for the labels.
 */
using System;
using System.Globalization;
using DG.Tweening;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;

namespace QUATELOR.Widgets
{
    public class NAnimatedData
    {
        private const Ease _defaultEasing = Ease.OutQuad;

        public double From = double.MinValue;
        public double To = double.MinValue;
        public double Current = int.MinValue;

        public long FromL = long.MinValue;
        public long ToL = long.MinValue;
        public long CurrentL = int.MinValue;

        /// <summary>
        /// Tween duration for the label overloads; the progress bar overload takes its own time
        /// argument.
        /// </summary>
        public float AnimationTime = 0.25f;

        public Sequence AnimationSequence;
        public Ease Easing = _defaultEasing;

        /// <summary>
        /// A label change no larger than this is written at once; at the default 0, only an
        /// unchanged value qualifies.
        /// </summary>
        private int _instantChangeMinimumValue;

        public NAnimatedData()
        {
        }

        public void Setup(float time, Ease easing = _defaultEasing)
        {
            AnimationTime = time;
            Setup(easing);
        }

        public void Setup(Ease easing)
        {
            Easing = easing;
        }

        public void SetInstantChangeMinimum(int minimum)
        {
            _instantChangeMinimumValue = minimum;
        }

        /// <summary>
        /// Optionally redraws at from, then tweens Current to To over AnimationTime with Easing,
        /// writing every intermediate value through SetValue.
        /// </summary>
        public void Animate(UILabel label, double to, double from = -1, Func<double, string> formatHandler = null, string postfix = null, bool includePlus = false)
        {
            var needToForceUpdate = CacheValuesAndCheckIfNeedsSetup(to, from);

            if(needToForceUpdate)
            {
                SetValue(label, from, formatHandler, postfix, true);
            }
            
            KillAnimationSequence();

            // Example: minimum 5, Current 100, to 103. Since 3 ≤ 5, the label shows 103
            // immediately, and the tween that follows starts at 103 and changes nothing.
            if (_instantChangeMinimumValue >= Math.Abs(to - Current))
            {
                SetValue(label, to, formatHandler, postfix, false, includePlus);
            }

            AnimationSequence = DOTween.Sequence();
            AnimationSequence.Pause();
            AnimationSequence.Append(DOTween.To(() => Current, 
                                                        value =>
                                                        {
                                                            SetValue(label, value, formatHandler, postfix, false, includePlus);
                                                        },
                                                        To, AnimationTime).SetEase(Easing));
            AnimationSequence.Play();
        }

        /// <summary>
        /// Stops any running tween first so it cannot overwrite this value later; Current is
        /// updated inside SetValue, From is left as is.
        /// </summary>
        public void Set(UILabel label, double to, Func<double, string> formatHandler = null, string postfix = null)
        {
            To = to;

            KillAnimationSequence();

            SetValue(label, to, formatHandler, postfix);
        }

        /// <summary>
        /// Skips work when the value is unchanged unless forced, and writes label.text only when
        /// the formatted string differs. For example, 5 with includePlus and postfix "pts" gives
        /// "+5 pts"; values not above double.Epsilon, including zero and negatives, get no plus
        /// sign.
        /// </summary>
        private void SetValue(UILabel label, double value, Func<double, string> formatHandler, string postfix, bool force = false, bool includePlus = false)
        {
            if (Current == value && !force)
            {
                return;
            }

            Current = value;

            includePlus = includePlus && value > double.Epsilon;

            // Without a handler, the value is printed with the invariant culture, so the decimal
            // separator does not follow the device locale.
            var valueString = (includePlus ? "+" : string.Empty) + (formatHandler != null ? formatHandler(value) : value.ToString(CultureInfo.InvariantCulture));

            if (!string.IsNullOrEmpty(postfix))
            {
                valueString += " " + postfix;
            }

            if (label.text != valueString || force)
            {
                label.text = valueString;
            }
        }

        /// <summary>
        /// Same flow as the double overload but on FromL/ToL/CurrentL, so one overload does not see
        /// the value shown by the other.
        /// </summary>
        public void Animate(UILabel label, long to, long from = -1, Func<long, string> formatHandler = null, string postfix = null, bool includePlus = false)
        {
            var needToForceUpdate = CacheValuesAndCheckIfNeedsSetup(to, from);

            if(needToForceUpdate)
            {
                SetValue(label, from, formatHandler, postfix, true);
            }

            KillAnimationSequence();

            if (_instantChangeMinimumValue >= Math.Abs(to - CurrentL))
            {
                SetValue(label, to, formatHandler, postfix, false, includePlus);
            }

            AnimationSequence = DOTween.Sequence();
            AnimationSequence.Pause();
            AnimationSequence.Append(DOTween.To(() => CurrentL,
                                                        value => 
                                                        {
                                                            SetValue(label, value, formatHandler, postfix, false, includePlus);
                                                        }, 
                                                        ToL, AnimationTime).SetEase(Easing));
            AnimationSequence.Play();
        }

        public void Set(UILabel label, long to, Func<long, string> formatHandler = null, string postfix = null)
        {
            ToL = to;

            KillAnimationSequence();

            SetValue(label, to, formatHandler, postfix);
        }

        private void SetValue(UILabel label, long value, Func<long, string> formatHandler, string postfix, bool force = false, bool includePlus = false)
        {
            if (CurrentL == value && !force)
            {
                return;
            }

            CurrentL = value;

            includePlus = includePlus && value > 0;

            var valueString = (includePlus ? "+" : string.Empty) + (formatHandler != null ? formatHandler(value) : value.ToString(CultureInfo.InvariantCulture));

            if (!string.IsNullOrEmpty(postfix))
            {
                valueString += " " + postfix;
            }

            if (label.text != valueString || force)
            {
                label.text = valueString;
            }
        }

        public static string DivideWithCommas(long value) => UI.Helpers.CommonUIHelpers.DivideWithCommas(value);

        public static string ReductFormat(double value)
        {
            return UI.Helpers.CommonUIHelpers.ReductValue(value, false, NFormatHelperEnums.NumberShorting.Any);
        }

        /// <summary>
        /// Widens the long to double and reuses ReductFormat.
        /// </summary>
        public static string ReductFormatLong(long value)
        {
            return ReductFormat(value);
        }

        /// <summary>
        /// No culture is passed, so grouping and decimal marks follow the current culture. Exactly
        /// two decimals are shown; 1234.5 gives 1,234.50 under invariant-style formatting.
        /// </summary>
        public static string TwoPointValueFormat(double value)
        {
            return value.ToString("###,##0.00");
        }

        /// <summary>
        /// Casts to float before formatting, so large values lose precision.
        /// </summary>
        public static string TimeFormat(double value)
        {
            return TimeFormatHelper.ApplyFormatTime((float) value, NFormatHelperEnums.ValueFormatTime.Default);
        }

        public static string TimeFormatLong(long value)
        {
            return UI.Helpers.CommonUIHelpers.TimeToString(value, NFormatHelperEnums.ValueFormatTime.Default);
        }

        public static string TimeProcessFormatLong(long value)
        {
            return TimeFormatHelper.ApplyFormatTime(value, NFormatHelperEnums.ValueFormatTime.Process);
        }

        public static string DefaultFormat(long value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Clamps to [0, 1] first, so 1.4 becomes 1, then tweens over the time argument. It shares
        /// From/To/Current with the double label overload.
        /// </summary>
        public void Animate(UIProgressBar progressBar, double to, double from = -1, float time = 0.3f, Ease easing = Ease.InExpo)
        {
            if (to >= 1)
            {
                to = 1;
            }

            if (to <= 0)
            {
                to = 0;
            }

            var needToForceUpdate = CacheValuesAndCheckIfNeedsSetup(to, from);

            if(needToForceUpdate)
            {
                SetValue(progressBar, from, true);
            }

            KillAnimationSequence();

            AnimationSequence = DOTween.Sequence();
            AnimationSequence.Pause();
            AnimationSequence.Append(DOTween.To(() => Current,
                value => { SetValue(progressBar, value); }, To, time));
            AnimationSequence.Play();
        }

        /// <summary>
        /// Ignores targets within 0.001 of the last To, so repeating the same value does not stop a
        /// running tween or write the bar again.
        /// </summary>
        public void Set(UIProgressBar progressBar, double to)
        {
            if (Math.Abs(To - to) < 0.001f)
            {
                return;
            }

            To = to;
            KillAnimationSequence();

            SetValue(progressBar, to);
        }

        /// <summary>
        /// Current is updated every time, but the bar is written only when it differs by more than
        /// 0.001 or when forced.
        /// </summary>
        private void SetValue(UIProgressBar progressBar, double value, bool force = false)
        {
            Current = value;

            if (Math.Abs(progressBar.value - value) > 0.001f || force)
            {
                progressBar.value = (float)value;
            }
        }

        /// <summary>
        /// Nulling the reference lets later calls see that no sequence is running.
        /// </summary>
        private void KillAnimationSequence()
        {
            if (AnimationSequence == null)
            {
                return;
            }

            AnimationSequence.Kill();
            AnimationSequence = null;
        }

        /// <summary>
        /// Any from other than -1 sets both FromL and CurrentL to it and tells the caller to force
        /// a redraw; -1 keeps the current value as the start. Either way, to is stored as ToL.
        /// </summary>
        private bool CacheValuesAndCheckIfNeedsSetup(long to, long from = -1)
        {
            var needToForceUpdate = false;
            if (Math.Abs(from - -1) > 0)
            {
                FromL = CurrentL = from;
                needToForceUpdate = true;
            }
            else
            {
                FromL = CurrentL;
            }

            ToL = to;

            return needToForceUpdate;
        }

        private bool CacheValuesAndCheckIfNeedsSetup(double to, double from = -1)
        {
            var needToForceUpdate = false;
            // Uses a 0.001 tolerance, so a from such as -1.0005 also counts as "not given".
            if (!(Math.Abs(from - -1) < 0.001f))
            {
                From = Current = from;
                needToForceUpdate = true;
            }
            else
            {
                From = Current;
            }

            To = to;

            return needToForceUpdate;
        }
    }
}
