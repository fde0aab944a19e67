/*
 * Displays one enemy unit entry: its count and icon, an optional rapid-fire percentage with a
 * highlight effect, and an info tooltip shown on demand. Setup stores the unit data, the boost
 * list and the shared technology bonus applicator handed down by the list. SetRapidFireState then
 * switches the view state machine and creates the highlight widget under the effects panel the
 * first time it is needed. That widget is re-anchored in every LateUpdate and destroyed together
 * with the item. ShowTooltip merges boost items and technology bonuses with the current rapid-fire
 * state into tooltip parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Helpers;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using static VSM_EnemyFleetItem.Managers;

namespace UI.NScreens
{
    public class EnemyFleetItem : MonoBehaviour
    {
        /// <summary>
        /// EnemyFleetList sets Bonus when the selected unit has rapid fire against this item's
        /// unit, and Vulnerability when this item's unit has rapid fire against the selected one.
        /// </summary>
        public enum RapidFireState
        {
            None,
            Bonus,
            Vulnerability
        }

        /// <summary>
        /// ShowTooltip refuses to open when the unit sprite's cumulative alpha is at or below this
        /// value, so faded-out items never show a tooltip.
        /// </summary>
        private const float VisibleAlphaThreshold = 0.1f;

        // =========================================================
        
        [SerializeField] private UILabel _countLabel;
        [SerializeField] private UILabel _labelBonus;
        [SerializeField] private UISprite _unitSprite;
        [SerializeField] private UITable _rapidFireTable;
        [SerializeField] private UIEventTrigger _tooltipButton;
        [SerializeField] private GameObject _tooltipTarget;
        [SerializeField] private GameObject _tooltipPrefab;
        [SerializeField] private GameObject _highlightWidgetPrefab;
        [SerializeField] private UIWidget _widget;
        [SerializeField] private ViewStateControllerEnemyFleetItem _viewStateController;

        [SerializeField] private float _animationTime;
        [SerializeField] private Ease _animationEase;

        /// <summary>
        /// Needs at least four entries; SetHightlightWidget passes indices 0, 2, 1, 3 to NGUI
        /// SetAnchor (left, bottom, right, top), so the array is ordered left, right, bottom, top.
        /// </summary>
        [SerializeField] private int[] _highlightAnchors;

        // =========================================================

        private EntityInfo _entityInfo;
        private SendFleetModel _model;
        /// <summary>
        /// The same lazy object is shared by every item of the widget, so technology bonuses are
        /// built once, on the first Value access from GetTooltipParams.
        /// </summary>
        private LazyInitObject<BonusApplicator> _techBonusApplicator;
        private AdvantageHighlightWidget _highlightWidget;
        private UIPanel _fxPanel;
        /// <summary>
        /// Entry ids are looked up as game items; only the tooltip uses them, and null means no
        /// boosts.
        /// </summary>
        private List<EntityInfo> _boosts;

        private RapidFireState _rapidFireState;
        private string _rapidFireUnitId;
        /// <summary>
        /// Stored as 100 plus the rapid-fire damage, so it is a percentage of normal damage.
        /// </summary>
        private int _rapidFireValue;

        public UnitParams EntityParams { get; private set; }
        public UIWidget Widget { get { return _widget; } }

        /// <summary>
        /// Must run before SetRapidFireState or ShowTooltip. If the model has no params for the id,
        /// EntityParams stays null and the prefab's sprite is kept.
        /// </summary>
        public void Setup(EntityInfo entityInfo, List<EntityInfo> boosts, LazyInitObject<BonusApplicator> techBonusApplicator, SendFleetModel model, UIPanel fxPanel)
        {
            _entityInfo = entityInfo;
            _boosts = boosts;
            _model = model;
            _techBonusApplicator = techBonusApplicator;
            _fxPanel = fxPanel;

            EntityParams = _model.GetUnitParams(entityInfo.Id);

            _countLabel.text = _entityInfo.Value.ToString();

            if (EntityParams != null)
                _unitSprite.spriteName = IconsHelper.GetDefaultEntitySpriteName(EntityParams);
        }

        /// <summary>
        /// Example: value 50 gives _rapidFireValue 150 and the label "150%"; the default value of 0
        /// stores 100. Only Bonus and Vulnerability create the highlight widget; Show gets true for
        /// Bonus and false for Vulnerability. For None an existing widget is hidden and kept for
        /// reuse.
        /// </summary>
        public void SetRapidFireState(RapidFireState state, string rapidFireUnitId = null, int value = 0, bool instant = false)
        {
            var stateMachineName = VSM_EnemyFleetItem_Manager.ToString();
            var stateName = VSM_EnemyFleetItem.VSM_EnemyFleetItem_Manager.Normal;

            _rapidFireState = state;
            _rapidFireUnitId = rapidFireUnitId;
            _rapidFireValue = 100 + value;

            var bonusString = _rapidFireValue + "%";

            switch (state)
            {
                case RapidFireState.Bonus:
                    CreateHightlightWidget();
                    stateName = VSM_EnemyFleetItem.VSM_EnemyFleetItem_Manager.Bonus;
                    _labelBonus.text = bonusString;
                    _highlightWidget.Show(true, instant);
                    break;

                case RapidFireState.Vulnerability:
                    CreateHightlightWidget();
                    stateName = VSM_EnemyFleetItem.VSM_EnemyFleetItem_Manager.Vulnerability;
                    _labelBonus.text = bonusString;
                    _highlightWidget.Show(false, instant);
                    break;

                default:
                    if (_highlightWidget != null)
                    {
                        _highlightWidget.Hide();
                    }
                    break;
            }

            // The state name is built from the generated enum and applied with the inspector tween
            // time and ease; repositionNow makes the rapid-fire table lay out again on its next
            // update.
            _viewStateController.SwitchIntoState(stateMachineName, stateName.ToString(), _animationTime, _animationEase, false);
            _rapidFireTable.repositionNow = true;
        }

        /// <summary>
        /// Returns false, creating nothing, when the item was never set up, is inactive, or its
        /// sprite is nearly transparent; EnemyFleetWidget relies on this result. Each successful
        /// call instantiates a new tooltip object.
        /// </summary>
        public bool ShowTooltip()
        {
            if (_entityInfo == null || 
                !gameObject.activeInHierarchy ||
                _unitSprite.CalculateCumulativeAlpha(Time.frameCount) <= VisibleAlphaThreshold)
                return false;

            var tooltipGo = Core.Utilities.GameObject.GameObjectUtilities.Instantiate(_tooltipPrefab);
            var tooltip = tooltipGo.GetComponent<TooltipUnitInfo>();
            
            tooltip.Setup(GetTooltipParams());
            StandaloneWidgetHelper.ShowTooltip(tooltipGo, _tooltipTarget, TooltipContainer.TooltipPosition.Bottom);

            return true;
        }

        /// <summary>
        /// Each boost id is mapped to its game item, and only the first AddAttack and the first
        /// AddArmor items count; a missing kind gives 0. Technology bonuses are queried for this
        /// unit id with a base of 0, which forces the lazy applicator to build.
        /// </summary>
        private TooltipUnitInfoParams GetTooltipParams()
        {
            float attackBoost = 0f;
            float armorBoost = 0f;

            if (_boosts != null)
            {
                var boosts = _boosts.Select(b => GameParams.Instance.GetItem(b.Id)).ToList();
                var attackBoostItem = boosts.FirstOrDefault(b => b.BuffType == BoostTypes.AddAttack);
                var armorBoostItem = boosts.FirstOrDefault(b => b.BuffType == BoostTypes.AddArmor);

                attackBoost = attackBoostItem != null ? attackBoostItem.Quantity : 0f;
                armorBoost = armorBoostItem != null ? armorBoostItem.Quantity : 0f;
            }

            var techBonusApplicator = _techBonusApplicator.Value;
            var attackTechBonus = (float)techBonusApplicator.GetBonus(BoostTypes.AddAttack, _entityInfo.Id, 0);
            var armorTechBonus = (float)techBonusApplicator.GetBonus(BoostTypes.AddArmor, _entityInfo.Id, 0);

            return new TooltipUnitInfoParams
            {
                UnitId = _entityInfo.Id,
                Count = _entityInfo.Value,
                AttackBoost = attackBoost,
                AttackTechBonus = attackTechBonus,

                ArmorBoost = armorBoost,
                ArmorTechBonus = armorTechBonus,

                RapidFireState = _rapidFireState,
                RapidFireUnitId = _rapidFireUnitId,
                RapidFireValue = _rapidFireValue
            };
        }

        /// <summary>
        /// Runs at most once per item. The widget is parented to the effects panel when one was
        /// given, and to this item otherwise.
        /// </summary>
        private void CreateHightlightWidget()
        {
            if (_highlightWidget != null)
                return;

            var highlightObject = Instantiate(_highlightWidgetPrefab, _fxPanel == null ? transform : _fxPanel.transform);
            SetHightlightWidget(highlightObject);
            SaveHighlightWidget(highlightObject);
        }

        private void SetHightlightWidget(GameObject highlightObject)
        {
            var widget = highlightObject.GetComponent<UIWidget>();
            widget.SetAnchor(gameObject, _highlightAnchors[0], _highlightAnchors[2], _highlightAnchors[1], _highlightAnchors[3]);
            // OnDemand anchors update only when UpdateAnchors is called, which LateUpdate does
            // each frame so the widget follows this item even when it lives under another panel.
            widget.updateAnchors = UIRect.AnchorUpdate.OnDemand;
        }

        private void SaveHighlightWidget(GameObject highlightObject)
        {
            _highlightWidget = highlightObject.GetComponent<AdvantageHighlightWidget>();
        }

        // =========================================================

        private void OnTooltipButtonClick()
        {
            ShowTooltip();
        }

        // ========================================================================= Unity

        private void Start()
        {
            // AddIfNotPresent keeps a repeated Start from adding the click handler twice.
            _tooltipButton.onClick.AddIfNotPresent(OnTooltipButtonClick);
        }

        private void LateUpdate()
        {
            if (_highlightWidget != null)
                _highlightWidget.Widget.UpdateAnchors();
        }

        private void OnDestroy()
        {
            // The highlight is usually parented to the effects panel rather than this item, so it
            // would otherwise outlive the item.
            if (_highlightWidget != null)
                Destroy(_highlightWidget.gameObject);
        }
    }
}
