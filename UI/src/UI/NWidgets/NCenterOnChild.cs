using UnityEngine;

namespace UI.NWidgets
{
    /// <summary>
    /// UICenterOnChild that centres children at an offset from the panel's centre instead of at the centre itself.
    /// </summary>
    public class NCenterOnChild : UICenterOnChild
    {
        public Vector3 CenterOffset { get; private set; }

        public void SetCenterOffset(Vector3 offset)
        {
            CenterOffset = offset;
            if (isActiveAndEnabled)
            {
                Recenter(true);
            }
        }
    }
}
