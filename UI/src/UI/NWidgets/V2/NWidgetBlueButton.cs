using QUATELOR.Widgets.Buttons;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// The blue action button: its localized button, switched on and off with Enable and Disable.
    /// </summary>
    public class NWidgetBlueButton : MonoBehaviour
    {
        [SerializeField] private NLocalizedButton _button;

        public NLocalizedButton Button => _button != null ? _button : (_button = GetComponentInChildren<NLocalizedButton>(true));

        public void Enable()
        {
            Button.isEnabled = true;
        }

        public void Disable()
        {
            Button.isEnabled = false;
        }
    }
}
