/*
 * Walks the player through a series of question widgets, each rated 1 to 5 with a slider. Each
 * Submit adds the current rating to a running total. It raises SubmitRating for each question
 * except the last, and after the last it raises SubmitAllRatings with the total. After that, later
 * clicks do nothing. Start resets the slider before subscribing to its changes, and ResetSlider
 * runs again after each question.
 */
using System;
using Core.Utilities.Extensions;
using UnityEngine;

namespace UI.NScreens
{
	public class RateUsSubScreenQuestionState : MonoBehaviour
    {
        [SerializeField] private RateUsSubScreenQuestionWidget[] _questionWidgets;
        [SerializeField] private UIButton _submitButton;
        [SerializeField] private UIWidget _submitButtonWidget;
        [SerializeField] private GameObject _submitDisabledButton;
        [SerializeField] private UISlider _ratingSlider;
        [SerializeField] private TweenColor[] _lightSprites;
        [SerializeField] private GameObject[] _stars;
        [SerializeField] private AnimationCurve _defaultLightCurve;
        [SerializeField] private AnimationCurve _lastLightCurve;
        [SerializeField] private SliderSteps _sliderSteps;

        private int _currentRating;
        private int _currentSingleRating;
        private int _currentWidgetIndex;
        private bool _allRatingsSubmitted;

        public event Action<int> SubmitRating = rating => { };
        public event Action<int> SubmitAllRatings = rating => { };

        private void Start()
        {
            _submitButton.onClick.AddIfNotPresent(OnSubmitResult);

            ResetSlider();

            _ratingSlider.onChange.AddIfNotPresent(OnRatingValueChanged);
        }

        /// <summary>
        /// Hides the current widget and shows the one at index. The index must be valid for
        /// _questionWidgets.
        /// </summary>
        public void SetQuestionIndex(int index)
        {
            _questionWidgets[_currentWidgetIndex].gameObject.SetActive(false);
            _currentWidgetIndex = index;
            _questionWidgets[_currentWidgetIndex].gameObject.SetActive(true);
        }

        /// <summary>
        /// Cleared by each reset. The first slider change after a reset only sets it again, so no
        /// rating is taken, no lights change and Submit stays hidden.
        /// </summary>
        private bool startTrigger;

        private void ResetSlider()
        {
            startTrigger = false;

            _submitButton.gameObject.SetActive(false);

            _sliderSteps.SetStartFromZero(true);

            // Zero steps leaves the slider continuous until the first counted change switches it
            // to five steps.
            _ratingSlider.numberOfSteps = 0;

            for (int i = 0; i < _lightSprites.Length; i++)
            {
                _lightSprites[i].animationCurve = _defaultLightCurve;
                if (!_lightSprites[i].enabled)
                    _lightSprites[i].ResetToBeginning();
            }

            _ratingSlider.value = 0;
        }

        public void OnRatingValueChanged()
        {
            if (!startTrigger)
            {
                startTrigger = true;
                return;
            }

            _ratingSlider.numberOfSteps = 5;

            _submitButton.gameObject.SetActive(true);

            _sliderSteps.SetStartFromZero(false);

            // Maps the slider value to 1 to 5: 0 gives 1, 0.25 gives 2, 0.6 gives (int)2.4 + 1 =
            // 3, and 1.0 gives 5. _lightSprites therefore needs at least five entries.
            _currentSingleRating = (int)(_ratingSlider.value / 0.25f) + 1;

            // Every light goes back to the default curve first, so only the light for the current
            // rating plays the last curve.
            for (int i = 0; i < _lightSprites.Length; i++)
            {
                _lightSprites[i].animationCurve = _defaultLightCurve;
                if (!_lightSprites[i].enabled)
                    _lightSprites[i].ResetToBeginning();
            }

            _lightSprites[_currentSingleRating - 1].animationCurve = _lastLightCurve;
            _lightSprites[_currentSingleRating - 1].PlayForward();
        }

        private void OnSubmitResult()
        {
            if (_allRatingsSubmitted)
                return;

            // Example with two questions: rating 4 then 5 sends SubmitRating(4), and the final
            // click sends SubmitAllRatings(9).
            _currentRating += _currentSingleRating;

            if (_currentWidgetIndex == _questionWidgets.Length - 1)
            {
                _allRatingsSubmitted = true;
                SubmitAllRatings(_currentRating);
            }
            else
            {
                SubmitRating(_currentSingleRating);

                _questionWidgets[_currentWidgetIndex].gameObject.SetActive(false);
                _currentWidgetIndex++;
                _questionWidgets[_currentWidgetIndex].gameObject.SetActive(true);

                ResetSlider();
			}
        }
    }
}
