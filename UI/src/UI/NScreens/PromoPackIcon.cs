using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The animated icon of a promo pack; subclasses drive its animator.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class PromoPackIcon : MonoBehaviour
    {
        protected Animator _animator;

        protected virtual void Start()
        {
            _animator = GetComponent<Animator>();
        }
    }
}
