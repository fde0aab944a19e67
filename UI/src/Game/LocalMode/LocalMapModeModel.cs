/*
 * Gives the game mode the inspector-assigned environment context holding the building and pipe
 * visuals, and finds the base screen on each access. The lifecycle methods are empty, but the game
 * mode still calls each of them in order.
 */
using Core;
using QUATELOR;
using QUATELOR.Screens;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Game.LocalMode.Behaviour.Buildings;

namespace Game.LocalMode
{
	public class LocalMapModeModel : MonoBehaviour
	{
        #region InspectorFields

		public BaseEnvironmentContext Context;

        #endregion

        

        /// <summary>
        /// The cast throws InvalidCastException if FindScreen returns another screen type, while a
        /// null result passes through; the game mode checks for null.
        /// </summary>
        public BaseScreen BaseScreen =>
            (BaseScreen)MainApplication.Instance.QUATELORSystem.FindScreen(ScreenType.Base);

		public void Init()
		{
		}

		public void Activate()
		{
		}

		public void Deactivate()
		{
		}

		public void Uninit()
		{
		}
	}
}
