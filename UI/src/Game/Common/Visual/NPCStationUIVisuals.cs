/*
 * Drives the look of an NPC station: it scales the planet in and out through a BasicAnimator and
 * feeds a sun position to two materials. Init must run before the materials are used, because it
 * replaces both with private copies and assigns them to every main and sub renderer; a flag keeps
 * it to one run. Setup stores the sun's offset from the station. Update pushes that offset plus
 * the current position to both materials whenever the object has moved while the planet animator's
 * object is active.
 */
using Core.Versioning;
using Game.GlobalMode;
using Game.GlobalMode.Helpers;
using static Game.GlobalMode.MapVisualSettings;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;
using Core;

namespace Game.Common.Visual
{
    public class NPCStationUIVisuals : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _sunDelta = new Vector2(-2, 2);

        [SerializeField]
        private float _sunDeltaZ = -2;

        [SerializeField]
        private float _showTime = 0.45f;
        [SerializeField]
        private DG.Tweening.Ease _showEase = DG.Tweening.Ease.OutQuad;
        [SerializeField]
        private float _hideTime = 0.25f;
        [SerializeField]
        private DG.Tweening.Ease _hideEase = DG.Tweening.Ease.InQuad;

        [SerializeField]
        private BasicAnimator _planetScaleAnimator;

        public Renderer[] MainRenderers;
        public Renderer[] SubRenderers;
        public Material MainMaterial;
        public Material SubMaterial;

        private bool _changeStateInstantly;

        private Vector3 _lastPosition;

        private bool _isInited;

        private const float _sizeUiCoeff = 1;

        private bool _isShown;
        private bool IsShown
        {
            get { return _isShown; }
            set
            {
                // Setting the same state is skipped unless an instant change was asked for, so
                // calling ToggleVisibility with instantly set can snap a running animation to its
                // end value.
                if (_isShown == value && !_changeStateInstantly)
                    return;
                
                _isShown = value;
                if (_isShown)
                {
                    _planetScaleAnimator.AnimateSize(1, _changeStateInstantly ? 0 : _showTime, _showEase);
                }
                else
                {
                    _planetScaleAnimator.AnimateSize(0, _changeStateInstantly ? 0 : _hideTime, _hideEase, float.MinValue);
                }

                // The instant flag applies to one change only.
                _changeStateInstantly = false;
            }
        }

        public void Init()
        {
            if (_isInited) return;
            MainMaterial = new Material(MainMaterial);
            SubMaterial = new Material(SubMaterial);

            if(MainRenderers != null)
                for(int i = 0; i < MainRenderers.Length; i++)
                    MainRenderers[i].sharedMaterial = MainMaterial;
            if(SubRenderers != null)
                for(int i = 0; i < SubRenderers.Length; i++)
                    SubRenderers[i].sharedMaterial = SubMaterial;

            _isInited = true;
        }

        public void Setup(NpcStation npcStation)
        {
            _sunDelta = GlobalMapModeHelper.GetWorldPosition(npcStation.SolarId) - GlobalMapModeHelper.GetWorldPosition(npcStation.Id);
            _sunDelta *= _sizeUiCoeff;
            // x and y are cut toward zero (2.7 becomes 2, -2.7 becomes -2), and z is replaced by
            // the serialized depth.
            _sunDelta = new Vector3((int)_sunDelta.x, (int)_sunDelta.y, _sunDeltaZ);
            UpdateSunPosition();
        }

        public void ToggleVisibility(bool shouldBeShown, bool instantly)
        {
            _changeStateInstantly = instantly;
            IsShown = shouldBeShown;
        }

        /// <summary>
        /// Bypasses the IsShown setter, so no tween runs and the instant flag is left unchanged.
        /// </summary>
        public void HideInstantly()
        {
            _isShown = false;
            _planetScaleAnimator.SetSize(0);
        }

        private void Update()
        {
            if (!_planetScaleAnimator.gameObject.activeSelf)
                return;

            // Skips the material update while the object stands still; _lastPosition is refreshed
            // in UpdateSunPosition.
            if ((transform.position - _lastPosition).sqrMagnitude < float.Epsilon)
                return;

            UpdateSunPosition();
        }

        private void UpdateSunPosition()
        {
            Vector3 sunPosition = _sunDelta + transform.position;
            MainMaterial.SetVector("_WorldSpaceSunPos", new Vector4(sunPosition.x, sunPosition.y, sunPosition.z, 0f));
            SubMaterial.SetVector("_WorldSpaceSunPos", new Vector4(sunPosition.x, sunPosition.y, sunPosition.z, 0f));

            _lastPosition = transform.position;
        }

        /// <summary>
        /// Leaves the planet at zero size and marked hidden, so it is hidden when the object is
        /// enabled again.
        /// </summary>
        private void OnDisable()
        {
            HideInstantly();
        }
    }

}
