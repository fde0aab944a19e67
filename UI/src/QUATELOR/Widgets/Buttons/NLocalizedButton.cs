/*
 * An NBaseButton whose caption is a QUATELORLabelLocale, with LocaleStringId holding the last
 * value passed in. Setup and SetStringId pass that value to Set, while SetText passes it to
 * SetText, and all three store it in LocaleStringId. Disable and Enable apply the visual state
 * immediately, before changing isEnabled.
 */
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using QUATELOR.Widgets.Labels;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    [ExecuteInEditMode]
    public class NLocalizedButton : NBaseButton
    {
        public QUATELORLabelLocale ButtonName;

        [SerializeField]
        public string LocaleStringId;

        public void Disable()
        {
            SetState(UIButtonColor.State.Disabled, true);
            isEnabled = false;
        }

        public void Enable()
        {
            SetState(UIButtonColor.State.Normal, true);
            isEnabled = true;
        }

        public void Setup(string buttonID)
        {
            LocaleStringId = buttonID;
            ButtonName.Set(buttonID);
        }

        public void SetText(string text)
        {
            // Here LocaleStringId receives display text rather than a locale id.
            LocaleStringId = text;
            ButtonName.SetText(text);
        }

        public void SetStringId(string text)
        {
            LocaleStringId = text;
            ButtonName.Set(LocaleStringId);
        }
    }
}
