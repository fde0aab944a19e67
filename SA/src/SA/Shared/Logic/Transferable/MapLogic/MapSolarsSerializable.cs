/*
 * Galaxy centre and radius with every solar system's info, stored as public Serializable fields.
 */
using System;

namespace SA.Shared.Logic.Transferable.MapLogic
{
	[Serializable]
	public class MapSolarsSerializable
	{
		public SharedVec2 GalaxyCenter;
		public float GalaxyRadius;

		public SolarInfo[] SolarInfos;
	}
}
