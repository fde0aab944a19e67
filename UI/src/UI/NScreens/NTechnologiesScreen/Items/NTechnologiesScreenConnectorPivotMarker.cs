/*
 * Marks an object with a Connector value from the technology wrap cell item; it holds no logic.
 */
using UnityEngine;
using static UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenWrapCellItem;

namespace UI.NScreens.NTechnologiesScreen.Items
{
    public class NTechnologiesScreenConnectorPivotMarker : MonoBehaviour
    {
        public Connector ConnectorType;
    }
}
