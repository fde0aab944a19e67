/*
 * Shows one fleet power figure. Positive power turns on the has-power content and writes the
 * number in reduced format; zero or less shows only the no-power content and leaves the label
 * untouched.
 */
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens {
    public class ReportFleetPowerWidget : MonoBehaviour {
        [SerializeField]
        private UILabel _powerLabel;
        [SerializeField]
        private GameObject _hasPowerContent;
        [SerializeField]
        private GameObject _noPowerContent;
        
        public void Setup(long power) {
            var hasPower = power > 0;
            _hasPowerContent.SetActive(hasPower);
            _noPowerContent.SetActive(!hasPower);

            if (!hasPower) return;
            
            _powerLabel.text = NAnimatedData.ReductFormatLong(power);
        }
    }
}
