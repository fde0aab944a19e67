/*
 * Shows one ship type in the fleet-send list: how many are available, how many are selected, a
 * warning when a preset asks for more ships than exist, and a mark when this is the slowest
 * selected unit. Init sets the unit and its icon. Activate then binds the item to the model, reads
 * its selection and available count, and subscribes to SlowestUnitChanged; Deactivate removes that
 * subscription. A click raises ShipItemClicked with the item itself. The item hides itself when
 * none are available, shows itself again when some appear, and repositions its parent table in
 * both cases.
 */
namespace UI.NScreens.NFleetSendScreen
{
    using System;
    using QUATELOR.Common.NAnimation.Animated;
    using QUATELOR.Widgets;
    using QUATELOR.Widgets.Deprecated;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using UI.Helpers;
    using UI.NWidgets.V2;
    using UnityEngine;

    public class NSendFleetScreenShipItem : MonoBehaviour
    {
        /// <summary>
        /// The event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<NSendFleetScreenShipItem> ShipItemClicked = i => { };

        [SerializeField] private UILabel _totalCountLabel;
        [SerializeField] private UILabel _selectedCountLabel;
        [SerializeField] private UILabel _notEnoughShipsLabel;

#pragma warning disable 0649
        [SerializeField] private UISprite _unitSprite;
        [SerializeField] private GameObject _selectedContainer;
        [SerializeField] private GameObject _notEnoughShipsMark;
        [SerializeField] private TweenScale _slowestShipMark;
        [SerializeField] private NWidgetUnitSimpleItem _unitItem;
        [SerializeField] private AnimatedSpriteSwitch _textFrameSprite;
#pragma warning restore 0649

        private readonly NAnimatedData _selectedCountAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _notEnoughShipsLabelAnimatedData = new NAnimatedData();

        private SendFleetModel _model;
        /// <summary>
        /// Selection object from the model. Its Count is read on every refresh, and the object is
        /// compared with the model's SlowestUnit.
        /// </summary>
        private UnitInfo _selection;
        private int _maxCount;
        /// <summary>
        /// Ship count a preset asks for. Zero means no preset limit.
        /// </summary>
        private uint _presetLimit;
        /// <summary>
        /// Set when the available count rises from zero, so the next RefreshData animates from 0.
        /// </summary>
        private bool _initialAnimation;

        public UnitInfo Selection
        {
            get { return _selection; }
        }

        public UnitParams Params { get; private set; }

        /// <summary>
        /// Must run before RefreshMaxCount, which looks the unit up through Params.Id.
        /// </summary>
        public void Init(UnitParams unitParams, bool startFromZero = true)
        {
            Params = unitParams;

            _unitSprite.spriteName = IconsHelper.GetDefaultEntitySpriteName(unitParams);
        }

        public void Activate(string unitId, SendFleetModel model)
        {
            _model = model;
            _model.SlowestUnitChanged += RefreshSlowMark;

            _selection = _model.GetSelection(unitId);
            _maxCount = model.GetMaxCount(unitId);
            _totalCountLabel.text = _maxCount.ToString();

            RefreshData(true);
            RefreshSlowMark();
        }

        public void Deactivate()
        {
            _model.SlowestUnitChanged -= RefreshSlowMark;
        }

        /// <summary>
        /// Example: a count going from 0 to 3 sets _initialAnimation. The forced Refresh is needed
        /// because an item hidden at zero is inactive and would otherwise skip refreshing. Deselect
        /// follows every recount.
        /// </summary>
        public void RefreshMaxCount()
        {
            var newCount = _model.GetMaxCount(Params.Id);

            if (_maxCount == 0 && newCount > 0)
            {
                _initialAnimation = true;
            }

            _maxCount = newCount;
            Refresh(true);
            Deselect();
        }

        /// <summary>
        /// Inactive items skip the refresh unless forced. Only a forced refresh can bring a hidden
        /// item back.
        /// </summary>
        public void Refresh(bool forced = false)
        {
            if (!forced && !gameObject.activeInHierarchy)
            {
                return;
            }

            RefreshData();
        }

        public void Select()
        {
            _unitItem.Select();
        }

        public void Deselect()
        {
            _unitItem.Deselect();
        }

        public void OnButtonClick()
        {
            ShipItemClicked(this);
        }

        /// <summary>
        /// An unchanged limit causes no refresh.
        /// </summary>
        public void SetPresetLimit(uint presetLimit)
        {
            if (_presetLimit == presetLimit)
            {
                return;
            }

            _presetLimit = presetLimit;

            Refresh();
        }

        private void RefreshData(bool fromZero = false)
        {
            // The initial-animation flag is used once and then cleared, whatever path the rest of
            // this method takes.
            var startValue = fromZero || _initialAnimation ? 0 : -1;
            _initialAnimation = false;

            _selectedContainer.gameObject.SetActive(_selection.Count > 0);

            _selectedCountAnimatedData.SetInstantChangeMinimum(2);
            _selectedCountAnimatedData.Animate(_selectedCountLabel, _selection.Count, startValue);

            _notEnoughShipsLabelAnimatedData.SetInstantChangeMinimum(2);
            // The warning label animates the same selected count as the normal label;
            // RefreshPresetLimit decides which of the two is visible.
            _notEnoughShipsLabelAnimatedData.Animate(_notEnoughShipsLabel, _selection.Count, startValue);

            _totalCountLabel.text = _maxCount.ToString();

            // With nothing available, the item hides itself and returns early, skipping the preset
            // warning. The parent table is repositioned so the gap closes.
            if (_maxCount <= 0)
            {
                gameObject.SetActive(false);

                var table = gameObject.transform.parent.GetComponent<NTableDepricated>();
                if (table != null)
                {
                    table.Reposition();
                }

                return;
            }
            else if (_maxCount > 0 && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);

                var table = gameObject.transform.parent.GetComponent<NTableDepricated>();
                if (table != null)
                {
                    table.Reposition();
                }
            }

            RefreshPresetLimit();
        }

        private void RefreshPresetLimit()
        {
            // The warning shows only when a nonzero limit exceeds the available count and the
            // selected container is visible. Example: limit 10, 6 available, some selected gives
            // the warning frame (sprite 1), the warning label and the mark instead of the normal
            // count.
            var presetLimitWarning = _presetLimit > 0 && _presetLimit > _maxCount;
            presetLimitWarning = (presetLimitWarning && _selectedContainer.activeInHierarchy);

            _textFrameSprite.CurrentSpriteIndex = presetLimitWarning ? 1 : 0;

            _selectedCountLabel.gameObject.SetActive(!presetLimitWarning);
            _notEnoughShipsLabel.gameObject.SetActive(presetLimitWarning);
            _notEnoughShipsMark.SetActive(presetLimitWarning);
        }

        private void RefreshSlowMark()
        {
            var show = _selection == _model.SlowestUnit;

            // The mark changes only when its visibility flips. The scale tween then restarts from
            // its beginning instead of replaying on every event.
            if (_slowestShipMark.gameObject.activeSelf == show)
            {
                return;
            }

            _slowestShipMark.gameObject.SetActive(show);
            _slowestShipMark.ResetToBeginning();
            _slowestShipMark.PlayForward();
        }
    }
}
