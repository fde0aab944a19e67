/*
 * Base display model for a report. It wraps the Report to expose its type, id, creation time and
 * checks on its runtime class. All other properties have protected setters and are filled by
 * subclasses such as EspionageReportViewInfo. Any property a subclass leaves unset stays null,
 * zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
	public class ReportViewInfo
	{
		public ReportViewInfo(Report report)
		{
			_report = report;
		}

		private readonly Report _report;
		/// <summary>
		/// These getters read the wrapped report each time instead of copying its values.
		/// </summary>
		public Report.ReportType Type { get { return _report.Type; } }
		public int ReportId { get { return _report.Id; } }
		public DateTime CreateTime { get { return _report.TimeCreatedUTC; } }

		public bool IsBattleReport { get { return _report is BattleReport; } }
		public bool IsEspionageReport { get { return _report is EspionageReport; } }
		public bool IsDefenderEspionageReport { get { return _report is DefenderEspionageReport; } }

		public GalaxyEntityViewInfo Player { get; protected set; }
		public GalaxyEntityViewInfo Enemy { get; protected set; }
		public ReportEntityId EnemyEntityId { get; protected set; }

		public bool IsAttacker { get; protected set; }
		public bool IsPlayerWin { get; protected set; }
		public int EnemyUserId { get; protected set; }
		public long EnemyPower { get; protected set; }

		public Resources TotalResources { get; protected set; }
		public Resources CapturedResources { get; protected set; }
		public Resources TotalDebris { get; protected set; }
		public Resources CapturedDebris { get; protected set; }

		public IEnumerable<UnitInfo> UserTotalUnits { get; protected set; }
		public IEnumerable<UnitInfo> UserDestroyedUnits { get; protected set; }

		public IEnumerable<UnitInfo> EnemyTotalUnits { get; protected set; }
		public IEnumerable<UnitInfo> EnemyDestroyedUnits { get; protected set; }

		/// <summary>
		/// Boost lists hold IBoostInfo so that report boosts can be shown through a shared
		/// interface.
		/// </summary>
		public IEnumerable<IBoostInfo> UserBoosts { get; protected set; }
		public IEnumerable<IBoostInfo> EnemyBoosts { get; protected set; }

		public ReportUnitsPower UserShipsPower { get; protected set; }
		public ReportUnitsPower UserTurretsPower { get; protected set; }

		public ReportUnitsPower EnemyShipsPower { get; protected set; }
		public ReportUnitsPower EnemyTurretsPower { get; protected set; }

		public IEnumerable<TechnologyInfo> UserTechs { get; protected set; }
		public IEnumerable<TechnologyInfo> EnemyTechs { get; protected set; }

		/// <summary>
		/// A null list yields an empty sequence. Select is deferred, so each enumeration creates
		/// new ReportBoostInfo objects.
		/// </summary>
		protected IEnumerable<IBoostInfo> GetBoosts(List<EntityInfo> entityInfos)
		{
			entityInfos = entityInfos ?? new List<EntityInfo>();
			var boostInfos = entityInfos.Select(i => new ReportBoostInfo(i)).Cast<IBoostInfo>();
			return boostInfos;
		}
	}
}
