/*
 * Lays out the rally screen's two side-by-side slot lists and tracks which one is in view. Setup
 * switches the anchor and the mode-specific objects for rally or reinforce. SetupDragger hands the
 * shared horizontal scroll view and both thresholds to a dragger, and SwitchMode centres a list on
 * request. CurrentListChanged reports which list the centring component settled on, whether that
 * came from code or from a drag.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Widgets;
using UnityEngine;


namespace UI.NScreens
{
    public class RallySlotListsController : MonoBehaviour
    {
        [SerializeField]
        private UIRect _listsContainer;
        [SerializeField]
        private NScrollView _horizontalScrollView;
        [SerializeField]
        private UIWidget _attackerContainer;
        [SerializeField]
        private UIWidget _defenderListContainer;
        [SerializeField]
        private UICenterOnChild _listCenterOnChild;
        [SerializeField]
        private float _horizontalThreshold;
        [SerializeField]
        private float _verticalThreshold;

        [SerializeField]
        private int _rallyBottomAnchor;
        [SerializeField]
        private int _reinforceBottomAnchor;

        [SerializeField]
        private List<GameObject> _rallyObjects;
        [SerializeField]
        private List<GameObject> _reinforceObjects;

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action<RallyScreenSide> CurrentListChanged = m => { };


        /// <summary>
        /// For a mode other than Rally or Reinforce, the bottom anchor stays as it was and both
        /// object groups are hidden. ResetAnchors runs last so the container picks up the anchor
        /// value.
        /// </summary>
        public void Setup(JointMissionType mode)
        {
            if (mode == JointMissionType.Rally)
                _listsContainer.bottomAnchor.absolute = _rallyBottomAnchor;
            else if (mode == JointMissionType.Reinforce)
                _listsContainer.bottomAnchor.absolute = _reinforceBottomAnchor;

            _rallyObjects.ForEach(o => o.SetActive(mode == JointMissionType.Rally));
            _reinforceObjects.ForEach(o => o.SetActive(mode == JointMissionType.Reinforce));

            _listsContainer.ResetAnchors();
        }

        public void SetupDragger(MultiDragScrollView dragger, NScrollView verticalScrollView)
        {
            dragger.Setup(verticalScrollView, _horizontalScrollView, _verticalThreshold, _horizontalThreshold);
        }

        public void SwitchMode(RallyScreenSide side)
        {
            // Any other side value is ignored.
            if (side == RallyScreenSide.Ally)
                _listCenterOnChild.CenterOn(_attackerContainer.transform, false);
            else if (side == RallyScreenSide.Enemy)
                _listCenterOnChild.CenterOn(_defenderListContainer.transform, false);
        }


        /// <summary>
        /// Offsets both horizontal anchors of the defender list by one screen width in UI units;
        /// the pixel adjustment converts screen pixels to UI units. For example, an adjustment of
        /// 0.5 with a screen width of 1080 gives 540.
        /// </summary>
        private void OnEnable()
        {
            var adjustedScreenWidth = Mathf.FloorToInt(Screen.width*UIRoot.GetPixelSizeAdjustment(gameObject));
            _defenderListContainer.leftAnchor.absolute = adjustedScreenWidth;
            _defenderListContainer.rightAnchor.absolute = adjustedScreenWidth;
        }

        private void Start()
        {
            var adjustedScreenWidth = Mathf.RoundToInt(UIRoot.GetPixelSizeAdjustment(gameObject)*Screen.width);
            _defenderListContainer.leftAnchor.absolute = adjustedScreenWidth;
            _defenderListContainer.rightAnchor.absolute = adjustedScreenWidth;

            // The recentre handler is subscribed once here, while OnEnable only re-applies the
            // offset.
            _listCenterOnChild.onCenter += OnHorizontalListRecenter;
        }

        private void OnHorizontalListRecenter(GameObject centeredObject)
        {
            // A centred object that is neither container raises no event.
            if (centeredObject == _attackerContainer.gameObject) CurrentListChanged(RallyScreenSide.Ally);
            else if (centeredObject == _defenderListContainer.gameObject) CurrentListChanged(RallyScreenSide.Enemy);
        }
    }
}
