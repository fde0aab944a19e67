/*
 * Moves a camera around a 3D chest, plays or freezes the chest's Open animation, and redraws the
 * render texture that shows the scene. SetHorizontalOffset swings the camera container around the
 * chest and aims the camera at the pivot. OpenChest and CloseChest control one animator state. The
 * animator listener's ChestOpened signal, hooked in Start, is passed on through this object's
 * ChestOpened event at most once.
 */
using UnityEngine;

namespace UI.NScreens
{
    [ExecuteInEditMode]
    public class LeagueChestRenderObject : BaseRenderObject
    {
        [SerializeField]
        private Transform _chestPivot = null;

        [SerializeField]
        private Transform _camera = null;

        [SerializeField]
        private Transform _cameraContainer = null;

        [SerializeField]
        private Animator _chestAnimator = null;

        [SerializeField]
        private LeagueChestAnimatorListener _animatorListener = null;

        [SerializeField, Range(0f, 1f)]
        private float _normalizedOffset = 0.5f;

        [SerializeField]
        private Vector2 _offsetRange;

        private const string OpenStateName = "Open";

        private bool _isChestOpened;

        public event System.Action ChestOpened = () => { };

        public void SetHorizontalOffset(float normalizedOffset)
        {
            _normalizedOffset = normalizedOffset;
            // LerpUnclamped lets values outside 0..1 extrapolate. With _offsetRange (-30, 30), an
            // offset of 0.25 gives -15 degrees of yaw and 1.5 gives 60.
            var y = Mathf.LerpUnclamped(_offsetRange.x, _offsetRange.y, _normalizedOffset);
            _cameraContainer.localRotation = Quaternion.Euler(0f, y, 0f);
            // The container rotation moves the camera, so it must face the pivot again before the
            // texture is redrawn.
            _camera.LookAt(_chestPivot.position);
            RenderTexture.UpdateRenderTexture();
        }
        
        [ContextMenu("Open Chest")]
        public void OpenChest(bool instant = false)
        {
            // Normalized time 1 starts the Open state at its end, so an instant open skips the
            // animation; 0 plays it from the start.
            int normalizedTime = instant ? 1 : 0;
            // CloseChest leaves speed at 0, so it has to be restored here or the animation would
            // stay frozen.
            _chestAnimator.speed = 1;
            _chestAnimator.Play(OpenStateName, 0, normalizedTime);
        }
        
        [ContextMenu("Close Chest")]
        public void CloseChest()
        {
            _chestAnimator.Play(OpenStateName, 0, 0);
            // Playing the state at time 0 and then stopping the animator holds the chest on the
            // first frame of Open, which shows it closed.
            _chestAnimator.speed = 0f;
        }

        public override void ClearEvents()
        {
            // Resetting to an empty delegate instead of null keeps ChestOpened.Invoke from failing
            // when nobody is subscribed.
            ChestOpened = () => { };
        }

        private void OnChestOpened()
        {
            // Once the flag is set, later signals from the listener are ignored, so subscribers
            // get at most one notification from this instance.
            if (_isChestOpened)
            {
                return;
            }

            _isChestOpened = true;
            ChestOpened.Invoke();
        }

        private void Start()
        {
            _animatorListener.ChestOpened += OnChestOpened;
        }
    }
}
