/*
 * Base map entity view with id, name, owner, corporation tag, score, stargate flag and last defeat
 * time. Every member is virtual, so PlanetInfo can route each one to its static or dynamic part.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	public class GalaxyEntityInfo
	{
		public virtual PlanetId Id { get; set; }
		public virtual string Name { get; set; }

		public virtual int UserId { get; set; }
		public virtual string UserName { get; set; }
		public virtual string CorporationTag { get; set; }

		public virtual long UserScore { get; set; }
		public virtual bool HasStargate { get; set; }

		public virtual DateTime LastDefeatTimeStamp { get; set; }
	}
}
