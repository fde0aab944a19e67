/*
 * Turns a highlight animation and its particle system on and off together and records the result
 * in _isActive. OnDisable turns both off. OnEnable forces everything off first and then turns them
 * back on only if the widget was marked active. Because OnDisable clears _isActive, the restore
 * happens only when Activate was called while the object was inactive.
 */
using QUATELOR.Common.NAnimation;
using UnityEngine;

namespace UI.NStandalones
{
    public class AnimatorControllerCorpButtonHighlight : MonoBehaviour
    {
        [SerializeField] HighlightAnimation _highlightAnimation;
        [SerializeField] ParticleSystem _particleSystem;


        bool _isActive;


        /// <summary>
        /// ContextMenu lets Activate and Deactivate be triggered from the Inspector.
        /// </summary>
        [ContextMenu("Activate")]
        public void Activate()
        {
            _highlightAnimation.Activate();
            // Passing true also plays, and later stops, every child particle system.
            _particleSystem.Play(true);

            _isActive = true;
        }

        [ContextMenu("Deactivate")]
        public void Deactivate()
        {
            _highlightAnimation.Deactivate();
            _particleSystem.Stop(true);

            _isActive = false;
        }

        void OnEnable()
        {
            // The flag is captured first because Deactivate clears it.
            var prevState = _isActive;

            Deactivate();
            if (prevState)
            {
                Activate();
            }
        }

        void OnDisable()
        {
            Deactivate();
        }
    }
}
