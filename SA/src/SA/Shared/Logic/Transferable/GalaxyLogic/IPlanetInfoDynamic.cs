/*
 * Settable planet state: owner and corporation identity, shield, defeat and aggression times,
 * stargate presence, level and report id.
 */
using System;

namespace SA.Shared.Logic.Transferable.GalaxyLogic {
	public interface IPlanetInfoDynamic {
		int UserId { get; set; }

		string UserName { get; set; }

		int CorporationId { get; set; }

		string CorporationName { get; set; }

		string CorporationTag { get; set; }

		/// <summary>
		/// This type is fully qualified because only System is imported here.
		/// </summary>
		SA.Shared.Logic.Storable.Corporations.CorporationFlag CorporationFlag { get; set; }

		DateTime LastDefeatTimeStamp { get; set; }

		bool HasStargate { get; set; }

		DateTime ShieldDisableUTC { get; set; }

		DateTime LastAggressiveActionTime { get; set; }

        SA.Shared.Logic.Storable.Planet.PlanetShieldType ShieldType { get; set; }

        int MccLevel { get; set; }

        Guid ReportEntityId { get; set; }
    }
}
