/*
 * Sizes the history block and shows the enemy's info. Setup resets the widget to its base height,
 * and SetListHeight then stretches it to fit the list below.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens {
    public class ReportHistoryView : MonoBehaviour {
        [SerializeField]
        private GalaxyEntityInfoWidgetV2 _enemyInfoWidget;
        [SerializeField]
        private UIWidget _widget;
        [SerializeField]
        private int _baseHeight;
        
        public void Setup(ReportViewParams viewParams) {
            // Starting from the base height keeps an earlier list height from carrying over into a
            // reused view.
            _widget.height = _baseHeight;
            
            _enemyInfoWidget.Setup(viewParams.ReportInfo.Enemy, GalaxyEntityInfoFormat.Report);
        }

        public void SetListHeight(int listHeight) {
            // The height is recomputed from the base, so repeated calls do not add up.
            _widget.height = _baseHeight + listHeight;
        }
    }
}
