/*
 * Client IMissionHandler whose HandleMission ignores every flight, so no mission logic runs here.
 */
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Client.Context
{
	public sealed class ClientMissionHandler : IMissionHandler


	{
		public void HandleMission(Flight flight)
		{
		}

	}
}
