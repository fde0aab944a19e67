/*
 * Converts flight targets between their stored info records and runtime objects, and gives both
 * target kinds a shared planet id. ToActual and ToInfo are inverses for player and NPC targets;
 * any other subtype throws NotSupportedException naming its type.
 */
using SA.Common;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public abstract class FlightTarget : IFlightTarget
	{
		private readonly PlanetId _planetId;

		protected FlightTarget(PlanetId planetId)
		{
			_planetId = planetId;
		}

		public PlanetId PlanetId => _planetId;
	}

	public static class FlightTargetExtensions
	{
		public static IFlightTarget ToActual(this FlightTargetInfo info)
		{
			switch (info)
			{
				case FlightPlayerTargetInfo playerTarget:
					return new PlayerTarget(playerTarget.PlanetId, playerTarget.UserId);
				case FlightNpcTargetInfo npcTarget:
					return new NpcTarget(npcTarget.PlanetId, npcTarget.NpcId);
				default:
					throw new System.NotSupportedException(info.GetType().FullName);
			}
		}

		public static FlightTargetInfo ToInfo(this IFlightTarget target)
		{
			switch (target)
			{
				// These cases pick the typed ToInfo overloads below, so each kind keeps its own
				// user or NPC id alongside the planet id.
				case PlayerTarget playerTarget:
					return playerTarget.ToInfo();
				case NpcTarget npcTarget:
					return npcTarget.ToInfo();
				default:
					throw new System.NotSupportedException(target.GetType().FullName);
			}
		}

		public static FlightPlayerTargetInfo ToInfo(this PlayerTarget playerTarget)
		{
			return new FlightPlayerTargetInfo {UserId = playerTarget.UserId}.SetInfo(playerTarget);
		}

		public static FlightNpcTargetInfo ToInfo(this NpcTarget npcTarget)
		{
			return new FlightNpcTargetInfo {NpcId = npcTarget.NpcId}.SetInfo(npcTarget);
		}

		/// <summary>
		/// Copies the planet id common to every FlightTarget and returns the same instance, so it
		/// chains after the object initializer.
		/// </summary>
		private static TInfo SetInfo<TInfo>(this TInfo info, FlightTarget flightTarget) where TInfo : FlightTargetInfo
		{
			info.PlanetId = flightTarget.PlanetId;
			return info;
		}
	}
}
