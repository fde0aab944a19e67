/*
 * Static planet data in which only the planet id and a cached position are serialized. Name,
 * visual type and showing priority are recomputed by EntityInfoStaticResolver on every read.
 * Equality and hashing use the planet id alone, so two instances that differ only in cached
 * position are equal.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;

namespace SA.Shared.Logic.Transferable.MapLogic
{
	[Serializable]
	[MessagePackObject]
	public sealed class PlanetInfoStatic
	{
		public PlanetInfoStatic() { }

		public PlanetInfoStatic(PlanetId planetId) => PlanetId = planetId;

		[Key(0)]
		public SharedVec2? CachedPosition { get; set; }

		[Key(1)]
		public PlanetId PlanetId { get; set; }

		/// <summary>
		/// Generates the position on first read and stores it in CachedPosition. That field is
		/// serialized, so a received copy does not generate the position again.
		/// </summary>
		[IgnoreMember]
		public SharedVec2 Position => CachedPosition ??= EntityInfoStaticResolver.GeneratePosition(PlanetId);

		[IgnoreMember]
		public string Name => EntityInfoStaticResolver.GenerateName(PlanetId);

		[IgnoreMember]
		public byte VisualType => EntityInfoStaticResolver.GenerateVisualType(PlanetId);

		[IgnoreMember]
		public ushort ShowingPriority => EntityInfoStaticResolver.GenerateShowingPriority();

		public override int GetHashCode() => PlanetId.GetHashCode();
		public override bool Equals(object obj) => obj is PlanetInfoStatic info && Equals(info);

		private bool Equals(PlanetInfoStatic other) => PlanetId.Equals(other.PlanetId);
	}
}
