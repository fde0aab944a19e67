/*
 * Builds the technology comparison lists for a report. Battle reports split both sides into combat
 * and civil groups. Espionage reports fill only the left lists, and they show the enemy's
 * technologies. ParseTechs reduces each group to per-name boost totals, GetItemsParams marks
 * advantages against the other side, and power is summed from the raw technology lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens
{
	public class ReportTechnologiesViewModel : ViewModelBase<ReportViewParams>
	{
		private const string BattleHeaderLocale = "reportscreen_technologies_user";
		private const string EspionageHeaderLocale = "reportscreen_technologies_enemy";
		
		/// <summary>
		/// Boost types skipped when picking a technology's boost, so a BgColor entry never becomes
		/// the shown value.
		/// </summary>
		private static readonly HashSet<BoostTypes> BoostTypeExceptions = new HashSet<BoostTypes>
		{
			BoostTypes.BgColor
		};
		
		/// <summary>
		/// Group 1 captures an id's leading letters and the trailing digits are dropped, so ids
		/// like armor1 and armor2 share the name armor.
		/// </summary>
		private static readonly Regex TechNamePattern = new Regex(@"([a-zA-z]*)\d*");
		
		public List<ReportTechnologyItemParams> LeftCombatTechs { get; private set; }
		public List<ReportTechnologyItemParams> LeftCivilTechs { get; private set; }
		public List<ReportTechnologyItemParams> RightCombatTechs { get; private set; }
		public List<ReportTechnologyItemParams> RightCivilTechs { get; private set; }
		
		public long LeftCombatTechPower { get; private set; }
		public long LeftCivilTechPower { get; private set; }
		public long RightCombatTechPower { get; private set; }
		public long RightCivilTechPower { get; private set; }

		public string LeftHeaderLocale { get; private set; }

		public bool IsBattleReport
		{
			get {  return ViewParams.ReportInfo.IsBattleReport; }
		}

		protected override void OnActivated()
		{
			base.OnActivated();
			
			LeftCombatTechs = new List<ReportTechnologyItemParams>();
			RightCombatTechs = new List<ReportTechnologyItemParams>();

			CreateItemParams();
		}

		private void CreateItemParams()
		{
			var reportInfo = ViewParams.ReportInfo;

			if (reportInfo.IsBattleReport)
			{
				SetupBattleReport(reportInfo);
			}
			else if (reportInfo.IsEspionageReport)
			{
				SetupEspionageReport(reportInfo);
			}
		}
		
		private void SetupBattleReport(ReportViewInfo reportInfo)
		{
			LeftHeaderLocale = BattleHeaderLocale;
			
			var leftCombatTechs = new List<TechnologyInfo>();
			var leftCivilTechs = new List<TechnologyInfo>();
			
			var rightCombatTechs = new List<TechnologyInfo>();
			var rightCivilTechs = new List<TechnologyInfo>();

			// SplitTechs fills the given lists in place. User techs form the left side and enemy
			// techs the right.
			UserHelper.SplitTechs(reportInfo.UserTechs, leftCombatTechs, leftCivilTechs);
			UserHelper.SplitTechs(reportInfo.EnemyTechs, rightCombatTechs, rightCivilTechs);
			
			var leftCombatReportTechs = ParseTechs(leftCombatTechs);
			var leftCivilReportTechs = ParseTechs(leftCivilTechs);
			
			var rightCombatReportTechs = ParseTechs(rightCombatTechs);
			var rightCivilReportTechs = ParseTechs(rightCivilTechs);

			// Each side is compared against the same category of the other, so both sides mark
			// advantages from their own viewpoint.
			LeftCombatTechs = GetItemsParams(leftCombatReportTechs, rightCombatReportTechs);
			LeftCivilTechs = GetItemsParams(leftCivilReportTechs, rightCivilReportTechs);
			
			RightCombatTechs = GetItemsParams(rightCombatReportTechs, leftCombatReportTechs);
			RightCivilTechs = GetItemsParams(rightCivilReportTechs, leftCivilReportTechs);

			// Power uses the unparsed TechnologyInfo lists, not the boost totals.
			LeftCombatTechPower = (long)leftCombatTechs.Sum(UserHelper.GetTechnologyPower);
			LeftCivilTechPower = (long)leftCivilTechs.Sum(UserHelper.GetTechnologyPower);
			
			RightCombatTechPower = (long)rightCombatTechs.Sum(UserHelper.GetTechnologyPower);
			RightCivilTechPower = (long)rightCivilTechs.Sum(UserHelper.GetTechnologyPower);
		}

		private void SetupEspionageReport(ReportViewInfo reportInfo)
		{
			LeftHeaderLocale = EspionageHeaderLocale;
			
			var enemyCombatTechs = new List<TechnologyInfo>();
			var enemyCivilTechs = new List<TechnologyInfo>();
			
			UserHelper.SplitTechs(reportInfo.EnemyTechs, enemyCombatTechs, enemyCivilTechs);

			// User techs are parsed without splitting and serve as the comparison base for both
			// enemy categories.
			var userCombatReportTechs = ParseTechs(reportInfo.UserTechs);
			var enemyCombatReportTechs = ParseTechs(enemyCombatTechs);
			var enemyCivilReportTechs = ParseTechs(enemyCivilTechs);

			// Only left-side lists and powers are set here, with the enemy as their subject.
			LeftCombatTechs = GetItemsParams(enemyCombatReportTechs, userCombatReportTechs);
			LeftCivilTechs = GetItemsParams(enemyCivilReportTechs, userCombatReportTechs);

			LeftCombatTechPower = (long)enemyCombatTechs.Sum(UserHelper.GetTechnologyPower);
			LeftCivilTechPower = (long)enemyCivilTechs.Sum(UserHelper.GetTechnologyPower);
		}
		
		/// <summary>
		/// Resolves each technology to its game parameters by id and level, takes its name from the
		/// regex, and adds its first non-excluded boost to that name's total. A technology without
		/// a usable boost still adds its name, so it is listed without a percentage.
		/// </summary>
		private ReportTechnologies ParseTechs(IEnumerable<TechnologyInfo> technologies)
		{
			var reportTechnologies = new ReportTechnologies();
			var techParams = technologies.Select(t => GameParams.Instance.GetTechnology(t.Id, t.Level));

			foreach (var tech in techParams)
			{
				var match = TechNamePattern.Match(tech.Id);

				if (!match.Success || match.Groups.Count < 2)
					continue;

				var techName = match.Groups[1].Value;
				
				if (!reportTechnologies.TechNames.Contains(techName))
				{
					reportTechnologies.TechNames.Add(techName);
				}
				
				var boost = tech.TechBoosts
					.Where(b => !BoostTypeExceptions.Contains(b.Key))
					.Select(b => b.Value)
					.FirstOrDefault();

				if (boost == null)
					continue;
					
				if (!reportTechnologies.TechBoosts.ContainsKey(techName))
				{
					reportTechnologies.TechBoosts.Add(techName, 0);
				}

				// The boost counts only if it reads as a double; otherwise 0 is added. Example:
				// armor1 at 0.05 and armor2 at 0.05 give armor 0.10.
				reportTechnologies.TechBoosts[techName] += boost as double? ?? 0;
			}

			return reportTechnologies;
		}
		
		/// <summary>
		/// Makes one item per name of userTechs in first-seen order, passing the position as Index
		/// for row striping.
		/// </summary>
		private List<ReportTechnologyItemParams> GetItemsParams(ReportTechnologies userTechs, ReportTechnologies enemyTechs)
		{
			var itemParams = new List<ReportTechnologyItemParams>();
			
			for (var i = 0; i < userTechs.TechNames.Count; i++)
			{
				var techKey = userTechs.TechNames[i];
				double? boost = null;

				if (userTechs.TechBoosts.ContainsKey(techKey))
				{
					boost = userTechs.TechBoosts[techKey];
				}
				
				// A missing opponent entry counts as 0. Own 0.15 against 0.10 is an advantage,
				// 0.10 against no entry also is, and a name with no own boost never is.
				var enemyBoost = enemyTechs.TechBoosts.ContainsKey(techKey) ? enemyTechs.TechBoosts[techKey] : 0;
				var isAdvantage = boost.HasValue && boost > enemyBoost;
				
				itemParams.Add(new ReportTechnologyItemParams(techKey, boost, isAdvantage, i));
			}
			
			return itemParams;
		}

		/// <summary>
		/// One parsed side: names in first-seen order and summed boosts keyed by name. A name can
		/// be in TechNames without a TechBoosts entry.
		/// </summary>
		private class ReportTechnologies
		{
			public List<string> TechNames { get; } = new List<string>();
			public Dictionary<string, double> TechBoosts { get; } = new Dictionary<string, double>();
		}
	}
}
