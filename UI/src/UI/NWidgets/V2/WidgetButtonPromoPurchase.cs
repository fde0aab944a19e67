/*
 * Behaves like the premium button, but Activate and Deactivate only enable or disable the child
 * button and never switch the state controller's visuals.
 */
namespace UI.NWidgets.V2
{
    public class WidgetButtonPromoPurchase : WidgetButtonPremium
    {
        public override void Activate()
        {
            if (IsActive)
                return;

            this.Button.Enable();
        }

        public override void Deactivate()
        {
            if (!IsActive)
                return;

            this.Button.Disable();
        }
    }
}
