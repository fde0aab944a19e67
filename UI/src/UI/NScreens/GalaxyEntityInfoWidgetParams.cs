/*
 * Holds the labels and pirate object that GalaxyEntityInfoFormat writes to.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class GalaxyEntityInfoWidgetParams
    {
        public UILabel TopLabel;
        public UILabel BottomLabel;
        public GameObject PirateContent;
    }
}
