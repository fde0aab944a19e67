/*
 * Two public fields: a client-loading flag and the client's time, with no serializer attributes.
 */
using System;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	public class DynamicMapCmdInfo
	{
		public bool OnClientLoading;
		public DateTime ClientTime;
	}
}
