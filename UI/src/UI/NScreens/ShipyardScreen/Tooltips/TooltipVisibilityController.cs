/*
 * Base for components that announce tooltip show and hide requests. Subclasses call OnShowTooltip
 * or OnHideTooltip, which raise the matching event first and only then update Visible. Handlers
 * therefore still read the previous state.
 */
using UnityEngine;


namespace UI.NScreens.ShipyardScreen.Tooltips
{
    public class TooltipVisibilityController : MonoBehaviour
    {
        #region Public members

        public event System.Action ShowTooltip = () => { };
        public event System.Action HideTooltip = () => { };

        #endregion

        #region Private/protected members

        private bool _visible;

        protected bool Visible => _visible;
        #endregion

        #region Public methods

        protected void OnShowTooltip()
        {
            ShowTooltip();
            _visible = true;
        }

        protected void OnHideTooltip()
        {
            HideTooltip();
            _visible = false;
        }

        #endregion
    }
}
