/*
 * Wraps an NpcInfo record as a galaxy entity that acts like a fixed, unowned planet. The
 * constructor copies the record's fields and derives a numeric UserId from the position.
 * SetDynamicInfo later refreshes only the changing fields, and ToNpcInfo rebuilds a record from
 * the current values. Ownership-related properties return constant answers, and the Can* checks
 * report NoUserOrNpc once the station is destroyed.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	public class NpcStation : GalaxyEntity, ISolarEntity
	{
		/// <summary>
		/// Display name per faction, used by both Name and UserName; a faction missing from this
		/// table makes those getters throw KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<NpcFaction, string> NpcNames = new Dictionary<NpcFaction, string>
	    {
	        {NpcFaction.Metal, "NPC_Metal"},
	        {NpcFaction.Polymer, "NPC_Polymer"},
	        {NpcFaction.Antimatter, "NPC_Antimatter"}
	    };

	    private readonly int _level;
	    private readonly NpcFaction _faction;
	    private readonly NpcType _npcType;
	    private readonly ushort _showingPriority;

		public NpcStation(NpcInfo npcInfo)
			: base(npcInfo.PlanetId)
		{
		    SolarId = npcInfo.SolarId;
			_level = npcInfo.Level;
			_faction = npcInfo.Faction;
		    _npcType = npcInfo.NpcType;
		    _showingPriority = npcInfo.ShowingPriority;

            PlanetId arrayCoord = GalaxyUtils.PlanetIdToArrayCoord(npcInfo.PlanetId.X, npcInfo.PlanetId.Y);
		    // UserId is the decimal digits of the array X followed by those of the array Y, e.g.
		    // array coordinate (95, 103) gives the string "95103" and so the number 95103.
		    UserId = int.Parse(arrayCoord.X.ToString() + arrayCoord.Y);

            UserPower = npcInfo.Score;
			Category = EntityCategory.NPC;
			DynamicTimeStamp = npcInfo.TimeStamp;
		    NpcId = npcInfo.NpcId;
		    HasStargate = false;
		    IsDestroyed = npcInfo.IsDestroyed;
		}

	    public PlanetId SolarId { get; protected set; }

	    public override string Name
		{
			get { return NpcNames[_faction]; }
		}

		public NpcFaction Faction
		{
			get { return _faction; }
		}

		public int Level
		{
			get { return _level; }
		}

	    public NpcType NpcType
	    {
	        get { return _npcType; }
	    }

	    public override sealed int UserId { get; set; }
		public override bool IsNpc { get { return true; } }
	    public Guid NpcId { get; private set; }

		public bool IsDestroyed { get; set; }

		public override string UserName
		{
			get { return NpcNames[_faction]; }
			// The name always comes from the faction, so any attempt to assign one throws.
			set { throw new NotSupportedException("Npc UserName can't be set"); }
		}

		public override long UserPower { get; set; }
		public override bool IsColonized { get { return false; } }
		public override bool IsEmpty { get { return false; } }
		public override bool CanBeColonized { get { return false; } }
		public override bool HasStargate { get; set; }
	    public override ushort ShowingPriority
	    {
	        get { return _showingPriority; }
	    }

	    public override GalaxyEntityFlights Flights
		{
			// An NPC carries no flights or mission handler here; reading Flights or MissionHandler
			// throws NotSupportedException.
			get { throw new NotSupportedException(); }
		}
		public override IMissionHandler MissionHandler { get { throw new NotSupportedException(); } }
		public override bool IsInCorporation { get { return false; } }

		/// <summary>
		/// Alias of NpcId, so setting it replaces the NPC's identifier.
		/// </summary>
		public override Guid ReportEntityId { get { return NpcId; } set { NpcId = value; } }

		/// <summary>
		/// Only time-varying fields are refreshed; faction, level, type, SolarId, position and
		/// showing priority keep their constructor values.
		/// </summary>
		public void SetDynamicInfo(NpcInfo info)
		{
			UserPower = info.Score;
			DynamicTimeStamp = info.TimeStamp;
			IsDestroyed = info.IsDestroyed;
		}

		public override GalaxyEntityInfo ToEntityInfo()
		{
			var staticInfo = new GalaxyEntityInfo
			{
				Id = Id,
				Name = Name,
				UserId = UserId,
				UserName = UserName,
				UserScore = UserPower
			};
			return staticInfo;
		}

		public override DynamicInfo ToDynamicInfo()
		{
			return ToNpcInfo();
		}

		/// <summary>
		/// UserId is not put in the record because the constructor recomputes it from PlanetId.
		/// </summary>
		public NpcInfo ToNpcInfo()
		{
			return new NpcInfo
			{
				PlanetId = Id,
			    SolarId = SolarId,
				Level = Level,
				Score = UserPower,
				Faction = Faction,
				NpcType = NpcType,
				TimeStamp = DynamicTimeStamp,
				ShowingPriority = _showingPriority,
				IsDestroyed = IsDestroyed,
				NpcId = NpcId
			};
		}

		public override bool IsAlly(User user)
		{
			return false;
		}

		/// <summary>
		/// Checks run in order: a null user gives Unknown before the destroyed state is examined;
		/// otherwise the user's FleetPower is compared with the NPC's power through IsScoreEqual,
		/// using the NpcPowerLimiter game parameter.
		/// </summary>
		public override Result CanBeAttacked(User user)
		{
			if (user == null)
			{
				return Result.Unknown;
			}

			if (IsDestroyed)
			{
				return Result.NoUserOrNpc;
			}

			return GalaxyPlanetUtils.IsScoreEqual(
				user.FleetPower,
				UserPower, Parameters.GameParameters.GameParams.Instance.NpcPowerLimiter);
		}

		/// <summary>
		/// The user argument is not used; only the destroyed state decides the result.
		/// </summary>
		public override Result CanBeShownAsMatch(User user)
		{
			if (IsDestroyed)
			{
				return Result.NoUserOrNpc;
			}

			return Result.CanDo;
		}

		public override Result CanBeSpied(User user)
		{
			if (IsDestroyed)
			{
				return Result.NoUserOrNpc;
			}

			return Result.CanDo;
		}

	    public override string ToString()
	    {
	        return $"NPC:{Id}:{NpcId}:{NpcType}";
	    }
	}
}
