/*
 * Slides a background camera sideways in proportion to a scroll value and redraws its render
 * texture.
 */
using UnityEngine;

namespace UI.NScreens.LeagueSystemScreen
{
    public class LeagueSystemBackgroundRenderObject : BaseRenderObject
    {
        [SerializeField]
        private Transform _camera = null;

        [SerializeField]
        private Vector2 _offsetRange;

        private Vector3 _cameraStartPosition;

        private void Awake()
        {
            // Stores the starting position so every scroll offset is applied from the same point.
            _cameraStartPosition = _camera.localPosition;
        }

        public void SetScrollValue(float value)
        {
            // With _offsetRange (0, 10), a value of 0.3 puts the camera 3 units right of its
            // start. Values outside 0..1 extrapolate.
            var offset = Mathf.LerpUnclamped(_offsetRange.x, _offsetRange.y, value);
            var nextCamPosition = _cameraStartPosition + Vector3.right * offset;
            _camera.localPosition = nextCamPosition;
            RenderTexture.UpdateRenderTexture();
        }
    }
}
