using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	/// <summary>
	/// Something at a point of the galaxy map: a player's planet (GalaxyPlanet) or an NPC station.
	/// The position comes from the static map; owner, power and category are the dynamic part.
	/// </summary>
	public abstract class GalaxyEntity : IGalaxyEntity, IEntity
	{
		/// <summary>
		/// Answer to "can this user act on the entity". CanDo is the same value as Ok, so a check
		/// against either name accepts both.
		/// </summary>
		public enum Result
		{
			Unknown = 0,
			Ok = 1,
			CanDo = Ok,
			NoUserOrNpc = 2,
			Shield = 3,
			WeakUser = 4,
			StrongUser = 5,
			Ally = 6,
			Abandoned,
			EntityIsStronger,
			EntityIsWeaker,
			Failed,
			Owned,
			Unowned,
		}

		protected GalaxyEntity(PlanetId id)
		{
			Id = id;
		}

		public PlanetId Id { get; }

		public abstract string Name { get; }

		public SharedVec2 Position => EntityInfoStaticResolver.GeneratePosition(Id);

		public EntityCategory Category { get; set; }

		public DateTime DynamicTimeStamp { get; set; }

		public abstract int UserId { get; set; }

		public virtual bool IsNpc => false;

		public abstract string UserName { get; set; }

		public abstract long UserPower { get; set; }

		public abstract bool IsColonized { get; }

		public abstract bool IsEmpty { get; }

		public abstract bool CanBeColonized { get; }

		public abstract bool HasStargate { get; set; }

		public abstract ushort ShowingPriority { get; }

		public abstract GalaxyEntityFlights Flights { get; }

		public abstract IMissionHandler MissionHandler { get; }

		public abstract bool IsInCorporation { get; }

		public abstract Guid ReportEntityId { get; set; }

		public abstract GalaxyEntityInfo ToEntityInfo();

		public abstract DynamicInfo ToDynamicInfo();

		public abstract bool IsAlly(User user);

		public abstract Result CanBeAttacked(User user);

		public abstract Result CanBeShownAsMatch(User user);

		public abstract Result CanBeSpied(User user);
	}
}
