/*
 * Shows a panel with the user's remaining aggressor time while UserHelper reports aggressor
 * status, and opens a tooltip when the button is pressed. Refresh runs on enable and then every
 * frame. Without aggressor status it turns the content off and hides the shared tooltip container.
 * With the status it turns the content on and rewrites the time label. The click handler is
 * attached in Start, and each press builds a new tooltip from the prefab and hands it to the
 * shared container.
 */
using Client.Helpers;
using Core.Utilities.Extensions;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using Core.Utilities.GameObject;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;

namespace UI.NScreens
{
    public class AgressorWidget : MonoBehaviour
    {
        [SerializeField] UILabel _timeLabel;
        [SerializeField] UIButton _showTooltipButton;
        [SerializeField] GameObject _content;
        [SerializeField] GameObject _tooltipTarget;
        [SerializeField] GameObject _tooltipPrefab;

        void OnTooltipButtonClick()
        {
            // A new tooltip copy is instantiated on every click. It is sized before the container
            // params are built, so the container gets its final dimensions.
            var tooltipContent = Instantiate(_tooltipPrefab).GetComponent<TooltipTextContent>();

            tooltipContent.RefreshSize();

            // Anchors the tooltip to the right of _tooltipTarget with a vertical sprite flip.
            var tooltipContainerParams = new UI.NStandalones.TooltipContainerParams(tooltipContent.gameObject, _tooltipTarget, TooltipContainer.TooltipPosition.Right, false, UIBasicSprite.Flip.Vertically);


            QUATELORSystem.Instance.TooltipContainerStandaloneWidget.Show(tooltipContainerParams);
        }


        void Refresh()
        {
            if (!UserHelper.IsAggressor)
            {
                // The shared tooltip container is hidden only when the content switches from
                // active to inactive, not on every frame spent as a non-aggressor.
                if (_content.activeSelf)
                {
                    _content.SetActive(false);
                    QUATELORSystem.Instance.TooltipContainerStandaloneWidget.Hide();
                }
                return;
            }

            if (!_content.activeSelf)
            {
                _content.SetActive(true);
            }

            // The time label is optional; without it only the content visibility is driven.
            if (_timeLabel != null)
            { 
                _timeLabel.text = TimeFormatHelper.ApplyFormatTime(UserHelper.AggressorTimeLeft, NFormatHelperEnums.ValueFormatTime.Process);
            }
          
        }

        void OnEnable()
        {
            Refresh();
        }

        void Start()
        {
            // AddIfNotPresent keeps a single click subscription even if the handler was already
            // registered on the button.
            _showTooltipButton.onClick.AddIfNotPresent(OnTooltipButtonClick);
        }

        void Update()
        {
            Refresh();
        }
    }

}
