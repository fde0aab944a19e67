/*
 * Drives the rally header as it collapses and expands. Setup fills the ally header, shows only the
 * enemy header that matches the mission type, and forwards the reinforce header's tab events. Each
 * time the list anchor updater reports, UpdateWidgetHeight sets the header height from where the
 * attacker and defender list pivots sit, blended by the horizontal scroll position. It then fades
 * buttons and widget groups, shifts the header and "vs" content, and raises HeaderScrollChanged.
 * On the first LateUpdate, the header content's left and right anchors are detached once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using QUATELOR.Widgets;
using UI.NScreens.LeagueScreen.Widgets;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyHeaderWidget : MonoBehaviour
    {
        public event Action<float, float> HeaderScrollChanged = (x, y) => { };
        public event Action<RallySide> EnemySideSelected = s => { };
        public event Action EnemySideDeselected = () => { };

        [SerializeField]
        private RallyAllyHeader _allyHeader;
        
        [SerializeField]
        private RallyEnemyHeader _rallyEnemyHeader;
        
        [SerializeField]
        private ReinforceEnemyHeader _reinforceEnemyHeader;

        [SerializeField]
        private AnchorUpdater _listUpdater;
        
        [SerializeField]
        private Transform _attackerListPivot;

        [SerializeField]
        private Transform _defenderListPivot;

        [SerializeField]
        private Transform _vsContent;

        [SerializeField]
        private UIWidget _headerContent;

        [SerializeField]
        private UIWidget _defendersButton;

        [SerializeField]
        private UIWidget _attackersButton;

        [SerializeField]
        private UIWidget _headerScrollPivot;

        [SerializeField]
        private UIWidget _widget;

        [SerializeField]
        private NScrollView _horizontalScrollView;

        [SerializeField]
        private int _minHeight;

        [SerializeField]
        private int _maxHeight;

        [SerializeField]
        private int _vsContentMaxOffset;

        [SerializeField]
        private Ease _heightLerpEase;

        [SerializeField]
        private List<UIRect> _anchoredWidgets;

        [SerializeField]
        private List<UIWidget> _verticalAlphaWidgets;
        
        [SerializeField]
        private List<UIWidget> _horizontalAlphaWidgets;

        private RallyModel _model;

        private bool _anchorsDisabled;

        public void Setup(RallyModel model)
        {
            _model = model;

            _allyHeader.Setup(model);
            _rallyEnemyHeader.gameObject.SetActive(_model.MissionType == JointMissionType.Rally);
            _reinforceEnemyHeader.gameObject.SetActive(_model.MissionType == JointMissionType.Reinforce);
            if (_model.MissionType == JointMissionType.Rally)
            {
                _rallyEnemyHeader.Setup(model);
            }
            else if (_model.MissionType == JointMissionType.Reinforce)
            {
                _reinforceEnemyHeader.Setup(model);
            }

            // These handlers are wired for every mission type. Adding the event as a handler adds
            // its invocation list as it is now, so only subscribers registered before Setup are
            // reached through this relay.
            _reinforceEnemyHeader.EnemySideSelected += EnemySideSelected;
            _reinforceEnemyHeader.EnemySideDeselected += EnemySideDeselected;
        }
        
        public void Deactivate()
        {
            _allyHeader.Deactivate();
            // Both enemy headers are deactivated, including the one that was hidden and never set
            // up.
            _rallyEnemyHeader.Deactivate();
            _reinforceEnemyHeader.Deactivate();
            _reinforceEnemyHeader.EnemySideSelected -= EnemySideSelected;
            _reinforceEnemyHeader.EnemySideDeselected -= EnemySideDeselected;
        }

        public void SelectTab(RallySide side)
        {
            _reinforceEnemyHeader.SelectTab(side);
        }

        public void DeselectActiveTab()
        {
            _reinforceEnemyHeader.DeselectActiveTab();
        }
        
        private void UpdateWidgetHeight()
        {
            // Distance of each list pivot below this widget, measured in the parent's space.
            int attackersPivotOffset = GetPivotOffset(_attackerListPivot);
            int defendersPivotOffset = GetPivotOffset(_defenderListPivot);

            // Example with a minimum of 100 and a maximum of 300: an offset of 350 becomes 300 and
            // an offset of 50 becomes 100.
            int attackersPivotHeight = Mathf.Clamp(attackersPivotOffset, _minHeight, _maxHeight);
            int defendersPivotHeight = Mathf.Clamp(defendersPivotOffset, _minHeight, _maxHeight);

            float horizontalValue = GetHorizontalScrollValue();
            float lerpScaleValue = Mathf.Clamp01(horizontalValue);
            // Samples the configured ease at time lerpScaleValue over a duration of 1, giving the
            // blend weight between the attacker and defender heights.
            float easeProgress = EaseManager.Evaluate(_heightLerpEase, null, lerpScaleValue, 1f, 0f, 0f);
            // Example: attacker height 300, defender height 100 and ease 0.25 give 250.
            int resultWidgetHeight = Mathf.RoundToInt(Mathf.Lerp(attackersPivotHeight, defendersPivotHeight, easeProgress));
            
            // Where the height sits between minimum and maximum: with 100 and 300, a height of 250
            // gives 0.75.
            float verticalAlpha = (resultWidgetHeight - _minHeight) / (float)(_maxHeight - _minHeight);
            float horizontalAlpha = 1f - lerpScaleValue;
            
            // The header content slides left by up to the full width of the scroll pivot as the
            // horizontal scroll goes from 0 to 1.
            float headerPivotOffset = Mathf.Lerp(0, _headerScrollPivot.width, lerpScaleValue);
            Vector3 newHeaderContentPosition = _headerContent.transform.localPosition;
            newHeaderContentPosition.x = -headerPivotOffset;
            _headerContent.transform.localPosition = newHeaderContentPosition;

            _widget.height = resultWidgetHeight;
            // The two buttons cross-fade, using the same eased weight that blends the height.
            _defendersButton.alpha = 1f - easeProgress;
            _attackersButton.alpha = easeProgress;
            _anchoredWidgets.ForEach(w => w.UpdateAnchors());
            _verticalAlphaWidgets.ForEach(w => w.alpha = verticalAlpha);
            _horizontalAlphaWidgets.ForEach(w => w.alpha = horizontalAlpha);
            // At full height the "vs" content has no offset; it moves left by up to
            // _vsContentMaxOffset as the header collapses.
            _vsContent.transform.localPosition = Vector3.left * (1f - verticalAlpha) * _vsContentMaxOffset;
            // The second argument is the collapse amount: 0 at maximum height and 1 at minimum
            // height.
            HeaderScrollChanged(horizontalValue, 1f-verticalAlpha);
        }
        
        private int GetPivotOffset(Transform pivot)
        {
            // The pivot's world position is converted into the parent's space so it can be
            // compared with this transform's localPosition; CeilToInt rounds the difference up.
            Vector3 pivotLocalPosition = transform.parent.InverseTransformPoint(pivot.position);
            var offset = Mathf.CeilToInt(transform.localPosition.y - pivotLocalPosition.y);
            return offset;
        }
        
        private float GetHorizontalScrollValue()
        {
            // The clip region's left edge (centre x minus half its width) is compared with the
            // left edge of the content bounds, and the gap is divided by the screen width adjusted
            // by UIRoot. The result is 0 when the two edges line up and 0.5 when the content has
            // scrolled left by half that width.
            var clipRange = new Vector2(_horizontalScrollView.panel.clipOffset.x + _horizontalScrollView.transform.localPosition.x + _horizontalScrollView.panel.baseClipRegion.x, _horizontalScrollView.panel.clipOffset.y + _horizontalScrollView.transform.localPosition.y + _horizontalScrollView.panel.baseClipRegion.y);
            var clipMin = new Vector2(clipRange.x - _horizontalScrollView.panel.baseClipRegion.z * 0.5f, clipRange.y + _horizontalScrollView.panel.baseClipRegion.w * 0.5f);
            var bbCenterLocal = _horizontalScrollView.bounds.center.x - _horizontalScrollView.bounds.extents.x + _horizontalScrollView.transform.localPosition.x;
            var bbCenterToPanel = bbCenterLocal - clipMin.x;
            var pixelSizeAdjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
            var screenWidth = Screen.width * pixelSizeAdjustment;
            var scrollValue = -bbCenterToPanel /screenWidth;
            return scrollValue;
        }
        
        private void Start()
        {
            // Height and fades are recalculated only when the anchor updater reports, never every
            // frame.
            _listUpdater.AnchorsUpdated += UpdateWidgetHeight;
        }
        
        private void LateUpdate()
        {
            if (_anchorsDisabled)
            {
                return;
            }
            
            // The flag is set first, so the anchors are detached only once, on the first
            // LateUpdate.
            _anchorsDisabled = true;
            
            // With both anchors detached, the x position that UpdateWidgetHeight writes to the
            // header content is no longer controlled by those anchors.
            _headerContent.leftAnchor.target = null;
            _headerContent.rightAnchor.target = null;
        }
    }
}
