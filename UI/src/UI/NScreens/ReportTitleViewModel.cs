/*
 * Exposes a report's participants, type flags, enemy power and boosts to the title view, all read
 * live from the report info in the view parameters. It also builds the context menu and starts a
 * chat with the enemy user.
 */
using System.Collections.Generic;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Storable;
using UI.NScreens.NMccScreen.Model;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportTitleViewModel : ViewModelBase<ReportViewParams>
	{
		public GalaxyEntityViewInfo Player
		{
			get { return ReportInfo.Player; }
		}
		
		public GalaxyEntityViewInfo Enemy
		{
			get { return ReportInfo.Enemy; }
		}

		public bool IsAttacker
		{
			get { return ReportInfo.IsAttacker; }
		}

		public bool IsPlayerWin
		{
			get { return ReportInfo.IsPlayerWin; }
		}

		public bool IsBattleReport
		{
			get { return ReportInfo.IsBattleReport; }
		}

		public bool IsEspionage
		{
			// True both for the player's own espionage and for a detected enemy spy;
			// IsPlayerEspionage is true only for the former.
			get { return ReportInfo.IsEspionageReport || ReportInfo.IsDefenderEspionageReport; }
		}
		
		public bool IsPlayerEspionage
		{
			get { return ReportInfo.IsEspionageReport; }
		}

		public long EnemyPower
		{
			get { return ReportInfo.EnemyPower; }
		}
		
		public bool ShowContextMenuButton { get; private set; }
		
		public bool ShowEnemyBoosts
		{
			// Enemy boosts appear only in the player's own espionage reports and never for
			// pirates.
			get { return ReportInfo.IsEspionageReport && !ReportInfo.Enemy.IsPirate; }
		}
		
		public IEnumerable<IBoostInfo> EnemyBoosts
		{
			get { return ReportInfo.EnemyBoosts; }
		}

		private ReportViewInfo ReportInfo
		{
			get { return ViewParams.ReportInfo; }
		}
		
		private bool IsReportInFavorites
		{
			get {  return false; }
		}

		private bool CanAddToFavorites
		{
			get {  return false; }
		}

		private string AddToFavoritesText
		{
			get {  return IsReportInFavorites ? "reportscreen_option_remove_from_favorites" : "reportscreen_option_add_to_favorites"; }
		}

		public void ShowContextMenu(Vector3 position)
		{
			var options = new List<BaseContextMenuOption>();
			
			if (CanAddToFavorites)
			{
				options.Add(new ContextMenuOption(AddToFavoritesText, true, ToggleFavorites));
			}
			
			// For pirates the message option is unavailable, and because ShowDisabledOptions is
			// false it is not shown at all.
			options.Add(new ContextMenuOption("messenger_chat_contextmenu_pm", !Enemy.IsPirate, SendMessage));

			var parameters = new ContextMenuStandaloneWidget.Parameters(options.ToArray(), position)
			{
				Id = "ReportScreen",
				ShowDisabledOptions = false
			};

			QUATELORSystem.Instance.ShowContextMenu(parameters);
		}
		
		protected override void OnActivated()
		{
			base.OnActivated();

			// Evaluated once on activation, hiding the menu button for pirate enemies.
			ShowContextMenuButton = !ReportInfo.Enemy.IsPirate;
		}

		private void ToggleFavorites()
		{
			
		}
		
		private void SendMessage()
		{
			// Opens a conversation with the report's enemy user id.
			GameClient.Instance.ConversationsStarter.StartChatByUserId(ReportInfo.EnemyUserId);
		}
	}
}
