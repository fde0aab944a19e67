/*
 * Planet states, NPC states and flight reports for a zoomed map view, serialized under keys 0 to
 * 2.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Reports.Flight;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class ZoomInfo
	{

		[Key(0)]
		public PlanetInfoDynamic[] PlanetDynamicInfos { get; set; }

		[Key(1)]
		public NpcInfo[] NpcInfos { get; set; }

		[Key(2)]
		public FlightReportInfo[] Flights { get; set; }
	}
}
