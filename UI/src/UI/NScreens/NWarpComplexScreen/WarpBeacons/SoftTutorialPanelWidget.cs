/*
 * Shows a tutorial panel on the warp beacons tab only when the model reports it is required,
 * filling its text with the unlocked slot count. Pressing OK hides the panel and marks the
 * tutorial passed on the model. While the panel's GameObject is enabled, it registers a pixel
 * light count requirement of 2 with the client quality wrapper and releases it on disable.
 */
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
    public class SoftTutorialPanelWidget : MonoBehaviour
    {
        private SoftTutorialPanelWidgetContext _viewContext;
        private WarpBeaconsSoftTutorialViewModel _model;

        /// <summary>
        /// Activate must run before Deactivate or OnOk, because it fetches the context they use.
        /// AddIfNotPresent keeps repeated activations from adding the OK handler twice.
        /// </summary>
        public void Activate(WarpBeaconsSoftTutorialViewModel model)
        {
            _model = model;

            _viewContext = GetComponent<SoftTutorialPanelWidgetContext>();
            _viewContext.ButtonOk.onClick.AddIfNotPresent(OnOk);

            bool active = _model.SoftTutorialRequired;
            // Setting the object inactive here also fires OnDisable, which releases the light
            // requirement when the tutorial is not needed.
            gameObject.SetActive(active);

            if (active)
            {
                _viewContext.LabelDescription.text = NLocaleSystem.GetFormattedString(
                    "twc_soft_tutorial_contents",
                    _model.GetUnlockedSlotsCount().ToString());
            }
        }

        public void Deactivate()
        {
            _viewContext.ButtonOk.onClick.RemoveIfPresent(OnOk);

            _model = null;
        }

        private void OnOk()
        {
            // Hiding first fires OnDisable, so the light requirement is released before the model
            // records the pass.
            gameObject.SetActive(false);
            _model.MarkSoftTutorialPassed();
        }

        private void OnEnable()
        {
            GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(this, 2);
        }

        private void OnDisable()
        {
            GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);
        }
    }
}
