/*
 * Identifies state machine transitions. NullTransition is 0, so an unset value reads as no
 * transition.
 */
namespace QUATELOR.Common.NFSM
{
    public enum Transition
    {
        NullTransition = 0,
        ButtonPressed,
        ExpandTargetReached,
        RollTargetReached,
        Activated,
        Deactivated,
        ZInHiddenTextureRange,
        ZInShownTextureRange,
        ZInCollapseRange,
    }
}
