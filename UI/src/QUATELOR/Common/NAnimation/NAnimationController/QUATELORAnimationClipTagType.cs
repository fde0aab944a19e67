/*
 * Names tags for animation clips, grouped by blank lines into show/hide, selection and activation
 * sets.
 */
namespace QUATELOR.Common.NAnimation.NAnimationController
{
    public enum QUATELORAnimationClipTagType
    {
        Hidden,
        Hide,
        Show,
        Shown,
        
        Down,
        Select,
        Selected,
        Deselect,
        Deselected,
        Up,
        /// <summary>
        /// None has the value 10, not 0, so an unset field of this type reads as Hidden.
        /// </summary>
        None,

        Update,
        Idle,
        Active,
        Inactive,
        Activate,
        Deactivate
    }
}
