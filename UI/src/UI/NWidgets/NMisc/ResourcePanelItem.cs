using SA.ExtensionMethods;
using UI.Helpers;
using UI.NScreens.NShopScreen;
using UnityEngine;


namespace UI.NWidgets.NMisc
{
    /// <summary>
    /// Reresources panel item
    /// </summary>
    public class ResourcePanelItem : MonoBehaviour
    {
        public Transform IconPivot;
        
        [SerializeField] private UILabel _resourceAmountLabel;
        
        [SerializeField] private Color _normalTextColor;
        [SerializeField] private Color _overstockTextColor;

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <returns>The label.</returns>
        public UILabel GetLabel()
        {
            return _resourceAmountLabel;
        }

        /// <summary>
        /// Sets the resource amount.
        /// </summary>
        /// <param name="amount">Amount.</param>
        /// <param name="capacity">Capacity.</param>
        /// <param name="animate">Use animation.</param>
        public void SetResourceAmount(double amount, double capacity, bool animate)
        {
            // Overstock starts when the amount reaches capacity, not only when it exceeds it, so a
            // full store already shows the overstock colour.
            bool isOverstocked = amount >= capacity;

            _resourceAmountLabel.color = isOverstocked ? _overstockTextColor : _normalTextColor;
            // The outline effect is reset to None when not overstocked so a reused label does not
            // keep the overstock look.
            _resourceAmountLabel.effectStyle = isOverstocked ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            if (animate)
            {
                _resourceAmountLabel.AnimateValue(amount, CommonUIHelpers.FormatResourceHandler);
            }
            else
            {
                _resourceAmountLabel.SetValue(amount, CommonUIHelpers.FormatResourceHandler);
            }
        }

        /// <summary>
        /// Setups the animation time.
        /// </summary>
        /// <param name="animationTime">Animation time.</param>
        public void SetupAnimationTime(float animationTime)
        {
            // Only affects later AnimateValue calls; SetResourceAmount with animate false ignores
            // this time.
            _resourceAmountLabel.AnimatedData.Setup(animationTime);
        }

        /// <summary>
        /// Shows the resource shop.
        /// </summary>
        public void ShowResourceShop()
        {
            ShowUIScreen.ShowShopScreen(ShopScreenViewParams.HeaderTab.Shop, ShopScreenViewParams.CategoryTab.Resources);
        }
    }
}
