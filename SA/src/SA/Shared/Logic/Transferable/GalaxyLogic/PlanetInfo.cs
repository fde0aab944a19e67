/*
 * Presents a planet on the map by joining a static part, which is derived from the planet id, with
 * a dynamic part holding owner, corporation, shield and timing state. The constructor creates both
 * parts and their setters are private, so the forwarding properties can use them without null
 * checks. Other properties forward to one part. For example, setting Id writes Static.PlanetId and
 * setting UserScore writes Dynamic.Score. SetInfo copies a GalaxyPlanet in through these same
 * forwarding properties.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	public class PlanetInfo : GalaxyEntityInfo, IPlanetInfoDynamic
	{

		public PlanetInfo()
		{
			Static  = new PlanetInfoStatic();
			Dynamic = new PlanetInfoDynamic();
		}
		public PlanetInfoStatic    Static  { get; private set; }
		public PlanetInfoDynamic   Dynamic { get; private set; }

		public override PlanetId Id
		{
			get => Static.PlanetId;
			set => Static.PlanetId = value;
		}

		/// <summary>
		/// Only the getter is overridden. Assigning Name, as SetInfo does, writes the inherited
		/// auto-property's storage, while reads still come from Static, which derives the name from
		/// the planet id.
		/// </summary>
		public override string Name => Static.Name;

		public byte VisualType => Static.VisualType;
		public ushort ShowingPriority => Static.ShowingPriority;

		public override int UserId
		{
			get => Dynamic.UserId;
			set => Dynamic.UserId = value;
		}

		public override string UserName
		{
			get => Dynamic.UserName;
			set => Dynamic.UserName = value;
		}

		/// <summary>
		/// Maps onto Dynamic.Score, the score field that PlanetInfoDynamic inherits from
		/// DynamicInfo.
		/// </summary>
		public override long UserScore
		{
			get => Dynamic.Score;
			set => Dynamic.Score = value;
		}

		public Guid ReportEntityId
		{
			get => Dynamic.ReportEntityId;
			set => Dynamic.ReportEntityId = value;
		}

		public int CorporationId
		{
			get => Dynamic.CorporationId;
			set => Dynamic.CorporationId = value;
		}

		public string CorporationName
		{
			get => Dynamic.CorporationName;
			set => Dynamic.CorporationName = value;
		}

		public override string CorporationTag
		{
			get => Dynamic.CorporationTag;
			set => Dynamic.CorporationTag = value;
		}
		public CorporationFlag CorporationFlag
		{
			get => Dynamic.CorporationFlag;
			set => Dynamic.CorporationFlag = value;
		}

		public override bool HasStargate
		{
			get => Dynamic.HasStargate;
			set => Dynamic.HasStargate = value;
		}

		public override DateTime LastDefeatTimeStamp
		{
			get => Dynamic.LastDefeatTimeStamp;
			set => Dynamic.LastDefeatTimeStamp = value;
		}

		public DateTime ShieldDisableUTC
		{
			get => Dynamic.ShieldDisableUTC;
			set => Dynamic.ShieldDisableUTC = value;
		}

		public DateTime LastAggressiveActionTime
		{
			get => Dynamic.LastAggressiveActionTime;
			set => Dynamic.LastAggressiveActionTime = value;
		}

		public PlanetShieldType ShieldType
		{
			get => Dynamic.ShieldType;
			set => Dynamic.ShieldType = value;
		}

		public DateTime TimeStamp
		{
			get => Dynamic.TimeStamp;
			set => Dynamic.TimeStamp = value;
		}

		public int MccLevel
		{
			get => Dynamic.MccLevel;
			set => Dynamic.MccLevel = value;
		}

		/// <summary>
		/// Returns at once for a null planet. UserScore takes the planet's UserPower and TimeStamp
		/// its DynamicTimeStamp. CorporationId, CorporationName, CorporationFlag, ReportEntityId
		/// and HasStargate keep their previous values.
		/// </summary>
		public void SetInfo(GalaxyPlanet planet)
		{
			if (planet is null) return;
			Id = planet.Id;
			Name = planet.Name;
			UserId = planet.UserId;
			UserName = planet.UserName;
			CorporationTag=planet.CorporationTag;
			UserScore = planet.UserPower;
			ShieldDisableUTC = planet.ShieldDisableUTC;
			LastAggressiveActionTime = planet.LastAggressiveActionTime;
			ShieldType = planet.ShieldType;
			TimeStamp = planet.DynamicTimeStamp;
			MccLevel = planet.MccLevel;
			LastDefeatTimeStamp = planet.LastDefeatTimeStamp;
		}
	}
}
