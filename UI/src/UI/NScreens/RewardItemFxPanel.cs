/*
 * Holds the transforms that reward item effects fly towards, and lazily caches the UIPanel found
 * on Panel.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class RewardItemFxPanel : MonoBehaviour
    {
        public Transform Panel;
        public Transform AvatarTarget;
        public Transform RealCurrencyTarget;
        public Transform InventoryTarget;

        private UIPanel _panel;

        public UIPanel UIPanel
        {
            // The panel lookup runs on first access; later reads return the cached component.
            get { return _panel ?? (_panel = Panel.GetComponent<UIPanel>()); }
        }
    }
}
