/*
 * Shows the selected unit as a rendered ship card in the shipyard. ShowUnit either changes the
 * state of the current card or, for a different unit, hides the old card and builds a new one from
 * a prefab. The new card gets the inspector settings for field of view, materials, timing and
 * easing. The previous unit is remembered so that the switch can be told whether the new ship is
 * larger. Disabling the view destroys the card, so the next ShowUnit builds a fresh card that is
 * shown instantly.
 */
using Core;
using Core.Resources.Dynamic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NFleetConstructionScreen.Views;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;
using DG.Tweening;
using Client.Helpers;


namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardUnitView : NFleetShipView
    {
        [SerializeField]
        private Material _lockedMaterial;

        [SerializeField]
        private Shader _bloomShader;

        [SerializeField]
        private float _normalFov;

        [SerializeField]
        private float _lockedFov;
        
        [SerializeField]
        private float _statsFov;

        [SerializeField]
        private float _switchTime;

        [SerializeField]
        private float _unlockTime;

        [SerializeField]
        private Color _statsTextureColor;

        [SerializeField]
        private float _shipRelativeDistance;

        [SerializeField]
        private Transform _dustParticles;
        
        [SerializeField]
        private Ease _unlockEase;

        [SerializeField]
        private Ease _switchShipEase;
            
        private ShipRenderedCard _unitCard;
        private UnitParams _currentUnit;

        
        public void ShowUnit(string unitId, ShipViewState state)
        {
            // A new card is needed when the unit changes or no card exists yet; for the same unit
            // only the card's state changes.
            if (unitId != ShipName || _unitCard == null)
                CreateUnitCard(unitId, state);
            else
                _unitCard.SetState(state);
            
            // ShipName is stored after the card is handled, so the comparison above uses the
            // previous unit.
            ShipName = unitId;
        }


        public void StartUnlock()
        {
            if (_unitCard != null)
                _unitCard.StartUnlockAnimation();
        }
        
        
        private void CreateUnitCard(string unitId, ShipViewState state)
        {
            // Must run once per switch, because it also records the new unit as the current one.
            bool isLarger = IsNewShipLarger(unitId);

            // The first card has nothing to transition from, so it is shown without animation.
            var shouldInitInstantly = _unitCard == null;
            
            if (!shouldInitInstantly)
            {
                // The old card's hide call depends on whether the incoming ship is larger.
                _unitCard.HideAndDestroy(!isLarger, false);
                _unitCard = null;
            }

            // Defence units get no dust particles; IsLarger passes the size comparison on to the
            // new card.
            var viewParams = new ShipCardParams()
            {
                StartState = state,
                
                LockedMaterial = _lockedMaterial,
                BloomShader = _bloomShader,
                
                NormalFov = _normalFov,
                LockedFov = _lockedFov,
                StatsFov = _statsFov,
                RelativeUnitDistance = _shipRelativeDistance,
                
                TextureColor = _statsTextureColor,

                DustParticles = _dustParticles,
                
                SwitchTime = _switchTime,
                SwitchShipEase = _switchShipEase,
                UnlockTime = _unlockTime,
                UnlockEase = _unlockEase,

                ShowDust = !UserPlanetHelper.IsDefenceUnit(unitId),
                IsLarger = isLarger
            };
            
            var app = MainApplication.Instance;
            var mainResources = app.MainResources;
            _unitCard = mainResources.GetAndCreate("CommonWidgets/WidgetShipRenderedCardShipyard").Instance
                .GetComponent<ShipRenderedCard>();
            
            // The card is parented under Layout before InitAndShow runs.
            NGUITools.AddInstanceChild(Layout, _unitCard.gameObject, -1);

            // The render provider is pointed at the new unit before the card uses it.
            RendererCardProvider.Setup(unitId);
            
            _unitCard.InitAndShow(RendererCardProvider, useDynamicPrefab: true,
                parentTransform: Layout.transform,
                widgetWindow: Window, textureFlip: UIBasicSprite.Flip.Nothing, cardParams: viewParams,
                showInstant: shouldInitInstantly, sceneAmbientChange: _sceneAmbientChange);
        }


        private bool IsNewShipLarger(string unitId)
        {
            var unitParams = GameParams.Instance.GetUnitParams(unitId);
            var result = false;
            
            if (_currentUnit != null)
            {
                // Size is compared by the Units value; with no previous unit, or with equal
                // values, the result is false.
                result = unitParams.Units > _currentUnit.Units;
            }

            _currentUnit = unitParams;
            
            return result;
        }

        
        private void OnDisable()
        {
            // _currentUnit is kept, so after re-enabling, the size comparison still uses the last
            // unit shown.
            if (_unitCard != null)
            {
                _unitCard.HideAndDestroy(false, true);
                _unitCard = null;
            }
        }
    }
}
