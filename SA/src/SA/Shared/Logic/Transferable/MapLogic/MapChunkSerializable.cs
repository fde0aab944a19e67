/*
 * Holds the static planet records of one map chunk as a public array marked Serializable.
 */
using System;

namespace SA.Shared.Logic.Transferable.MapLogic
{
	[Serializable]
	public class MapChunkSerializable
	{
		public PlanetInfoStatic[] Planets;
	}
}
