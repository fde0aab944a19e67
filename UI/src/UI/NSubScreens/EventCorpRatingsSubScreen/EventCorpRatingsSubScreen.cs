/*
 * Shows the corporation members' ratings for one event as a scrolling list. The view model asks
 * the events store to load the ratings and waits for the event source's refresh event. It then
 * rebuilds the pooled row data, subscribes to each row's clicks and publishes OnRatingsLoaded. The
 * view reacts by sizing the wrap content to ItemsData and swapping the loader for the list, and
 * rows are filled by index as the wrap content initializes them. Icon and info clicks on a row
 * open a context menu built from a fixed option array.
 */
using System.Collections.Generic;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions;
using Client;
using Client.Monitors;
using Client.Wrappers;
using QUATELOR.Common;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.SharedLogic.Transferable;
using UI.NScreens.LeagueScreen.Model;
using UI.NStandalones;
using UnityEngine;
using UI.NWidgets.V2;
using UI.NWidgets.V2.WidgetRatingListItemData;

namespace UI.NSubScreens.EventCorpRatingsSubScreen
{
    /// <summary>
    /// Binds the sub-screen to its view params type and reports EventCorpRatings as its screen
    /// type.
    /// </summary>
    public class EventCorpRatingsSubScreen : QUATELOR.Screens.QUATELORSubScreenMVVM<EventCorpRatingsSubScreenViewParams>
    {
        public override QUATELOR.Screens.ScreenType ScreenType
        {
            get { return QUATELOR.Screens.ScreenType.EventCorpRatings; }
        }
    }
    
    /// <summary>
    /// The view passes itself as the list parent to every row it activates, which is why it
    /// implements IListItemParent.
    /// </summary>
    public class EventCorpRatingsSubScreenView : ScreenViewBase<EventCorpRatingsSubScreenViewModel, EventCorpRatingsSubScreenViewParams>, NWrapContentBridge.IListItemParent
    {
        [SerializeField] private NWrapContent _wrapContent;
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private AlphaShowHideAnimationWidget _loaderAnimationWidget;
        [SerializeField] private AlphaShowHideAnimationWidget _wrapContentAnimationWidget;
        /// <summary>
        /// The four label colors come in pairs: rows whose data has IsCurrentEntity set use the
        /// Mine pair, and all other rows use the plain pair.
        /// </summary>
        [SerializeField] private Color _itemInfoTopLabelColor;
        [SerializeField] private Color _itemInfoBotLabelColor;
        [SerializeField] private Color _itemInfoTopLabelColorMine;
        [SerializeField] private Color _itemInfoBotLabelColorMine;

        /// <summary>
        /// The list starts empty and hidden behind the loader until RatingsLoaded publishes;
        /// FinishAnimation(true) applies this instantly.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            _wrapContent.MaxIndex = -1;
            _wrapContentAnimationWidget.Hide();
            _wrapContentAnimationWidget.FinishAnimation(true);

            _loaderAnimationWidget.Show();
            _loaderAnimationWidget.FinishAnimation(true);
        }

        private void RatingsLoaded()
        {
            // MaxIndex is the last valid index, so an empty list gives -1 and shows no items.
            _wrapContent.MaxIndex = ViewModel.ItemsData.Count - 1;
            // MaxIndex is set before these calls so the refresh only initializes rows whose
            // realIndex is inside the new ItemsData.
            _scrollView.OnContentRefreshed();
            _wrapContent.UpdateWrappedContent();

            _loaderAnimationWidget.Hide();
            _wrapContentAnimationWidget.Show();
        }

        protected override void Subscribe()
        {
            // Each handler added here has a matching removal in Unsubscribe, so repeated
            // activations do not stack handlers.
            ViewModel.OnRatingsLoaded.Subscribe(RatingsLoaded);
            _wrapContent.onInitializeItem += ItemInitializing;
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnRatingsLoaded.Del(RatingsLoaded);
            _wrapContent.onInitializeItem -= ItemInitializing;
        }

        /// <summary>
        /// realIndex indexes ItemsData, so it must stay below ItemsData.Count, which MaxIndex
        /// ensures.
        /// </summary>
        private void ItemInitializing(GameObject go, int wrapindex, int realIndex)
        {
            var itemView = go.GetComponent<WidgetRatingListItem>();
            EventUserRatingListItemData itemData = ViewModel.ItemsData[realIndex];
            // Activate comes before the color override, so the colors chosen here are applied
            // after the row has been set up with its data.
            itemView.Activate(itemData, this);
            itemView.SetInfoLabelColors(itemData.IsCurrentEntity ? _itemInfoTopLabelColorMine : _itemInfoTopLabelColor,
                itemData.IsCurrentEntity ? _itemInfoBotLabelColorMine : _itemInfoBotLabelColor);
        }
    }

    /// <summary>
    /// The model supplies EventsStore for loading and User for building the context menu options.
    /// </summary>
    public class EventCorpRatingsSubScreenViewModel : ViewModelBase<EventCorpRatingsSubScreenViewParams, EventsEventsMonitor>
    {
        /// <summary>
        /// Published once per completed rebuild of ItemsData, including a rebuild that ends with an
        /// empty list.
        /// </summary>
        public EventTrigger OnRatingsLoaded = new EventTrigger();
        /// <summary>
        /// Read by the view by row index. Entries are pooled objects that are released and reused
        /// on every rebuild, so a reference held past a rebuild may point at another user's data.
        /// </summary>
        public List<EventUserRatingListItemData> ItemsData = new List<EventUserRatingListItemData>();
        
        /// <summary>
        /// Reads through to ViewParams on every access, so once EventModelSourceDeactivated nulls
        /// the params field, every member here sees null.
        /// </summary>
        private Client.Wrappers.ClientEventsStore.EventModelSource EventModelSource => ViewParams.EventModelSource;
        private QUATELOR.Common.Pools.AutonomicDataPool<EventUserRatingListItemData>  _itemsDataPool =
            new QUATELOR.Common.Pools.AutonomicDataPool<EventUserRatingListItemData>();
        /// <summary>
        /// One shared instance of the private message option is reconfigured for each menu shown.
        /// </summary>
        private NStandalones.BaseContextMenuOption[] _contextMenuOptions = new NStandalones.BaseContextMenuOption[]
        {
            new SendPrivateMessageContextMenuOption()
        };
        /// <summary>
        /// Pooled items from an earlier activation are released before a fresh load; the data
        /// arrives through OnCorpMembersRatingsRefreshed.
        /// </summary>
        protected override void OnActivated()
        {
            // Stale rows are cleared before the request so the view cannot index data left over
            // from an earlier activation.
            ItemsData.Clear();
            _itemsDataPool.ReleaseUsedItems();
            // The results are not returned by this call; they arrive through
            // OnCorpMembersRatingsRefreshed, which is subscribed in Subscribe.
            Model.EventsStore.LoadCorpMembersRatings(EventModelSource);
        }

        protected override void OnDeactivated()
        {
            ItemsData.Clear();
            _itemsDataPool.ReleaseUsedItems();
        }

        protected override void Subscribe()
        {
            EventModelSource.OnDeactivated += EventModelSourceDeactivated;
            EventModelSource.OnCorpMembersRatingsRefreshed += CorpMembersRatingsLoaded;
        }

        protected override void Unsubscribe()
        {
            // The source can be nulled by EventModelSourceDeactivated, so unsubscribing is skipped
            // in that case.
            if (EventModelSource != null)
            {
                EventModelSource.OnDeactivated -= EventModelSourceDeactivated;
                EventModelSource.OnCorpMembersRatingsRefreshed -= CorpMembersRatingsLoaded;
            }
            // Pooled items keep their subscriptions until removed here, otherwise reused items
            // would call this view model twice.
            foreach (var itemData in ItemsData)
            {
                itemData.OnClicked.Del(RatingItemClicked);
                itemData.OnIconClicked.Del(RatingItemIconClicked);
                itemData.OnInfoClicked.Del(RatingItemInfoClicked);
            }
        }

        private void CorpMembersRatingsLoaded()
        {
            // Ignores refreshes after deactivation or once the event source is gone.
            if (!IsActive || EventModelSource == null)
            {
                return;
            }

            // Handlers are removed before the items go back to the pool, because Get may hand the
            // same objects out again below.
            foreach (var itemData in ItemsData)
            {
                itemData.OnClicked.Del(RatingItemClicked);
                itemData.OnIconClicked.Del(RatingItemIconClicked);
                itemData.OnInfoClicked.Del(RatingItemInfoClicked);
            }
            ItemsData.Clear();
            _itemsDataPool.ReleaseUsedItems();

            if (EventModelSource.RatingsForCorporationEventMembers != null)
            {
                foreach (DailyEventUser dailyEventUser in EventModelSource.RatingsForCorporationEventMembers)
                {
                    // Items are taken from the pool in rating order, so a row's index in ItemsData
                    // matches its position in the source list.
                    var userRatingListItemData = _itemsDataPool.Get();
                    userRatingListItemData.OnClicked.Subscribe(RatingItemClicked);
                    userRatingListItemData.OnIconClicked.Subscribe(RatingItemIconClicked);
                    userRatingListItemData.OnInfoClicked.Subscribe(RatingItemInfoClicked);
                    // The league id is turned into a level number and passed on as a string.
                    string leagueLevel = LeagueSettings.LeagueIdToLevel(dailyEventUser.LeagueId).ToString();
                    // Every item receives the same CorpMembersMyRatingsIndex from the source along
                    // with its own user.
                    userRatingListItemData.Setup(dailyEventUser, EventModelSource.CorpMembersMyRatingsIndex, leagueLevel);
                    ItemsData.Add(userRatingListItemData);
                }
            }

            // Published even when there are no ratings, so the loader is still swapped for the
            // (empty) list.
            OnRatingsLoaded.Publish();
        }

        /// <summary>
        /// The argument is ignored; clearing the params field makes the refresh guard and
        /// Unsubscribe skip a source that has gone.
        /// </summary>
        private void EventModelSourceDeactivated(ClientEventsStore.EventModelSource eventModelSource)
        {
            ViewParams.EventModelSource = null;
        }

        private void RatingItemClicked(IRatingListItemData itemData)
        {
        }

        /// <summary>
        /// Icon and info clicks both open the same menu anchored at the given marker.
        /// </summary>
        private void RatingItemIconClicked(IRatingListItemData itemData, Transform contextMenuMarker)
        {
            ShowContextMenu(itemData, contextMenuMarker);
        }

        private void RatingItemInfoClicked(IRatingListItemData itemData, Transform contextMenuMarker)
        {
            ShowContextMenu(itemData, contextMenuMarker);
        }

        private void ShowContextMenu(IRatingListItemData itemData, Transform contextMenuMarker)
        {
            SA.Shared.Logic.Modules.UserLogic.User modelUser = Model.User;
            // The option array is shared, so every menu reconfigures the same option instances for
            // the clicked item.
            var optionInfo = new ContextMenuOptionInfo(false, modelUser,
                itemData);

            foreach (BaseContextMenuOption contextMenuOption in _contextMenuOptions)
            {
                contextMenuOption.Setup(optionInfo);
            }

            // The menu Id joins a fixed prefix with the item Id. Options left disabled by Setup
            // are hidden, and the menu opens with its left pivot at the marker position.
            QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(_contextMenuOptions,
                contextMenuMarker.position)
            {
                Id = "SubScreenEventRatingItem" + itemData.Id,
                Pivot = UIWidget.Pivot.Left,
                ShowDisabledOptions = false
            });
        }
    }

    /// <summary>
    /// Holds the event source for the screen. The field is public and mutable because the view
    /// model sets it to null when the source deactivates.
    /// </summary>
    public class EventCorpRatingsSubScreenViewParams : QUATELOR.Screens.SubwindowScreenParameters
    {
        public EventCorpRatingsSubScreenViewParams(ClientEventsStore.EventModelSource eventModelSource)
        {
            EventModelSource = eventModelSource;
        }

        public ClientEventsStore.EventModelSource EventModelSource;
    }
}
