using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	/// <summary>
	/// A planet of the galaxy map: empty, or a player's base with its owner, corporation, shield
	/// and MCC level. The dynamic state travels as PlanetInfoDynamic.
	/// </summary>
	public class GalaxyPlanet : GalaxyEntity
	{
		private readonly GalaxyEntityFlights _flights = new GalaxyEntityFlights();

		public GalaxyPlanet(PlanetId id)
			: base(id)
		{
			Category = EntityCategory.Empty;
		}

		public override string Name => EntityInfoStaticResolver.GenerateName(Id);

		public override int UserId { get; set; }

		public override string UserName { get; set; }

		public override long UserPower { get; set; }

		public int CorporationId { get; set; }

		public string CorporationName { get; set; }

		public string CorporationTag { get; set; }

		public CorporationFlag CorporationFlag { get; set; }

		private DateTime _lastDefeatTimeStamp;

		private PlanetShieldType _shieldType;

		/// <summary>
		/// Raised when the shield type takes another value.
		/// </summary>
		public event Action<GalaxyPlanet, PlanetShieldType> OnShieldTypeChanged;

		/// <summary>
		/// Raised when the last defeat time takes another value.
		/// </summary>
		public event Action<GalaxyPlanet, DateTime> OnDefeatedTimeChanged;

		public DateTime LastDefeatTimeStamp
		{
			get { return _lastDefeatTimeStamp; }
			set
			{
				if (_lastDefeatTimeStamp == value)
				{
					return;
				}
				_lastDefeatTimeStamp = value;
				OnDefeatedTimeChanged?.Invoke(this, value);
			}
		}

		public override bool HasStargate { get; set; }

		public DateTime ShieldDisableUTC { get; set; }

		public DateTime LastAggressiveActionTime { get; set; }

		public PlanetShieldType ShieldType
		{
			get { return _shieldType; }
			set
			{
				if (_shieldType == value)
				{
					return;
				}
				_shieldType = value;
				OnShieldTypeChanged?.Invoke(this, value);
			}
		}

		public int MccLevel { get; set; }

		public override Guid ReportEntityId { get; set; }

		public string AvatarUrl { get; set; }

		public override bool IsColonized => UserId != 0;

		public override bool IsEmpty => !IsColonized;

		public override bool CanBeColonized => IsEmpty;

		public override ushort ShowingPriority => EntityInfoStaticResolver.GenerateShowingPriority();

		public override GalaxyEntityFlights Flights => _flights;

		/// <summary>
		/// Missions against a planet are handled by the user's logic context, not by the planet.
		/// </summary>
		public override IMissionHandler MissionHandler => null;

		public override bool IsInCorporation => CorporationId != 0;

		public bool IsShieldEnabled()
		{
			return ShieldType != PlanetShieldType.None && ShieldDisableUTC > SharedTime.Instance.Now;
		}

		/// <summary>
		/// A player stays an aggressor for the aggressor cooldown after the last aggressive action.
		/// </summary>
		public static bool IsAggressor(DateTime lastAggressiveActionTime)
		{
			return lastAggressiveActionTime != default(DateTime) &&
			       SharedTime.Instance.Now - lastAggressiveActionTime < GameParams.Instance.AggressorStatusCooldown;
		}

		public void UpdateLastDefeatedTimeStamp(DateTime time)
		{
			LastDefeatTimeStamp = time;
		}

		/// <summary>
		/// Marks the dynamic info as changed now.
		/// </summary>
		public void UpdateTimeStamp()
		{
			DynamicTimeStamp = SharedTime.Instance.Now;
		}

		public void UpdateCorporationInfo(IBasicCorporationInfo corporationInfo)
		{
			CorporationId = corporationInfo?.CorporationId ?? 0;
			CorporationName = corporationInfo?.Name;
			CorporationTag = corporationInfo?.Tag;
			CorporationFlag = corporationInfo?.Flag ?? default(CorporationFlag);
		}

		/// <summary>
		/// Clears the planet's state. With keepOwner the owner, power and corporation stay (a base
		/// that teleported away leaves its owner on record); the rest goes back to an empty planet.
		/// </summary>
		public void Reset(bool keepOwner)
		{
			if (!keepOwner)
			{
				UserId = 0;
				UserName = null;
				UserPower = 0;
				AvatarUrl = null;
				UpdateCorporationInfo(null);
			}

			LastDefeatTimeStamp = default(DateTime);
			HasStargate = false;
			ShieldDisableUTC = default(DateTime);
			LastAggressiveActionTime = default(DateTime);
			ShieldType = PlanetShieldType.None;
			MccLevel = 0;
			ReportEntityId = Guid.Empty;
		}

		public void SetDynamicInfo(PlanetInfoDynamic info)
		{
			UserId = info.UserId;
			UserName = info.UserName;
			UserPower = info.Score;
			DynamicTimeStamp = info.TimeStamp;
			CorporationId = info.CorporationId;
			CorporationName = info.CorporationName;
			CorporationTag = info.CorporationTag;
			CorporationFlag = info.CorporationFlag;
			LastDefeatTimeStamp = info.LastDefeatTimeStamp;
			HasStargate = info.HasStargate;
			ShieldDisableUTC = info.ShieldDisableUTC;
			LastAggressiveActionTime = info.LastAggressiveActionTime;
			ShieldType = info.ShieldType;
			MccLevel = info.MccLevel;
			ReportEntityId = info.ReportEntityId;
			AvatarUrl = info.AvatarUrl;
		}

		public PlanetInfoDynamic ToPlanetDynamicInfo()
		{
			return new PlanetInfoDynamic
			{
				PlanetId = Id,
				Score = UserPower,
				TimeStamp = DynamicTimeStamp,
				UserId = UserId,
				UserName = UserName,
				CorporationId = CorporationId,
				CorporationName = CorporationName,
				CorporationTag = CorporationTag,
				CorporationFlag = CorporationFlag,
				LastDefeatTimeStamp = LastDefeatTimeStamp,
				HasStargate = HasStargate,
				ShieldDisableUTC = ShieldDisableUTC,
				LastAggressiveActionTime = LastAggressiveActionTime,
				ShieldType = ShieldType,
				MccLevel = MccLevel,
				ReportEntityId = ReportEntityId,
				AvatarUrl = AvatarUrl
			};
		}

		public override GalaxyEntityInfo ToEntityInfo()
		{
			var info = new PlanetInfo();
			info.SetInfo(this);
			return info;
		}

		public override DynamicInfo ToDynamicInfo()
		{
			return ToPlanetDynamicInfo();
		}

		/// <summary>
		/// The user's own planet and the planets of the user's corporation members are allies.
		/// </summary>
		public override bool IsAlly(User user)
		{
			if (user == null || !IsColonized)
			{
				return false;
			}

			if (UserId == user.Id)
			{
				return true;
			}

			return IsInCorporation && user.Corporations != null && user.Corporations.InCorporation &&
			       user.Corporations.CorporationId == CorporationId;
		}

		/// <summary>
		/// Empty planets and allies cannot be attacked, nor can a shielded planet; otherwise the
		/// user's power must be in range of the owner's power.
		/// </summary>
		public override Result CanBeAttacked(User user)
		{
			if (user == null)
			{
				return Result.Unknown;
			}

			if (!IsColonized)
			{
				return Result.NoUserOrNpc;
			}

			if (IsAlly(user))
			{
				return Result.Ally;
			}

			if (IsShieldEnabled())
			{
				return Result.Shield;
			}

			return GalaxyPlanetUtils.IsScoreEqual(user.Power, UserPower);
		}

		public override Result CanBeShownAsMatch(User user)
		{
			return CanBeAttacked(user);
		}

		/// <summary>
		/// Any colonized planet that is not an ally can be spied on, shield or not.
		/// </summary>
		public override Result CanBeSpied(User user)
		{
			if (user == null)
			{
				return Result.Unknown;
			}

			if (!IsColonized)
			{
				return Result.NoUserOrNpc;
			}

			return IsAlly(user) ? Result.Ally : Result.Ok;
		}

		public override string ToString()
		{
			return $"Planet:{Id}:{UserId}:{UserName}";
		}
	}
}
