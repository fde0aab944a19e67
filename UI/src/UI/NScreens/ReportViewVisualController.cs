/*
 * Adjusts the report layout between the normal and espionage modes and keeps the espionage
 * resources block pinned in place each frame. Setup stores the mode, then re-anchors the fleet and
 * technology content, sets the spacer height and toggles the divider. Start subscribes
 * RepositionResources to the event trigger's late update, so the clamping runs after other updates
 * in every frame but acts only in espionage mode. HideFx forwards to each boost widget.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    public class ReportViewVisualController : MonoBehaviour
    {
        [SerializeField] private GameObject               _fleets                    = null;
        [SerializeField] private GameObject               _technologies                    = null;
        [SerializeField] private UIWidget                 _fleetContent              = null;
        [SerializeField] private UIWidget                 _techContent              = null;
        [SerializeField] private UIWidget                 _fleetTopSpacer            = null;
        [SerializeField] private GameObject               _espionageDivider          = null;
        [SerializeField] private int                      _espionageListOffset       = 0;
        [SerializeField] private int                      _spacerNormalHeight        = 0;
        [SerializeField] private int                      _spacerEspionageHieght     = 0;
        [SerializeField] private UIWidget                 _espionageResources        = null;
        [SerializeField] private Transform _resourcesTitlePivot = null;
        [SerializeField] private Transform _resourcesTopPivot = null;
        [SerializeField] private Transform _resourcesBottomPivot = null;
        [SerializeField] private MonoBehaviourEventTrigger _eventTrigger = null;
        [SerializeField] private List<FlightBoostsWidget> _boostWidgets = null;
        [SerializeField] private int                      _techRightNormalAnchor   = 0;
        [SerializeField] private int                      _techRightEspionageAnchor = 0;
        [SerializeField] private List<UIRect>             _techLeftContent = null;
        
        /// <summary>
        /// Written by Setup and read every frame by RepositionResources; it stays false until Setup
        /// runs.
        /// </summary>
        private bool _isEspionage  = false;
        
        /// <summary>
        /// The flag must be stored before SetupEspionageAnchors, which reads it rather than the
        /// argument.
        /// </summary>
        public void Setup(bool isEspionage)
        {
            _isEspionage  = isEspionage;
            SetupEspionageAnchors();
            _fleetTopSpacer.height         = isEspionage ? _spacerEspionageHieght : _spacerNormalHeight;
            _espionageDivider.SetActive(isEspionage);
        }

        public void HideFx()
        {
            _boostWidgets.ForEach(w => w.HideFx());
        }

        /// <summary>
        /// In espionage mode the fleet and technology content shifts left by _espionageListOffset,
        /// and the left technology content stretches to the full width (relative 1) instead of half
        /// (0.5), with its own absolute right offset.
        /// </summary>
        private void SetupEspionageAnchors()
        {
            _fleetContent.leftAnchor.absolute = _isEspionage ? _espionageListOffset : 0;
            _techContent.leftAnchor.absolute = _isEspionage ? _espionageListOffset : 0;

            foreach (var uiRect in _techLeftContent)
            {
                uiRect.rightAnchor.relative = _isEspionage ? 1 : 0.5f;
                uiRect.rightAnchor.absolute = _isEspionage ? _techRightEspionageAnchor : _techRightNormalAnchor;
            }
            
            // Anchor fields changed directly do not reposition widgets by themselves, so
            // UpdateAnchors is forced on every UIRect under both sections.
            var fleetWidgets = _fleets.GetComponentsInChildren<UIRect>().ToList();
            var techWidgets = _technologies.GetComponentsInChildren<UIRect>().ToList();
            fleetWidgets.ForEach(a => a.UpdateAnchors());
            techWidgets.ForEach(a => a.UpdateAnchors());
        }

        /// <summary>
        /// Clamps the resources block's world y to its title pivot, bounded above by the top pivot
        /// and below by the bottom pivot plus the block's height. Example: top 5, bottom 1 with a
        /// height offset of 0.5 gives a bottom of 1.5; a title at 6 is clamped to 5, and a title at
        /// 1 is raised to 1.5.
        /// </summary>
        private void RepositionResources()
        {
            if (!_isEspionage)
            {
                return;
            }

            var resourcesTransform = _espionageResources.transform;
            // The widget height is turned into a world-space vector so that it can be added to the
            // world y of a pivot.
            var offset = resourcesTransform.TransformVector(Vector3.up * _espionageResources.height);
            
            float topAnchor = _resourcesTopPivot.position.y;
            // When the bottom pivot is inactive there is no lower limit, and only the top clamp
            // can apply.
            float bottomAnchor = float.MinValue;
            if (_resourcesBottomPivot.gameObject.activeInHierarchy)
            {
                bottomAnchor = _resourcesBottomPivot.position.y + offset.y;
            }
            
            float titleAnchor = _resourcesTitlePivot.position.y;

            if (titleAnchor > topAnchor)
            {
                titleAnchor = topAnchor;
            }
            
            // The lower clamp runs last, so if the bottom limit ends up above the top limit, the
            // bottom limit wins.
            if (titleAnchor < bottomAnchor)
            {
                titleAnchor = bottomAnchor;
            }

            // Only the y coordinate changes; x and z keep the block's current world position.
            var newPos = _espionageResources.transform.position;
            newPos.y = titleAnchor;
            resourcesTransform.position = newPos;
        }

        private void Start()
        {
            _eventTrigger.OnLateUpdate += RepositionResources;
        }
    }
}
