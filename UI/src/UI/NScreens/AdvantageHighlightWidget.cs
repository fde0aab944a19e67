using QUATELOR.Common.Helpers.NConstants;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The glow around a unit that has an edge (bonus, green) or a weakness (vulnerability, red) against the enemy. It
    /// fades in over the fade time unless shown instantly.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public class AdvantageHighlightWidget : MonoBehaviour
    {
        [SerializeField] private float _fadeTime = 0.25f;

        private UIWidget _widget;
        private float _targetAlpha;

        public UIWidget Widget => _widget != null ? _widget : (_widget = GetComponent<UIWidget>());

        public void Show(bool isAdvantage, bool instant)
        {
            gameObject.SetActive(true);
            Widget.color = NColoursHelper.Colour(isAdvantage ? ColourCode.HighlightGreen : ColourCode.HighlightRed);
            _targetAlpha = 1f;
            if (instant || _fadeTime <= 0f)
            {
                Widget.alpha = 1f;
            }
        }

        public void Hide()
        {
            _targetAlpha = 0f;
            Widget.alpha = 0f;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (Mathf.Approximately(Widget.alpha, _targetAlpha))
            {
                return;
            }

            Widget.alpha = Mathf.MoveTowards(Widget.alpha, _targetAlpha, Time.deltaTime / _fadeTime);
        }
    }
}
