/*
 * One solar system with a string position, a radius, and its planets' positions, also as strings.
 */
using System.Collections.Generic;

namespace SA.Shared.Logic.Transferable.MapLogic.MakerModels
{
	public class MapSolarInfo
	{
		public string Position { get; set; }
		public float Radius { get; set; }

		public List<string> PlanetPositions { get; set; }
	}
}
