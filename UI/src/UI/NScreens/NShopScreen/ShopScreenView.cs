/*
 * Shows a scrollable list of items under two header tabs, Shop and Inventory, each filtered by one
 * of four category tabs. ShopScreenView keeps the header choice in _isShopShowed and the category
 * in ShopScreenViewParams. Tab callbacks and OnActivated go through handler methods into
 * ShowItems, which gathers items from InventoryHelper, sorts them, refreshes their counts and
 * hands them to the wrap content; its OnItemInitialize callback then fills each row. Item-acquired
 * visual events set the notification counters on the tabs, and in inventory mode they are released
 * for the category on screen. ShopScreenViewParams maps each category to its item types and keeps
 * ItemTypes in step with Category.
 */
namespace UI.NScreens.NShopScreen
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Linq;

    using Client.Base;
    using Client.Helpers;
    using Client.Wrappers;
    using QUATELOR.Common.NAnimation.Animated;
    using Core;
    using DG.Tweening;
    using QUATELOR.Localization;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Screens;
    using QUATELOR.Widgets;
    using QUATELOR.Widgets.WrapContent;
    using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using UnityEngine;
    using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

    public class ShopScreenView : ViewBase<ShopScreenViewModel, ShopScreenViewParams>, IScreenViewBase<ShopScreenViewParams>
    {
        #region inspector

        [SerializeField]
        protected AnimatedAlpha _msgNoItemsAlpha;

        [SerializeField]
        protected NAnimatedTab _shopTab;

        [SerializeField]
        protected NAnimatedTab _inventoryTab;

        [SerializeField]
        protected NAnimatedTab _resourcesTab;

        [SerializeField]
        protected NAnimatedTab _timeReduceTab;

        [SerializeField]
        protected NAnimatedTab _battleTab;

        [SerializeField]
        protected NAnimatedTab _investigationTab;

        [SerializeField]
        private NScrollView _scrollView;

        [SerializeField]
        private NWrapContent _wrapContent;

        [SerializeField]
        private UILabel _headerTabLabel;

        #endregion inspector

        /// <summary>
        /// Rows currently bound to the wrap content. OnItemInitialize reads them by real index, so
        /// ShowItems rebuilds this list before it sets MaxIndex and updates the content.
        /// </summary>
        private List<ItemStack> _currentItems = new List<ItemStack>();
        
        /// <summary>
        /// True while the Shop header is selected and false for Inventory. It picks the item
        /// source, the row filter, the header label and whether category counters show new items.
        /// It starts true, so shop mode applies until a header handler runs.
        /// </summary>
        private bool _isShopShowed = true;
        /// <summary>
        /// The current fade of the no-items message. It is kept so that a new fade can kill the old
        /// one before both write Alpha.
        /// </summary>
        private Tween _msgNoItemsTween;

        /// <summary>
        /// Tab group ids passed to NAnimatedTab. The tab ids inside these groups are the int values
        /// of HeaderTab and CategoryTab.
        /// </summary>
        private const string TabGroupMain = "ShopHeaderTabGroup";
        private const string TagGroupCategory = "ShopTabGroup";

        public event Action OnItemsInited;

        /// <summary>
        /// Rebuilds the current category past the early-return guard, with the same row filter as
        /// the active header: the shop lists items whose Cost is not zero, and the inventory lists
        /// items whose Count is above zero. The item argument is passed on only in inventory mode,
        /// where it replaces HighlightedItemId as the row to highlight and centre.
        /// </summary>
        public void ForceRefresh(ItemParams item = null)
        {
            if (_isShopShowed)
            {
                ShowItems(ViewParams.Category, info => info.Params.Cost != 0, true);
            }
            else
            {
                ShowItems(ViewParams.Category, info => info.Count > 0, true, item);
            }
        }

        public void HighlightedItemPurchased()
        {
            // Clearing the id stops later ShowItems calls from highlighting and centring that item
            // again.
            ViewParams.HighlightedItemId = null;
        }

        protected override void OnInitialized()
        {
            // Warms up all six tabs once, when the view is initialized, before any activation
            // switches them.
            _shopTab.WarmUp();
            _inventoryTab.WarmUp();
            _resourcesTab.WarmUp();

            _investigationTab.WarmUp();
            _battleTab.WarmUp();
            _timeReduceTab.WarmUp();
        }

        protected override void OnActivated(bool instantly)
        {
            // Selects both tab groups from the params. The header handler below then forces a
            // rebuild for the current category. The category handler after it passes that same
            // category unforced, so ShowItems returns early and only the analytics log remains.
            // For example, with Header Shop and Category Battle the list is built once by
            // ShopTabHandler, and BattleClickHandler only logs.
            NAnimatedTab.SwitchGroupTabToId(TabGroupMain, (int)ViewParams.Header);
            NAnimatedTab.SwitchGroupTabToId(TagGroupCategory, (int)ViewParams.Category);

            switch (ViewParams.Header)
            {
                case ShopScreenViewParams.HeaderTab.Shop:
                    ShopTabHandler();
                    break;
                case ShopScreenViewParams.HeaderTab.Inventory:
                    InventoryTabHandler();
                    break;
                default:
                    // Values other than the named headers throw here, while the tab-change
                    // callbacks ignore them.
                    throw new ArgumentOutOfRangeException();
            }

            switch (ViewParams.Category)
            {
                case ShopScreenViewParams.CategoryTab.Resources:
                    ResourcesClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Planet:
                    BonusesClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Battle:
                    BattleClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Speedups:
                    SpeedupsClickHandler();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnSetup(bool instantSetup)
        {
            base.OnSetup(instantSetup);

            // When coming back from a subscreen, the element closest to the centre is recorded
            // before ForceRefresh, because ShowItems resets the scroll position. Centring on it
            // afterwards returns the list to where it was.
            if (ViewParams.ShowType == QUATELORScreen.ShowType.BackFromSubscreen)
            {
                NWrapContent.IndexAndOffset indexAndOffset = _wrapContent.GetIndexAndOffsetOfClosestToCenterElement();
                ForceRefresh();
                _wrapContent.CenterOn(indexAndOffset, true);
            }
        }

        protected override void Subscribe()
        {
            // The tab callbacks and the wrap callback are always wired. The visual-event handlers
            // are wired only when a client with a user exists.
            NAnimatedTab.SubscribeToStateChange(TabGroupMain, OnHeaderTabChanged);
            NAnimatedTab.SubscribeToStateChange(TagGroupCategory, OnTabChanged);
            _wrapContent.onInitializeItem += OnItemInitialize;

            var clientController = GameClient.Instance;
            if (clientController?.User != null)
            {
                GameClient.Instance.User.VisualEvents.OnAddVisualEvent += OnVisualEventAdded;
                GameClient.Instance.User.VisualEvents.OnReleaseVisualEvent += OnVisualEventRemoved;
                GameClient.Instance.User.VisualEvents.OnReleaseVisualEvents += OnVisualEventsRemoved;
            }

            // Sets the tab counters right away instead of waiting for the first visual event.
            RefreshCounters();
        }

        protected override void Unsubscribe()
        {
            NAnimatedTab.UnsubscribeToStateChange(TabGroupMain, OnHeaderTabChanged);
            NAnimatedTab.UnsubscribeToStateChange(TagGroupCategory, OnTabChanged);
            _wrapContent.onInitializeItem -= OnItemInitialize;

            var clientController = GameClient.Instance;
            // Mirrors Subscribe: with no client user, no visual-event handlers were added, so the
            // method stops after removing the tab and wrap callbacks.
            if (clientController?.User == null)
            {
                return;
            }

            GameClient.Instance.User.VisualEvents.OnAddVisualEvent -= OnVisualEventAdded;
            GameClient.Instance.User.VisualEvents.OnReleaseVisualEvent -= OnVisualEventRemoved;
            GameClient.Instance.User.VisualEvents.OnReleaseVisualEvents -= OnVisualEventsRemoved;
        }

        /// <summary>
        /// Category click path. In the shop, only priced items are listed, as `ForceRefresh`
        /// lists them.
        /// </summary>
        private void ShowItems(ShopScreenViewParams.CategoryTab category, bool forced)
        {
            // Unforced calls for the category already shown return early in the overload below, so
            // clicking a tab that is already selected rebuilds nothing.
            if (_isShopShowed)
            {
                ShowItems(category, info => info.Params.Cost != 0, forced);
            }
            else
            {
                ShowItems(category, info => info.Count > 0, forced);
            }
        }

        /// <summary>
        /// Rebuilds _currentItems for the given category and refreshes the list UI. The steps run
        /// in this order: the guard, storing the category, the label and counters, releasing
        /// acquired events, collecting and sorting each type, refreshing counts, sizing the list,
        /// highlighting, and the no-items message.
        /// </summary>
        [SuppressMessage("Microsoft.ReSharper", "PossibleInvalidOperationException")]
        private void ShowItems(ShopScreenViewParams.CategoryTab category, Predicate<ItemStack> selector, bool forced = false, ItemParams possibleItem = null)
        {
            // A forced call always rebuilds, even when the category is the same one.
            if (!forced && ViewParams.Category == category)
            {
                return;
            }

            // Assigning through the Category setter recomputes ViewParams.ItemTypes, so the types
            // read next belong to the new category.
            ViewParams.Category = category;
            var types = ViewParams.ItemTypes;
            var localizeId = _isShopShowed ? "ShopScreen_TabShop" : "ShopScreen_TabMyItems";

            _headerTabLabel.text =  NLocaleSystem.GetString(localizeId);
            _currentItems.Clear();
            // Counters are refreshed only while the view is active in the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                RefreshCounters();
            }

            // In inventory mode, showing a category releases the item-acquired visual events for
            // each of its types.
            if (!_isShopShowed)
            {
                ClientDeferredEvents.ReleaseItemAcquiredVisualEvents(types);
            }

            // Types are handled one at a time. The Resource type takes its list from
            // InventoryHelper as a whole and does not apply selector. Other types are checked
            // against both their type and selector.
            foreach (ItemParams.ItemType type in types)
            {
                if (type == ItemParams.ItemType.Resource)
                {
                    var resourceTypes = new List<Resources.Type>
                                        {
                                            Resources.Type.Polymer,
                                            Resources.Type.Metal,
                                            Resources.Type.AM
                                        };
                    // Only Polymer, Metal and AM resource items are requested. Shop mode reads
                    // them from the shop, and inventory mode reads them from all of the user's
                    // items.
                    _currentItems = _isShopShowed ? InventoryHelper.GetResourceItemsOfType(resourceTypes, InventoryHelper.ItemsFrom.Shop, true) : InventoryHelper.GetResourceItemsOfType(resourceTypes, InventoryHelper.ItemsFrom.UserAllItems, false);
                }
                else
                {
                    // Shop mode reads from ItemsFrom.All, and inventory mode reads from the user's
                    // items.
                    List<ItemStack> items = _isShopShowed ? InventoryHelper.GetItemsByType(type, InventoryHelper.ItemsFrom.All) : InventoryHelper.GetItemsByType(type, InventoryHelper.ItemsFrom.UserAllItems, false);
                    foreach (ItemStack info in items)
                    {
                        // Each result is checked again against the loop's type. The selector drops
                        // rows that the header excludes, such as a zero-Cost item in the shop or a
                        // zero-Count item in the inventory.
                        if (info.Params.Type == type && selector(info))
                        {
                            _currentItems.Add(info);
                        }
                    }

                    // Sorts in ascending order: first by CustomItemStack.CompareTo when the left
                    // item is one, then by SortOrder, then by resource amounts, and last by
                    // Quantity. The sort runs after each type is added, so it covers every row
                    // gathered so far.
                    _currentItems.Sort((infoA, infoB) =>
                                       {
                                           var customStackA = infoA as CustomItemStack;
                                           var compare = 0;
                                           if (customStackA != null)
                                           {
                                               compare= customStackA.CompareTo(infoB);
                                               if (compare != 0)
                                               {
                                                   return compare;
                                               }
                                           }
                                           var sortOrderCompare = infoA.Params.SortOrder.CompareTo(infoB.Params.SortOrder);
                                           if (sortOrderCompare!=0)
                                           {
                                               return sortOrderCompare;
                                           }


                                           // An item's size is its largest single amount among
                                           // Metal, Polymer and AM.
                                           double costA = Math.Max(infoA.Params.Resources.Metal, Math.Max(infoA.Params.Resources.Polymer, infoA.Params.Resources.AM));
                                           double costB = Math.Max(infoB.Params.Resources.Metal, Math.Max(infoB.Params.Resources.Polymer, infoB.Params.Resources.AM));

                                           // When both items have some amount, an item with Metal
                                           // goes before one without. The same test follows for
                                           // Polymer and then for AM, and only after that does the
                                           // larger single amount decide. For example, if A has
                                           // Metal 100 and B has only Polymer 500, A comes first
                                           // even though B's amount is larger.
                                           if (costA > 0 && costB > 0)
                                           {
                                               if (infoA.Params.Resources.Metal > 0)
                                               {
                                                   if (infoB.Params.Resources.Metal <= 0)
                                                   {
                                                       return -1;
                                                   }
                                               }

                                               if (infoA.Params.Resources.Metal <= 0)
                                               {
                                                   if (infoB.Params.Resources.Metal > 0)
                                                   {
                                                       return 1;
                                                   }
                                               }

                                               if (infoA.Params.Resources.Polymer > 0)
                                               {
                                                   if (infoB.Params.Resources.Polymer <= 0)
                                                   {
                                                       return -1;
                                                   }
                                               }

                                               if (infoA.Params.Resources.Polymer <= 0)
                                               {
                                                   if (infoB.Params.Resources.Polymer > 0)
                                                   {
                                                       return 1;
                                                   }
                                               }

                                               if (infoA.Params.Resources.AM > 0)
                                               {
                                                   if (infoB.Params.Resources.AM <= 0)
                                                   {
                                                       return -1;
                                                   }
                                               }

                                               if (infoA.Params.Resources.AM <= 0)
                                               {
                                                   if (infoB.Params.Resources.AM > 0)
                                                   {
                                                       return 1;
                                                   }
                                               }

                                               return costA.CompareTo(costB);
                                           }

                                           // Items with no resource amount sort before items that
                                           // have some. Between two items with no amount, the
                                           // lower Quantity comes first.
                                           if (costA > 0 && costB <= 0)
                                           {
                                               return 1;
                                           }

                                           if (costA <= 0 && costB > 0)
                                           {
                                               return -1;
                                           }

                                           return infoA.Params.Quantity.CompareTo(infoB.Params.Quantity);
                                       });
                }
            }

            // Counts are read fresh from the real stacks, so the rows show current numbers.
            UpdateItemsCounts();
            int maxIndex = _currentItems.Count - 1;
            var isLess = maxIndex < 0;
            // MaxIndex is clamped to 0 for an empty list, which still leaves one slot, and
            // OnItemInitialize gives that slot a null stack. For example, 0 items give maxIndex -1
            // and MaxIndex 0, while 5 items give MaxIndex 4.
            _wrapContent.MaxIndex = isLess ? 0 : maxIndex;
            _scrollView.ResetPosition();

            // The target is the row matching HighlightedItemId when that id is set, and -1
            // otherwise. A non-null possibleItem replaces it. The result is also -1 when no shown
            // row has the id.
            int highLightedItemIndex = !string.IsNullOrEmpty(ViewParams.HighlightedItemId) ? _currentItems.FindIndex(item => item.Params.Id == ViewParams.HighlightedItemId) : -1;
            if (possibleItem != null)
            {
                highLightedItemIndex = _currentItems.FindIndex(item => item.Params.Id == possibleItem.Id);
            }
            // A row that is found gets flagged and centred. Otherwise every row's highlight flag
            // is cleared and the scroll view is told that the content changed.
            if (highLightedItemIndex >= 0)
            {
                _currentItems[highLightedItemIndex].IsHighlighted = true;
                _wrapContent.CenterOn(highLightedItemIndex, true, 0);
            }
            else
            {
                _currentItems.ForEach(item => item.IsHighlighted = false);
                _scrollView.OnContentRefreshed();
            }

            _wrapContent.UpdateWrappedContent();

            // The no-items message fades in over 0.1 s only in inventory mode with no rows. In
            // every other case it fades to zero and is deactivated when the fade completes. Any
            // running fade is killed first, so two tweens never write Alpha at the same time.
            if (!_isShopShowed)
            {
                if (_currentItems.Count == 0)
                {
                    _msgNoItemsAlpha.gameObject.SetActive(true);
                    if (_msgNoItemsTween != null)
                    {
                        _msgNoItemsTween.Kill();
                    }

                    _msgNoItemsTween = DOTween.To(x => _msgNoItemsAlpha.Alpha = x, _msgNoItemsAlpha.Alpha, 1, 0.1f)
                                              .SetAutoKill();
                } else {
                    if (_msgNoItemsTween != null)
                    {
                        _msgNoItemsTween.Kill();
                    }

                    _msgNoItemsTween = DOTween.To(x => _msgNoItemsAlpha.Alpha = x, _msgNoItemsAlpha.Alpha, 0, 0.1f)
                                              .OnComplete(() => _msgNoItemsAlpha.gameObject.SetActive(false))
                                              .SetAutoKill();
                }
            } else {
                if (_msgNoItemsTween != null) {
                    _msgNoItemsTween.Kill();
                }

                _msgNoItemsTween = DOTween.To (x => _msgNoItemsAlpha.Alpha = x, _msgNoItemsAlpha.Alpha, 0, 0.1f)
                                          .OnComplete (() => _msgNoItemsAlpha.gameObject.SetActive (false))
                                          .SetAutoKill ();
            }
        }

        /// <summary>
        /// Copies Count from the matching real stack onto each listed stack. Resource items look up
        /// the shop resource stack, and other items look up the regular one. A row with no real
        /// stack keeps its current Count.
        /// </summary>
        private void UpdateItemsCounts()
        {
            for (var i = 0; i < _currentItems.Count; i++)
            {
                var stack = _currentItems[i];
                var realStack = stack.Params.Type == ItemParams.ItemType.Resource ? InventoryHelper.GetRealShopResourceItemStack(stack.Params, true) : InventoryHelper.GetRealItemStack(stack.Params);
                if (realStack != null)
                {
                    stack.Count = realStack.Count;
                }
            }
        }

        /// <summary>
        /// Binds one wrap-content row. A real index past the end gets a null stack, and the
        /// last-row flag is true only for index Count - 1. So with an empty list, the single slot
        /// is neither filled nor marked as last.
        /// </summary>
        private void OnItemInitialize(GameObject go, int wrapIndex, int realIndex)
        {
            var count = _currentItems.Count;
            var lastItem = realIndex >= count;
            ItemStack current = lastItem ? null : _currentItems[realIndex];
            var shopItem = go.GetComponent<NShopItem>();
            shopItem.Init(current, _isShopShowed, realIndex == count - 1);
        }

        /// <summary>
        /// Sends the category tab id to its handler. Ids that match no listed tab are ignored.
        /// </summary>
        private void OnTabChanged(int tabIndex, bool isSelected)
        {
            switch ((ShopScreenViewParams.CategoryTab)tabIndex)
            {
                case ShopScreenViewParams.CategoryTab.Battle:
                    BattleClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Planet:
                    BonusesClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Resources:
                    ResourcesClickHandler();
                    break;
                case ShopScreenViewParams.CategoryTab.Speedups:
                    SpeedupsClickHandler();
                    break;
            }
        }

        /// <summary>
        /// Sends the header tab id to its handler. Each handler forces a rebuild of the current
        /// category.
        /// </summary>
        private void OnHeaderTabChanged(int tabIndex, bool isSelected)
        {
            switch ((ShopScreenViewParams.HeaderTab)tabIndex)
            {
                case ShopScreenViewParams.HeaderTab.Shop:
                    ShopTabHandler();
                    break;
                case ShopScreenViewParams.HeaderTab.Inventory:
                    InventoryTabHandler();
                    break;
            }
        }

        /// <summary>
        /// Only item-acquired events are handled. In shop mode, or when the item type is outside
        /// the category on screen, only the counters are updated. In inventory mode with the type
        /// on screen, the event is released at once and the counters are not refreshed here.
        /// </summary>
        private void OnVisualEventAdded(BaseVisualEvent visualEvent)
        {
            var itemVisualEvent = visualEvent as ItemAcquiredVisualEvent;
            if (itemVisualEvent == null)
            {
                return;
            }

            bool activeTab = ViewParams.ItemTypes.Any(itemType => itemType == itemVisualEvent.ItemType);
            if (_isShopShowed || !activeTab)
            {
                RefreshCounters();
            }

            if (!_isShopShowed && activeTab)
            {
                ClientDeferredEvents.ReleaseItemAcquiredVisualEvents(((ItemAcquiredVisualEvent)visualEvent).ItemType);
            }
        }

        private void OnVisualEventRemoved(BaseVisualEvent visualEvent)
        {
            if (visualEvent is ItemAcquiredVisualEvent)
            {
                RefreshCounters();
            }
        }

        /// <summary>
        /// A batch refreshes the counters once, at its first item-acquired event, and then stops
        /// scanning.
        /// </summary>
        private void OnVisualEventsRemoved(List<BaseVisualEvent> visualEvents)
        {
            foreach (var baseVisualEvent in visualEvents)
            {
                if (baseVisualEvent is ItemAcquiredVisualEvent)
                {
                    RefreshCounters();
                    break;
                }
            }
        }

        private void RefreshCounters()
        {
            // The inventory tab always shows the total count of acquired items. Category tabs show
            // their own counts only in inventory mode and are zeroed in shop mode.
            // _investigationTab holds Planet and _timeReduceTab holds Speedups.
            _inventoryTab.NotificationCounter.Set(ClientDeferredEvents.GetInventoryItemsAcquiredCount(), 1f);
            if (_isShopShowed)
            {
                _resourcesTab.NotificationCounter.Set(0, 0f);
                _battleTab.NotificationCounter.Set(0, 0f);
                _investigationTab.NotificationCounter.Set(0, 0f);
                _timeReduceTab.NotificationCounter.Set(0, 0f);
            }
            else
            {
                _resourcesTab.NotificationCounter.Set(GetNewItemsCount(ShopScreenViewParams.CategoryTab.Resources), 0f);
                _battleTab.NotificationCounter.Set(GetNewItemsCount(ShopScreenViewParams.CategoryTab.Battle), 0f);
                _investigationTab.NotificationCounter.Set(GetNewItemsCount(ShopScreenViewParams.CategoryTab.Planet), 0f);
                _timeReduceTab.NotificationCounter.Set(GetNewItemsCount(ShopScreenViewParams.CategoryTab.Speedups), 0f);
            }
        }

        /// <summary>
        /// Sums acquired counts over the category's types from the fixed table rather than from the
        /// current ItemTypes, so it also serves tabs that are not on screen. Unknown gives an empty
        /// list and a count of 0.
        /// </summary>
        private int GetNewItemsCount(ShopScreenViewParams.CategoryTab category)
        {
            var types = ViewParams.GetItemTypes(category);
            var count = types.Sum(ClientDeferredEvents.GetInventoryItemsAcquiredCount);
            return count;
        }

        private void ShopTabHandler()
        {
            // The mode is set before the rebuild because ShowItems reads _isShopShowed for the
            // source, the filter and the label. Forcing is needed because the category does not
            // change.
            _isShopShowed = true;
            ShowItems(ViewParams.Category, true);

            MainApplication.Instance.Analytics.UI.LogTab("Shop");
        }

        private void SpeedupsClickHandler()
        {
            // The call is unforced, so clicking the category already on screen only logs.
            ShowItems(ShopScreenViewParams.CategoryTab.Speedups, false);

            MainApplication.Instance.Analytics.UI.LogTab("Speedups");
        }

        private void ResourcesClickHandler()
        {
            ShowItems(ShopScreenViewParams.CategoryTab.Resources, false);

            MainApplication.Instance.Analytics.UI.LogTab("Resources");
        }

        private void BattleClickHandler()
        {
            ShowItems(ShopScreenViewParams.CategoryTab.Battle, false);

            MainApplication.Instance.Analytics.UI.LogTab("Battle");
        }

        private void BonusesClickHandler()
        {
            ShowItems(ShopScreenViewParams.CategoryTab.Planet, false);

            MainApplication.Instance.Analytics.UI.LogTab("Bonuses");
        }

        private void InventoryTabHandler()
        {
            // Switches to inventory mode and forces a rebuild with the Count > 0 filter, without a
            // highlight override.
            _isShopShowed = false;
            ShowItems(ViewParams.Category, info => info.Count > 0, true);

            MainApplication.Instance.Analytics.UI.LogTab("Inventory");
        }

        /// <summary>
        /// The explicit interface members forward to the base view, so the screen system drives
        /// this view through the base lifecycle.
        /// </summary>
        void IScreenViewBase<ShopScreenViewParams>.Activate(ShopScreenViewParams parameters, bool immediately)
        {
            base.Activate(parameters, immediately);
        }

        void IScreenViewBase<ShopScreenViewParams>.Deactivate(bool immediately)
        {
            base.Deactivate(immediately);
        }

        void IScreenViewBase<ShopScreenViewParams>.Initialize()
        {
            base.Initialize();
        }

        void IScreenViewBase<ShopScreenViewParams>.Deinitialize()
        {
            base.Deinitialize();
        }
    }

    /// <summary>
    /// Adds no members; the view and ShopScreenViewParams hold all the state.
    /// </summary>
    public class ShopScreenViewModel : ViewModelBase<ShopScreenViewParams>
    {
    }

    [Serializable]
    public class ShopScreenViewParams : UI.NScreens.NLocalMapScreen.BaseScreenParameters
    {
        /// <summary>
        /// The fixed category-to-item-types table. GetItemTypes copies from it and GetCategory
        /// searches it in reverse. A type listed in no entry maps to Unknown.
        /// </summary>
        private static readonly Dictionary<CategoryTab, ItemParams.ItemType[]> CategoryItemTypes = new Dictionary<CategoryTab, ItemParams.ItemType[]>
                                                                                                 {
                                                                                                     {CategoryTab.Resources, new[] { ItemParams.ItemType.Resource, ItemParams.ItemType.GasBalloon }},
                                                                                                     {CategoryTab.Planet, new[] {ItemParams.ItemType.Base, ItemParams.ItemType.Buff}},
                                                                                                     {CategoryTab.Battle, new[] {ItemParams.ItemType.Booster, ItemParams.ItemType.Miscellaneous, ItemParams.ItemType.Chest, ItemParams.ItemType.NicknameChange}},
                                                                                                     {CategoryTab.Speedups, new[] {ItemParams.ItemType.TimeReduce}}
                                                                                                 };

        /// <summary>
        /// Values 0 to 3 are the ids of the category tab group. Unknown is 4, outside that range,
        /// and is also the starting category, so the first real assignment passes the setter guard.
        /// </summary>
        public enum CategoryTab
        {
            Unknown = 4,
            Resources = 0,
            Planet = 1,
            Battle = 2,
            Speedups = 3
        }

        /// <summary>
        /// Values are the tab ids of the header tab group.
        /// </summary>
        public enum HeaderTab
        {
            Shop = 0,
            Inventory = 1
        }

        /// <summary>
        /// Id of an item to highlight and centre when the list is built. Null or empty means there
        /// is none.
        /// </summary>
        public string HighlightedItemId;

        /// <summary>
        /// Types of the current category, recomputed whenever Category changes. ItemTypes returns
        /// this same list rather than a copy.
        /// </summary>
        private readonly List<ItemParams.ItemType> _itemTypes = new List<ItemParams.ItemType>();
        private CategoryTab _category = CategoryTab.Unknown;
        public HeaderTab Header;

        /// <summary>
        /// Category is set through its setter, so ItemTypes is filled here. Passing Unknown leaves
        /// it empty, because that value equals the starting one.
        /// </summary>
        public ShopScreenViewParams(HeaderTab headerTab, CategoryTab categoryTab, string highlightedItemId) : base (true, false)
        {
            Category = categoryTab;
            Header = headerTab;
            HighlightedItemId = highlightedItemId;
        }

        public List<ItemParams.ItemType> ItemTypes => _itemTypes;

        public CategoryTab Category
        {
            get { return _category; }
            set
            {
                // Setting the same category does nothing, so ItemTypes is rebuilt only on a real
                // change.
                if (_category == value)
                {
                    return;
                }

                _category = value;
                RefreshItemTypes(value);
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it. A category missing from the
        /// table gives an empty list.
        /// </summary>
        public List<ItemParams.ItemType> GetItemTypes(CategoryTab category)
        {
            var itemTypes = new List<ItemParams.ItemType>();
            if (CategoryItemTypes.ContainsKey(category))
            {
                itemTypes.AddRange(CategoryItemTypes[category]);
            }

            return itemTypes;
        }

        private CategoryTab GetCategory(ItemParams.ItemType itemType)
        {
            // Returns the key of the first table entry whose array holds itemType, or Unknown when
            // no entry does.
            var containsItemType = CategoryItemTypes.Any(kvp => kvp.Value.Contains(itemType));
            return containsItemType ? CategoryItemTypes.First(kvp => kvp.Value.Contains(itemType)).Key : CategoryTab.Unknown;
        }

        /// <summary>
        /// Scans every ItemParams.ItemType value and keeps those whose category matches. The list
        /// therefore follows the enum's ascending value order, as Enum.GetValues returns it, and
        /// not the table's order. For example, Battle collects Booster, Miscellaneous, Chest and
        /// NicknameChange in enum order. For Unknown it would collect each type the table leaves
        /// out.
        /// </summary>
        private void RefreshItemTypes(CategoryTab category)
        {
            _itemTypes.Clear();
            foreach (ItemParams.ItemType itemType in Enum.GetValues(typeof(ItemParams.ItemType)))
            {
                if (GetCategory(itemType) == category)
                {
                    _itemTypes.Add(itemType);
                }
            }
        }
    }
}
