/*
 * Builds the flat row list for an event leaderboard from the event model source in the view
 * params, using corporation rows for corporate events and user rows otherwise. On activation it
 * returns earlier row objects to their pools, fills RatingListData from the pools and subscribes
 * to each row's click events. A null entry is inserted as a header separator before every rank
 * that is a multiple of SeparateNumberOfEntries, and these nulls shift the list position of the
 * player's own entry. On deactivation the list is cleared, the pools are released and any context
 * menu is hidden. Icon and info clicks open a context menu, unless the row is the player's own
 * corporation, which opens the corporation ratings screen instead.
 */
namespace UI.NScreens.EventsScreen
{
	using System.Collections.Generic;
	using QUATELOR.Widgets;
	using Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions;
	using Client.ModelsProviders;
	using Client.Monitors;
	using static Client.Wrappers.ClientEventsStore;
	using QUATELOR;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Pools;
	using UI.NScreens.EventsScreen;
	using UI.NSubScreens.EventCorpRatingsSubScreen;
	using UI.NWidgets.V2;
	using QUATELOR.Screens;
	using QUATELOR.Widgets;
	using SA.Shared.Logic.Modules.UserLogic;
	using SA.Shared.Logic.Modules.UserLogic.Corporations;
	using SA.Shared.Logic.SharedLogic.Transferable;
	using UI.NStandalones;
	using UI.NScreens.LeagueScreen;
	using UI.NScreens.LeagueScreen.Model;
	using UI.NSubScreens.EventCorpRatingsSubScreen;
	using UI.NWidgets.V2.WidgetRatingListItemData;
	using UnityEngine;


	public class EventRatingsViewModel : ViewModelBase<EventRatingsViewParams, Client.Monitors.EventsEventsMonitor>
	{
		/// <summary>
		/// Counts the separators placed at or before the player's entry; OnActivated resets it to 0
		/// and then rebuilds it.
		/// </summary>
		private int _indexMineOffset;
		public int SeparateNumberOfEntries = 50;

		public List<IRatingListItemData> RatingListData = new List<IRatingListItemData>(501);
		
		private AutonomicDataPool<EventUserRatingListItemData> _poolRatingsUser = new AutonomicDataPool<EventUserRatingListItemData>(501);
		private AutonomicDataPool<EventCorpRatingListItemData> _poolRatingsCorp = new AutonomicDataPool<EventCorpRatingListItemData>(501);
		private BaseContextMenuOption[] _contextMenuOptions = { new SendPrivateMessageContextMenuOption() };

		public bool IsCorporate => EventModelSource.IsCorporate;
		public bool ContainsMyPosition => EventModelSource.MyRatingsIndex >= 0;
		/// <summary>
		/// True when the list is empty or its first row is a top-three entry; a leading separator
		/// (null) makes it false.
		/// </summary>
		public bool ContainsTopPosition => RatingListData.Count <= 0 || (RatingListData[0] != null && RatingListData[0].IsTop3);
		public bool HasEventPoints => EventModelSource.RankingInfo != null && EventModelSource.RankingInfo.Points > 0;
		/// <summary>
		/// Converts the source index into a list index by adding the separators that precede it.
		/// With SeparateNumberOfEntries 50 and the player at rank 75, only the separator before
		/// rank 50 counts, so IndexMine is MyRatingsIndex + 1.
		/// </summary>
		public int IndexMine => EventModelSource.MyRatingsIndex + _indexMineOffset;
		public int RatingLastPosition { get; private set; }
		private EventModelSource EventModelSource => ViewParams.EventModelSource;
		/// <summary>
		/// Exactly one of these two lists is non-null, chosen by IsCorporate, and each is read only
		/// on its own branch of OnActivated.
		/// </summary>
		private List<DailyEventUser> UserRatings => IsCorporate ? null : EventModelSource.RatingsForPersonalEvent;
		private List<DailyEventCorporation> CorporationRatings => IsCorporate ? EventModelSource.RatingsForCorporationEvent : null;



		public void ActivateFindMyPositionWidget(NFindMyPositionWidget positionWidget)
		{
			// Shows the corporation flag only for a corporate event when the user is in a
			// corporation; every other case shows the user.
			CorporationModule corporationModule = Model.User.Corporations;

			if (IsCorporate && corporationModule.InCorporation)
			{
				positionWidget.Activate(corporationModule.Flag);
			}
			else
			{
				positionWidget.Activate(Model.User);
			}
		}

		public void ReleasePools()
		{
			_poolRatingsUser.ClearPool();
			_poolRatingsCorp.ClearPool();
		}
		
		protected override void OnActivated()
		{
			_indexMineOffset = 0;
			
			_poolRatingsUser.ReleaseUsedItems();
			_poolRatingsCorp.ReleaseUsedItems();
			RatingListData.Clear();
			
			// отоброжаем лидеров корпораций (чемпионат)
			if (IsCorporate)
			{
				int indexSource = EventModelSource.MyRatingsIndex;
				
				// The bounds check leaves corporationMine null when MyRatingsIndex is -1 or past
				// the list, and no offset is then counted.
				DailyEventCorporation corporationMine	= indexSource >= 0 && indexSource <= CorporationRatings.Count - 1 ? CorporationRatings[EventModelSource.MyRatingsIndex] : null;

				foreach (DailyEventCorporation item in CorporationRatings)
				{
					// do header separator
					if (item.RankPosition >= SeparateNumberOfEntries && item.RankPosition % SeparateNumberOfEntries == 0)
					{
						if (corporationMine != null && corporationMine.RankPosition >= item.RankPosition)
						{
							_indexMineOffset++;
						}
						RatingListData.Add(null);
					}
					
					// do rating data item
					EventCorpRatingListItemData corporationRatingListData = _poolRatingsCorp.Get();
					corporationRatingListData.Setup(item, EventModelSource.RankingInfo.Id);
					RatingListData.Add(corporationRatingListData);
					
					corporationRatingListData.OnClicked		.Subscribe(OnRatingItemClicked);
					corporationRatingListData.OnIconClicked	.Subscribe(OnRatingItemIconClicked);
					corporationRatingListData.OnInfoClicked	.Subscribe(OnRatingItemInfoClicked);
				}
				
			}
			else // user rating
			{
				int indexSource = EventModelSource.MyRatingsIndex;
				
				// Same bounds rule as the corporate branch: an out-of-range index gives no
				// userMine and no offset.
				DailyEventUser userMine	= indexSource >= 0 && indexSource <= UserRatings.Count - 1 ? UserRatings[EventModelSource.MyRatingsIndex] : null;
				
				foreach (DailyEventUser item in UserRatings)
				{
					// do header separator
					if (item.RankPosition >= SeparateNumberOfEntries && item.RankPosition % SeparateNumberOfEntries == 0)
					{
						if (userMine != null && userMine.RankPosition >= item.RankPosition)
						{
							_indexMineOffset++;
						}
						RatingListData.Add(null);
					}
					
					// do rating data item
					EventUserRatingListItemData userRatingListItemData = _poolRatingsUser.Get();
					// The league name shown on a user row is the league level's enum name, looked
					// up from the entry's league id.
					string leagueName = LeagueSettings.LeagueIdToLevel(item.LeagueId).ToString();
					userRatingListItemData.Setup(item, EventModelSource.RankingInfo.Id, leagueName);
					RatingListData.Add(userRatingListItemData);

					userRatingListItemData.OnClicked		.Subscribe(OnRatingItemClicked);
					userRatingListItemData.OnIconClicked	.Subscribe(OnRatingItemIconClicked);
					userRatingListItemData.OnInfoClicked	.Subscribe(OnRatingItemInfoClicked);
				}
			}
			
			int lastIndex = RatingListData.Count;
			// Each null is added just before a row, so the last entry is always a row.
			// RatingLastPosition is that row's Rating plus one, or 0 when the list is empty.
			RatingLastPosition = lastIndex > 0 ? RatingListData[lastIndex - 1].Rating + 1 : 0;
		}
		
		protected override void OnDeactivated()
		{
			RatingListData.Clear();
			_poolRatingsUser.ReleaseUsedItems();
			_poolRatingsCorp.ReleaseUsedItems();
			QUATELORSystem.Instance.HideContextMenu(true);
		}

		protected override void Unsubscribe()
		{
			// Handlers are detached only from rows still held in RatingListData; separators are
			// skipped because they are null.
			foreach (IRatingListItemData item in RatingListData)
			{
				if (item == null)
				{
					continue;
				}
				item.OnClicked.Del(OnRatingItemClicked);
				item.OnIconClicked.Del(OnRatingItemIconClicked);
				item.OnInfoClicked.Del(OnRatingItemInfoClicked);
			}
		}

		private void OpenContextMenu(IRatingListItemData itemData, Transform contextMenuMarker)
		{
			User user = Model.User;
			ContextMenuOptionInfo optionInfo = new ContextMenuOptionInfo(IsCorporate, user, itemData);
			// The same option instances are reused on every open, so each call reconfigures them
			// for the clicked row before the menu is shown.
			foreach (BaseContextMenuOption item in _contextMenuOptions)
			{
				item.Setup(optionInfo);
			}

			// The menu Id joins a fixed prefix with the row's Id, so each row gets its own menu
			// Id.
			QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(_contextMenuOptions, contextMenuMarker.position)
			{
				Id = "EventRatingItem" + itemData.Id,
				Pivot = UIWidget.Pivot.Left,
				ShowDisabledOptions = false
			});
		}

		private void OnRatingItemIconClicked(IRatingListItemData itemData, Transform contextMenuMarker)
		{
			if (IsMyRatingItemClicked(itemData)) return;

			OpenContextMenu(itemData, contextMenuMarker);
		}

		private void OnRatingItemInfoClicked(IRatingListItemData itemData, Transform contextMenuMarker)
		{
			if (IsMyRatingItemClicked(itemData)) return;

			OpenContextMenu(itemData, contextMenuMarker);
		}

		private void OnRatingItemClicked(IRatingListItemData itemData)
		{
			// The result is ignored here; a plain click only navigates when the row is the
			// player's own corporation.
			IsMyRatingItemClicked(itemData);
		}

		private bool IsMyRatingItemClicked(IRatingListItemData itemData)
		{
			// Returns true only for the player's own row in a corporate event, after opening the
			// corporation ratings screen; user events always return false and so keep the context
			// menu.
			if (itemData.IsCurrentEntity && IsCorporate)
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.EventCorpRatings,
					new EventCorpRatingsSubScreenViewParams(EventModelSource));
				return true;
			}

			return false;
		}
	}
}
