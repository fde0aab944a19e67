/*
 * Holds the OK button and description label that SoftTutorialPanelWidget fetches with
 * GetComponent.
 */
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
    public class SoftTutorialPanelWidgetContext : MonoBehaviour
    {
        public UIButton ButtonOk;
        public UILabel LabelDescription;
    }
}
