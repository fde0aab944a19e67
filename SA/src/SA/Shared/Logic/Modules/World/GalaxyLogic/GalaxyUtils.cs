/*
 * Converts between planet ids, which may be negative, and array coordinates by adding or
 * subtracting the XBasis and YBasis offsets from Map.Settings, so Map.Settings must be assigned
 * before any call.
 */
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	public static class GalaxyUtils
	{
		/// <summary>
		/// Example with XBasis and YBasis of 100: planet id (-5, 3) becomes array coordinate (95,
		/// 103), and ArrayCoordToPlanetId reverses it.
		/// </summary>
		public static PlanetId PlanetIdToArrayCoord(short x, short y)
		{
			return new PlanetId
			{
				X = (short) (x + Map.Settings.XBasis),
				Y = (short) (y + Map.Settings.YBasis)
			};
		}

        public static PlanetId ArrayCoordToPlanetId(ushort x, ushort y)
		{
		    return ArrayCoordToPlanetId((int)x, (int)y);
		}

		public static PlanetId ArrayCoordToPlanetId(int x, int y)
		{
			return new PlanetId
			{
				X = (short) (x - Map.Settings.XBasis),
				Y = (short) (y - Map.Settings.YBasis)
			};
		}

		public static SharedVec2 ArrayCoordToPlanetCoord(float x, float y)
		{
			return new SharedVec2(x - Map.Settings.XBasis, y - Map.Settings.YBasis);
		}
	}
}
