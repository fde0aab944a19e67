/*
 * Describes a solar system keyed by its SolarId, with its planet ids, a radius rounded up to a
 * whole number, and a map position. The position is serialized once known; otherwise it is
 * generated from the id on first read. Equality and hashing use SolarId alone, so instances whose
 * planets or radius differ still compare equal.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.World.MapLogic;

namespace SA.Shared.Logic.Transferable.MapLogic
{
	[Serializable]
	[MessagePackObject]
	public sealed class SolarInfo : Modules.World.GalaxyLogic.IEntity
	{
		public SolarInfo()
		{
		}

		public SolarInfo(Modules.World.GalaxyLogic.PlanetId solarId, List<Modules.World.GalaxyLogic.PlanetId> planets, float radius)
		{
			SolarId = solarId;
			Planets = planets.ToArray();
			// For example, a radius of 3.2 becomes 4.
			Radius = (int)Math.Ceiling(radius);
		}
		
		public SolarInfo(Modules.World.GalaxyLogic.PlanetId solarId, Modules.World.GalaxyLogic.PlanetId[] planets, float radius)
		{
			SolarId = solarId;
			Planets = planets;
			Radius = (int)Math.Ceiling(radius);
		}

		[Key(0)]
		public SharedVec2? CachedPosition { get; set; }

		[IgnoreMember]
		public SharedVec2 Position
		{
			get
			{
				// The generated position is stored, so later reads and serialization reuse it.
				if (!CachedPosition.HasValue)
					CachedPosition = EntityInfoStaticResolver.GeneratePosition(SolarId);
				return CachedPosition.Value;
			}
		}

		[Key(1)]
		public Modules.World.GalaxyLogic.PlanetId SolarId { get; set; }

		[Key(2)]
		public Modules.World.GalaxyLogic.PlanetId[] Planets { get; set; }

		[Key(3)]
		public int Radius { get; set; }
		
		public void ResetPlanetsData()
		{
			Planets = null;
		}
		
		public override bool Equals(object obj)
		{
			return obj is SolarInfo o && Equals(o);
		}

		bool Equals(SolarInfo other)
		{
			return SolarId.Equals(other.SolarId);
		}

		public override int GetHashCode()
		{
			return SolarId.GetHashCode();
		}
	}
}
