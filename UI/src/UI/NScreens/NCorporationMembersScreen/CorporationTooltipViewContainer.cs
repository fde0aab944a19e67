/*
 * Positions a member tooltip vertically beside a world-space target, keeping it on screen, then
 * fills it and activates this object; Hide deactivates it. Only the tooltip's y follows the
 * target.
 */
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UnityEngine;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationTooltipViewContainer : MonoBehaviour
    {
        [SerializeField]
        private CorporationMemberTooltip Tooltip;

        public void Show(CorporationMemberFullViewModel member, Vector3 targetPosition)
        {
            var camera = Core.MainApplication.Instance.UICamera.gameObject.GetComponent(typeof(Camera)) as Camera;
            var screenPosition = camera.WorldToScreenPoint(targetPosition);
            var screenY = screenPosition.y;
            // With a tooltip height of 200, the centre y is kept between 100 and pixelHeight minus
            // 160; the extra 60 pixels are a top margin.
            if (screenPosition.y < Tooltip.Height * 0.5)
            {
                screenY = Tooltip.Height * 0.5f;
            }
            if (screenPosition.y > camera.pixelHeight - Tooltip.Height * 0.5f - 60f)
            {
                screenY = camera.pixelHeight - Tooltip.Height * 0.5f - 60f;
            }
            // Converts the clamped screen y back to world space; the tooltip's x is left
            // unchanged.
            Tooltip.transform.position = new Vector2(Tooltip.transform.position.x, camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenY)).y);
            Tooltip.Init(member);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
