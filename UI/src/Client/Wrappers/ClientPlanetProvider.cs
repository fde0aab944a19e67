using Game;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace Client.Wrappers
{
	public class ClientPlanetProvider : ClientBase
	{
		public UserPlanet UserPlanet { get { return User.Planets.Planet; } }

		public void SwitchToUserPlanet(bool clearQUATELORHistory, bool showUI = true)
		{
			// Switches the game scene to the local map; clearQUATELORHistory and showUI are passed
			// straight through.
			Core.MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode(clearQUATELORHistory, showUI);
		}
	}
}
