/*
 * Galaxy description holding map settings, a string centre, a float radius and an enumerable of
 * solar systems.
 */
using System.Collections.Generic;

namespace SA.Shared.Logic.Transferable.MapLogic.MakerModels
{
	public class GalaxyInfo
	{
		public StaticMapSettings Settings { get; set; }
		public string GalaxyCenter { get; set; }
		public float GalaxyRadius { get; set; }

		public IEnumerable<MapSolarInfo> Solars { get; set; }
	}
}
