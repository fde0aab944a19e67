/*
 * Shows one unit slot in the shipyard list: the unit sprite, owned count, lock overlay, selection
 * outline and a production progress bar, all read from ShipyardUnitItemViewModel. The view
 * subscribes to the view model's ValuesUpdated and ProductionUpdated events and redraws the
 * matching parts. Update forwards each frame to the view model, which polls production and raises
 * ProductionUpdated. Clicks, real or emulated, go out through OnClicked with the unit id, the list
 * index and the item itself. The owner selects or deselects items through SelectThisItem and
 * DeselectThisItem.
 */
using QUATELOR.Common.BaseMVVM;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Widgets;
using SA.Shared.Logic.Parameters.GameParameters;
using System;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardUnitItem : ViewBase<ShipyardUnitItemViewModel, ShipyardUnitItemParams>
    {
        [SerializeField]
        NewUnitSignWidget _notificationWidget;
        [SerializeField]
        GameObject _gameObjectOuters;
        [SerializeField]
        GameObject _gameObjectProgress;
        [SerializeField]
        GameObject _gameObjectLocked;
        [SerializeField]
        UISprite _spriteShip;
        [SerializeField]
        UILabel _labelCount;
        [SerializeField]
        NProgressBar _progressBar;
        [SerializeField]
        UILabel _labelTime;

        /// <summary>
        /// Starts as an empty lambda so DispatchOnClicked can invoke it before any listener is
        /// attached, without a null check.
        /// </summary>
        public Action<string, int, ShipyardUnitItem> OnClicked = (string s, int i, ShipyardUnitItem arg3) => { };

        public string ShipId => ViewModel.UnitParams.Id;

        public void OnClick()
        {
            DispatchOnClicked();
        }

        /// <summary>
        /// Takes the same path as OnClick, for callers that trigger the item without real input.
        /// </summary>
        public void EmulateClick()
        {
            DispatchOnClicked();
        }

        public void SelectThisItem()
        {
            ViewModel.Select(true);
        }

        public void DeselectThisItem()
        {
            ViewModel.Select(false);
        }

        protected override void OnActivated(bool instantly)
        {
            _spriteShip.spriteName = ViewModel.DefaultSpriteName;
            _progressBar.value = 0.001f;

            UISpriteData spriteData = _spriteShip.GetAtlasSprite();
            // When the default sprite name has no atlas entry, the method returns here: the sprite
            // size stays unchanged and the notification widget is neither initialized nor
            // activated.
            if (spriteData == null)
            {
                return;
            }

            _spriteShip.height = spriteData.height;
            _spriteShip.width = spriteData.width;

            _notificationWidget.Initialize();
            // The notification sign is keyed by this unit's id, with the default category value.
            _notificationWidget.Activate(new NewUnitSignParams(default(UnitParams.CategoryType), ViewModel.UnitParams.Id));
        }

        protected override void OnDeactivated(bool instantly)
        {
            _notificationWidget.Deinitialize();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.ValuesUpdated += UpdateView;
            ViewModel.ProductionUpdated += OnProductionUpdated;
        }

        protected override void Unsubscribe()
        {
            ViewModel.ValuesUpdated -= UpdateView;
            ViewModel.ProductionUpdated -= OnProductionUpdated;
            base.Unsubscribe();
        }

        protected override void OnSetup(bool immediateSetup)
        {
            UpdateView();
        }

        void DispatchOnClicked()
        {
            // Index comes from ShipyardUnitItemParams, so the listener learns the item's position
            // in the list as well as the unit id.
            OnClicked(ViewModel.ViewParams.Value, ViewModel.ViewParams.Index, this);
        }

        public void UpdateView()
        {
            _gameObjectOuters.SetActive(ViewModel.Selected);
            _gameObjectLocked.SetActive(ViewModel.IsLocked);
            // SpriteName replaces the default sprite set in OnActivated and switches to the locked
            // variant while prerequisites are missing.
            _spriteShip.spriteName = ViewModel.SpriteName;
            _spriteShip.color = ViewModel.SpriteTint;
            _labelCount.text = CommonUIHelpers.ReductValue(ViewModel.UnitsCount, false, NumberShorting.Any);
            _gameObjectProgress.SetActive(ViewModel.ProductionActive);
        }

        void OnProductionUpdated()
        {
            _gameObjectProgress.SetActive(ViewModel.ProductionActive);
            _progressBar.value = ViewModel.ProductionProgress;
            _labelTime.text = CommonUIHelpers.TimeToString(ViewModel.ProductionRemainingTime);
        }

        /// <summary>
        /// ViewModel is null until setup, so an enable before setup skips the refresh. After setup,
        /// Refresh reconnects the model and rereads the count, which also redraws through
        /// ValuesUpdated.
        /// </summary>
        void OnEnable()
        {
            if (ViewModel != null)
            {
                ViewModel.Refresh();
            }
        }

        /// <summary>
        /// Runs every frame. The view model raises ProductionUpdated on each frame while production
        /// runs, and once more on the frame it stops, so the progress bar can hide.
        /// </summary>
        void Update()
        {
            ViewModel.Update();
        }
    }
}
