/*
 * Shows exactly one of two content objects, depending on the debris flag passed to Setup.
 */
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;


namespace UI.NScreens
{
    public class TooltipReportResources : MonoBehaviour
    {
        [SerializeField] private GameObject _hasDebrisContent;
        [SerializeField] private GameObject _noDebrisContent;

        public void Setup(bool hasDebris)
        {
            _hasDebrisContent.gameObject.SetActive(hasDebris);
            _noDebrisContent.gameObject.SetActive(!hasDebris);
        }
    }
}
