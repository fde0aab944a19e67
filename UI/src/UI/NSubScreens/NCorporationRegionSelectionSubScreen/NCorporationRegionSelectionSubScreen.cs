/*
 * Lists every Regions value as a selectable row, with the previously chosen region marked, and
 * reports the pick to the opener through SubScreenClosedEvent. Picking a row marks the other
 * entries' data as not selected and records the region. OK raises the event with true and that
 * region, and Back raises it with false and 0, each before navigating back. ActivateContents needs
 * NCorporationRegionSelectionSubScreenParameters. With anything else it leaves an empty item list
 * and does not set up the rows.
 */
using System;
using Core.Utilities.ExtendedTypes;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace UI.NSubScreens.NCorporationRegionSelectionSubScreen
{
    public class NCorporationRegionSelectionSubScreen : QUATELORSubScreen
    {
        public event Action<bool, Regions, NCorporationRegionSelectionSubScreen> SubScreenClosedEvent;

        [SerializeField] private UIButton _okButton;
        [SerializeField] protected UIWidget BlurTexture;
        [SerializeField] private NCorporationRegionList _regionsList;

        /// <summary>
        /// Set to the previously selected region on activation and changed when a row is picked, so OK
        /// without a pick reports the previous region.
        /// </summary>
        private Regions _selectedRegion;

        public override ScreenType ScreenType { get { return ScreenType.CorporationRegionSelection; } }

        public ExtendedList<NCorporationRegionListItemData> RegionItems { get; private set; }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            // Built fresh on each activation, before the parameter check, so RegionItems is not
            // null after any activation.
            RegionItems = new ExtendedList<NCorporationRegionListItemData>();
            var regions = Enum.GetValues(typeof(Regions));
            var screenParameters = parameters as NCorporationRegionSelectionSubScreenParameters;
            if (screenParameters == null)
            {
                return;
            }
            _selectedRegion = screenParameters.PreviouslySelectedRegions;
            // Enum.GetValues yields every declared value, None included, so None gets its own row.
            foreach (Regions region in regions)
            {
                RegionItems.Add(new NCorporationRegionListItemData(region, OnItemSelected, region == screenParameters.PreviouslySelectedRegions));
            }
            _regionsList.Setup(RegionItems);
        }

        protected override void ScreenShowStarted()
        {
            SetBlurAnchors();
            BackBtn.onClick.AddIfNotPresent(OnBackBtnPressed);
            _okButton.onClick.AddIfNotPresent(OnOkPressed);
        }

        protected override void ScreenHideStarted()
        {
            BackBtn.onClick.RemoveIfPresent(OnBackBtnPressed);
            _okButton.onClick.RemoveIfPresent(OnOkPressed);
        }

        private void OnBackBtnPressed()
        {
            if (SubScreenClosedEvent != null)
            {
                // The 0 is cast to Regions for the declined case.
                SubScreenClosedEvent(false, 0, this);
            }
            QUATELORSystem.Instance.Back();
        }

        private void OnItemSelected(Regions region)
        {
            // Only the data is changed here. The picked row has already marked itself in its own
            // checkbox handler.
            foreach (NCorporationRegionListItemData item in RegionItems)
            {
                if (item.Region != region)
                {
                    item.IsSelected = false;
                }
            }
            _selectedRegion = region;
        }

        public void OnOkPressed()
        {
            if (SubScreenClosedEvent != null)
            {
                SubScreenClosedEvent(true, _selectedRegion, this);
            }
            QUATELORSystem.Instance.Back();
        }

        protected override void SetBlurAnchors()
        {
            if (BlurTexture == null) { return; }

            BlurTexture.topAnchor.Set(QUATELORSystem.Instance.HeaderWidget.BackBtn.transform, 0, 10);
            BlurTexture.leftAnchor.Set(transform, 0, 0);
            BlurTexture.rightAnchor.Set(transform, 1, 0);
            BlurTexture.bottomAnchor.Set(transform, 0, 0);
            BlurTexture.ResetAndUpdateAnchors();
        }
    }
}
