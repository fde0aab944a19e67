/*
 * Toggles a highlight object on a quest button. Showing the highlight also enables the button,
 * while hiding it leaves the button as it is.
 */
using Core;
using UI.Helpers;
using UnityEngine;

namespace UI.NWidgets.Deprecated
{
    public class UIQuestButton : MonoBehaviour
    {
        #region Public fields

        public UIButton Button;

        public GameObject Highlight;

        #endregion

        #region Public methods

        public void ShowHighlight()
        {
            CommonUIHelpers.SetActive(Highlight, true);

            if (Button != null)
                Button.isEnabled = true;
        }

        public void HideHighlight()
        {
            CommonUIHelpers.SetActive(Highlight, false);
        }

        public bool IsHighlighted()
        {
            // Uses the highlight's own active flag, ignoring its parents, and reads false when no
            // highlight is assigned.
            return Highlight != null && Highlight.activeSelf;
        }

        #endregion
    }
}
