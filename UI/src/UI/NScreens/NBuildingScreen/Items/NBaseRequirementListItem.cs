/*
 * Base class for a requirement row. Subclasses decide whether the requirement is met, and Refresh
 * stores that result, showing the control button only while it is unmet and the done icon only
 * once it is met.
 */
using QUATELOR.Common;
using QUATELOR.Widgets.Buttons;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen.Items
{
    public abstract class NBaseRequirementListItem : NBaseListItem
    {
        public UILabel TitleLable;
        public UISprite DoneIcon;
        public NLocalizedButton ControlButton;
        protected abstract bool RefreshRequirement();

        public bool MeetsRequirement { get; private set; }

        public bool Refresh()
        {
            MeetsRequirement = RefreshRequirement();
            ControlButton.gameObject.SetActive(!MeetsRequirement);
            DoneIcon.gameObject.SetActive(MeetsRequirement);
            return MeetsRequirement;
        }

        public override void Release()
        {
            // Click handlers are cleared before the base release, so the button keeps none of this
            // row's handlers afterwards.
            ControlButton.onClick.Clear();
            base.Release();
        }
    }
}
