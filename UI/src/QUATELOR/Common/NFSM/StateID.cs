/*
 * Identifies finite-state-machine states; NullStateID, value 0, is the default.
 */
namespace QUATELOR.Common.NFSM
{
    public enum StateID
    {
        NullStateID = 0,
        Expanded,
        Rolled,
        Moving,
        Inactive,
        ExpandedWithTexture,
        ExpandedWithoutTexture,
        Collapsed
    }
}
