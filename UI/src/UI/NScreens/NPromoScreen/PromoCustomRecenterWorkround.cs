using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
    /// <summary>
    /// Puts the offers carousel back on its first offer: Reset centres the centring script on the first child at once.
    /// </summary>
    public class PromoCustomRecenterWorkround : MonoBehaviour
    {
        [SerializeField] private UICenterOnChild _centerOnChild;

        public void Reset()
        {
            var center = _centerOnChild != null ? _centerOnChild : GetComponent<UICenterOnChild>();
            if (center == null || center.transform.childCount == 0)
            {
                return;
            }

            center.CenterOn(center.transform.GetChild(0));
        }
    }
}
