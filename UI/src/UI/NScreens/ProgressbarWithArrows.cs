using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// A progress bar whose arrows point the way it fills: the bar's fill direction is set, and the arrows are
    /// mirrored for right-to-left (and top-to-bottom) filling.
    /// </summary>
    public class ProgressbarWithArrows : MonoBehaviour
    {
        [SerializeField] private UIProgressBar _progressBar;
        [SerializeField] private Transform _arrows;

        public void SetDirection(UIProgressBar.FillDirection direction)
        {
            if (_progressBar != null)
            {
                _progressBar.fillDirection = direction;
            }

            if (_arrows == null)
            {
                return;
            }

            var reversed = direction == UIProgressBar.FillDirection.RightToLeft || direction == UIProgressBar.FillDirection.TopToBottom;
            var scale = _arrows.localScale;
            scale.x = Mathf.Abs(scale.x) * (reversed ? -1f : 1f);
            _arrows.localScale = scale;
        }
    }
}
