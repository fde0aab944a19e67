/*
 * The using inside the namespace makes Color resolve to UnityEngine.Color for the readable and
 * writable PreviousColor.
 */
namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    using UnityEngine;

    public interface ICorporationFlagSelectionRightPanel
    {
        Color PreviousColor { get; set; }
        }
}
