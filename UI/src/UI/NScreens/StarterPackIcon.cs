/*
 * Replays a "Show" animation on a promo icon. It plays once on Start; then each frame the
 * animator's layer-0 state is compared with the previous frame's. When Show has just given way to
 * Idle, the next replay is scheduled _idleTimeout seconds later. If that time passes while the
 * state is still Idle, Show restarts from its first frame.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class StarterPackIcon : PromoPackIcon
    {
        private const string ShowStateName = "Show";

        private readonly int _showStateHash = Animator.StringToHash(ShowStateName);

        private const string IdleStateName = "Idle";

        private readonly int _idleStateHash = Animator.StringToHash(IdleStateName);

        [SerializeField]
        private float _idleTimeout;
        
        private float _nextActiveTime;

        private int _prevStateHash;

        protected override void Start()
        {
            base.Start();
            _animator.Play(ShowStateName, 0, 0f);
        }

        private void Update()
        {
            var currentStateHash = _animator.GetCurrentAnimatorStateInfo(0).shortNameHash;

            if (currentStateHash == _idleStateHash && _prevStateHash == _showStateHash)
            {
                _nextActiveTime = Time.time + _idleTimeout;
            }

            _prevStateHash = currentStateHash;

            // _nextActiveTime starts at 0, so Idle reached without passing through Show first
            // triggers Show on the next frame.
            if (Time.time > _nextActiveTime && currentStateHash == _idleStateHash)
            {
                _animator.Play(ShowStateName, 0, 0f);
            }
        }
    }
}
