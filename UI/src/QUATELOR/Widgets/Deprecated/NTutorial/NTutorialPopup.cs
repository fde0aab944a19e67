/*
 * Shows a tutorial message by setting the label's text id and activating the popup, hides it by
 * deactivating, and anchors its border rect to the UI root panel.
 */
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;

namespace QUATELOR.Widgets.Deprecated.NTutorial
{
	using UnityEngine;

    public class NTutorialPopup : MonoBehaviour
	{
		public QUATELORLabelLocale uiLabelLocale;
		public UIRect uiRectBorders;

		private UIPanel uiRootPanel;


		internal void Show(string idText)
		{
			uiLabelLocale.Id = idText;
			gameObject.SetActive(true);
		}

		internal void Hide()
		{
			gameObject.SetActive(false);
		}

		internal void InitIfNotYet()
		{
			// Needs a UIRoot above this object that also has a UIPanel, because the four anchor
			// calls below use that panel's transform.
			uiRootPanel = gameObject.GetComponentInParent<UIRoot>().GetComponent<UIPanel>();
			NAnchorsSeterUtil.SetLeftAnchor(uiRectBorders, uiRootPanel.transform, 0f, 180);
			NAnchorsSeterUtil.SetRightAnchor(uiRectBorders, uiRootPanel.transform, 0f, 730);
			NAnchorsSeterUtil.SetBottomAnchor(uiRectBorders, uiRootPanel.transform, 0f, 45);
			NAnchorsSeterUtil.SetTopAnchor(uiRectBorders, uiRootPanel.transform, 0f, 315);
		}
	}
}
