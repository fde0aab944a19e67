/*
 * Shows one rendered ship card inside a layout object. ShowNext hides the current card, creates a
 * new card from the "CommonWidgets/WidgetShipRenderedCard" resource, parents it under the layout,
 * points the shared card provider at the ship id and starts the card's show animation. Clear hides
 * the current card and empties ShipName. Init can swap in a different provider before cards are
 * shown.
 */
using Core;
using Core.Resources.Dynamic;
using Game.Common.Visual;
using UI.NStandalones.Header;
using UI.NStandalones;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NFleetConstructionScreen.Utils;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;


namespace UI.NScreens.NFleetConstructionScreen.Views
{
    public class NFleetShipView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameObjectLayoutForShip = null;
        [SerializeField]
        private UIWidget _widgetWindow = null;
        [SerializeField]
        protected SceneAmbientChange _sceneAmbientChange = null;

        /// <summary>
        /// The field initializer means ShowNext works even when Init is never called.
        /// </summary>
        protected ShipRenderedCardProvider RendererCardProvider = new ShipRenderedCardProvider();

        public string ShipName { get; protected set; }

        protected GameObject Layout => _gameObjectLayoutForShip;

        protected UIWidget Window => _widgetWindow;

        public UI.NWidgets.ShipRenderedCard.ShipRenderedCard CurrentShipRenderedCard { get; protected set; }

        public void Init(ShipRenderedCardProvider rendererCardProvider = null)
        {
            // Passing null, or calling Init with no argument, replaces any earlier provider with a
            // new default one.
            RendererCardProvider = rendererCardProvider ?? new ShipRenderedCardProvider();
        }

        public void ShowNext(string shipId, bool fromRight, bool toAnimate = true, UIBasicSprite.Flip textureFlip = UIBasicSprite.Flip.Nothing)
        {
            if (CurrentShipRenderedCard != null)
            {
                // The outgoing card gets the inverse of fromRight, while the new card below gets
                // fromRight itself.
                CurrentShipRenderedCard.HideAndDestroy(!fromRight);
            }
            ShipName = shipId;

            var mainResources = MainApplication.Instance.MainResources;
            // A new card instance is created on every call. The earlier card is only hidden and
            // destroyed through HideAndDestroy.
            var result = mainResources.GetAndCreate("CommonWidgets/WidgetShipRenderedCard");
            var instance = result.Instance;
            CurrentShipRenderedCard = instance.GetComponent<UI.NWidgets.ShipRenderedCard.ShipRenderedCard>();

            NGUITools.AddInstanceChild(_gameObjectLayoutForShip, CurrentShipRenderedCard.gameObject);
            // One provider instance serves every card, so Setup switches it to the new ship before
            // the card reads it in InitAndShow.
            RendererCardProvider.Setup(shipId);

            CurrentShipRenderedCard.InitAndShow(RendererCardProvider, true, _gameObjectLayoutForShip.transform, toAnimate, fromRight, _widgetWindow, textureFlip, null, false, _sceneAmbientChange);
        }

        public void Clear(bool immediate = false)
        {
            if (CurrentShipRenderedCard != null)
            {
                CurrentShipRenderedCard.HideAndDestroy(immediate);
            }
            // CurrentShipRenderedCard still refers to the hidden card after this, so a later
            // ShowNext calls HideAndDestroy on it again.
            ShipName = string.Empty;
        }
    }
}
