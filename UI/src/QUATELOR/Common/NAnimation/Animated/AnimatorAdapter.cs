using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
    /// <summary>
    /// Plays states and sets parameters on the Animator of its object (or of its children); calls are ignored while
    /// there is no animator or the object is inactive.
    /// </summary>
    public class AnimatorAdapter : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        private Animator Animator => _animator != null ? _animator : (_animator = GetComponentInChildren<Animator>(true));

        public void Play(string stateName)
        {
            if (Animator != null && Animator.isActiveAndEnabled)
            {
                Animator.Play(stateName);
            }
        }

        public void SetBool(string parameterName, bool value)
        {
            if (Animator != null && Animator.isActiveAndEnabled)
            {
                Animator.SetBool(parameterName, value);
            }
        }

        public void SetTrigger(string parameterName)
        {
            if (Animator != null && Animator.isActiveAndEnabled)
            {
                Animator.SetTrigger(parameterName);
            }
        }
    }
}
