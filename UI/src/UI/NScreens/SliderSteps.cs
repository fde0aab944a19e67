/*
 * Places step marks evenly along a slider widget from an editor context menu. Each frame, it
 * colors every mark active or inactive by comparing the slider value with that mark's fraction of
 * the track. With _startFromZero set, the first mark lights only when the value is strictly above
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens
{
    public class SliderSteps : MonoBehaviour
    {
        [SerializeField]
        private GameObject _stepMarkPrototype;
        [SerializeField]
        private UISlider _slider;
        [SerializeField]
        private UIWidget _sliderWidget;
        [SerializeField]
        private Color _activeColor;
        [SerializeField]
        private Color _inactiveColor;
        [SerializeField]
        private int _steps;
        [SerializeField]
        private List<UISprite> _stepMarks;
        [SerializeField]
        private bool _startFromZero;

        [ContextMenu("Create Steps")]
        private void CreateSteps()
        {
            _stepMarks.Clear();
            // The prototype itself serves as the first mark and is placed at index 0 instead of
            // being cloned.
            _stepMarks.Add(_stepMarkPrototype.GetComponent<UISprite>());
            for (var i = 0; i < _steps; i++)
            {
                GameObject markObject = _stepMarkPrototype;
                if (i > 0)
                {
                    markObject = Instantiate(_stepMarkPrototype, _stepMarkPrototype.transform.parent);
                    _stepMarks.Add(markObject.GetComponent<UISprite>());
                }
                
                // Spaces marks from 0 to the full width. For a width of 300 and 4 steps, x is 0,
                // 100, 200 and 300.
                float x = (float) _sliderWidget.width * i / (_steps - 1);
                // Each offset is applied to the slider widget's local position.
                Vector3 pos = _sliderWidget.transform.localPosition + Vector3.right * x;
                markObject.transform.localPosition = pos;
            }
        }

        public bool GetStartFromZero()
        {
            return _startFromZero;
        }

        public void SetStartFromZero(bool value)
        {
            _startFromZero = value;
        }

        public void SetEmpty()
        {
            for (var i = 0; i < _steps; i++)
            {
                // Assumes the list holds at least _steps marks; there is no count check here.
                _stepMarks[i].color = _inactiveColor;
            }
        }

        private void Update()
        {
            for (var i = 0; i < _steps; i++)
            {
                float currentStep = ((float) i / (_steps - 1));
                // For 5 steps the fractions are 0, 0.25, 0.5, 0.75 and 1, so a value of 0.5 lights
                // marks 0 to 2. With _startFromZero, a value of 0 leaves mark 0 unlit.
                bool active = _startFromZero && i == 0 ? _slider.value > currentStep : _slider.value >= currentStep;
                // Skips indices beyond the marks that exist, so a short list does not throw here.
                if (_stepMarks.Count > i)
                {
                    _stepMarks[i].color = active ? _activeColor : _inactiveColor;
                }
            }
        }
    }
}
