/*
 * Keeps one beacon cell view model per warp slot and builds a list of cell content params from
 * both the live cells and the filled contents recovered from the warp history. On activation it
 * activates a cell for each slot, then drains the history, caches the filled contents, and only
 * then fills the content params. A queue change from the monitor runs the same sequence again,
 * while the other monitor events are passed on as C# events. Contents found in the history are
 * also collected for a lost-contents subscreen, whose getter hands them out once and then resets.
 */
namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Client;
    using Client.Monitors;
    using Core.Resources;
    using Core.Utilities.ExtendedTypes;
using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Screens;
    using SA.Common;
    using SA.Shared.Logic.Modules.UserLogic;
    using SA.Shared.Logic.Modules.UserLogic.TWC;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using SA.Shared.Logic.Utilities;
    using UI.NScreens.NWarpComplexScreen;
    using UI.NScreens.NWarpComplexScreen.Views;

    public class WarpBeaconsScrollerViewModel : ViewModelBase<WarpBeaconsScrollerViewParams, TwcEventsMonitor>
    {
        public event Action<bool> OnPremiumSlotIsLockedChanged;

        public event Action<int> OnWarpSlotsAmountChanged;

        public event Action OnWarpSlotsQueueChanged;

        public event Action<List<UnitInfo>> UnitsMovedEvent;

        /// <summary>
        /// Cell at index i shows slot i. Cells are reused across activations, and
        /// ActivateSlotViewModels only ever adds to this list; it is emptied only in
        /// OnDeinitialized.
        /// </summary>
        public readonly ExtendedList<WarpBeaconCellViewModel> WarpBeaconCellViewModels = new ExtendedList<WarpBeaconCellViewModel>();

        public readonly WarpBeaconsSoftTutorialViewModel SoftTutorialViewModel = new WarpBeaconsSoftTutorialViewModel();
        /// <summary>
        /// RefreshWarpBeaconCellContents appends history contents to this list and inserts live
        /// cell contents at its front. ReleaseHistory trims it back to the cell count.
        /// </summary>
        public readonly ExtendedList<WarpBeaconCellContentViewParams> WarpBeaconCellContentViewModelParams = new ExtendedList<WarpBeaconCellContentViewParams>();
        /// <summary>
        /// Holds the filled history contents from the latest history drain;
        /// CheckHistoryForWarpCellsContentLost clears and refills it on each call.
        /// </summary>
        public readonly List<WarpSlotContents> CachedSlotContents = new List<WarpSlotContents>();

        public bool ScreenHasJustOpened = false;

        public long RepairWorkshopTotalSpace
        {
            get { return this.Model.User.Warp.Capacity; }
        }

        public long RepairWorkshopOccupiedSpace
        {
            // Capacity minus what is still available, e.g. capacity 100 with 30 available gives 70
            // occupied.
            get { return this.RepairWorkshopTotalSpace - this.RepairWorkshopFreeSpace; }
        }

        public long RepairWorkshopFreeSpace
        {
            get { return this.Model.User.Warp.GetAvailableRepairShopCapacity(); }
        }

        public bool IsPremiumLocked
        {
            // True when at least one premium slot is in the CanBeOpenedForRes state.
            get { return this.WarpSlots.Any(q => q is PremiumWarpSlot && q.State == WarpSlotState.CanBeOpenedForRes); }
        }

        public List<WarpSlot> WarpSlots
        {
            get { return this.Model.User.Warp.Slots; }
        }

        public List<WarpSlotContents> CachedForLostSubscreenContents
        {
            // Each read returns the accumulated list and swaps in a new empty one, so a second
            // read returns nothing until more history is collected.
            get
            {
                List<WarpSlotContents> returnedValue = this._cachedForLostSubscreenContents;
                this._cachedForLostSubscreenContents = new List<WarpSlotContents>();
                return returnedValue;
            }
        }

        public bool LostSubscreenHasSomethingToShow
        {
            // Unlike the getter above, this check leaves the cache in place; it is true only if
            // some cached content is not yet marked used.
            get { return this._cachedForLostSubscreenContents.Count > 0 && this._cachedForLostSubscreenContents.Any(q => !q.IsUsed); }
        }

        /// <summary>
        /// Unlike CachedSlotContents, this list is not cleared when history is checked, so contents
        /// build up until CachedForLostSubscreenContents is read.
        /// </summary>
        private List<WarpSlotContents> _cachedForLostSubscreenContents = new List<WarpSlotContents>();

        /// <summary>
        /// Returns the model's history events, or null when there are none. When there are events
        /// and a last flight id exists, it enqueues ClearWarpsHistory up to that id, so every
        /// caller of this method also triggers the clear.
        /// </summary>
        public List<WarpSlotHistoryEvent> ClearHistory()
        {
            List<WarpSlotHistoryEvent> returnedValue = this.Model.User.Warp.HistoryEvents;

            if (returnedValue.Count > 0)
            {
                int? lastFlightId = this.Model.User.Warp.GetLastEventFlightId();
                if (lastFlightId.HasValue)
                {
                    GameClient.Instance.Commander.EnqueueCommand(new SA.Shared.Logic.Commands.ClearWarpsHistory() { LastFlightId = lastFlightId.Value });
                }
            }
            else
            {
                returnedValue = null;
            }

            return returnedValue;
        }

        public void WarpSlotUnitsMoved(User user, WarpSlot warpSlot)
        {
            if (this.UnitsMovedEvent != null)
            {
                this.UnitsMovedEvent.Invoke(warpSlot.Contents.UnitsMoved);
            }
        }

        /// <summary>
        /// Deinitializes every cell, then ActivateSlotViewModels initializes and activates them
        /// again against the new slot list. The content params are not cleared here, so the refresh
        /// adds to what the list already holds.
        /// </summary>
        public void WarpSlotsQueueChanged(User user, List<WarpSlot> slotQueue)
        {
            // This outer transaction spans the whole rebuild, including the nested
            // StartTransaction inside ActivateSlotViewModels.
            this.WarpBeaconCellViewModels.StartTransaction();
            foreach (WarpBeaconCellViewModel viewModel in this.WarpBeaconCellViewModels)
            {
                viewModel.Deinitialize();
            }

            this.ActivateSlotViewModels();
            this.CheckHistoryForWarpCellsContentLost();
            this.RefreshWarpBeaconCellContents();
            this.WarpBeaconCellViewModels.CommitTransaction();
            this.OnWarpSlotsQueueChanged.SafeInvoke();
        }

        /// <summary>
        /// Keeps only the first WarpBeaconCellViewModels.Count content params. The removed tail is
        /// where RefreshWarpBeaconCellContents appends history contents.
        /// </summary>
        public void ReleaseHistory()
        {
            if (this.WarpBeaconCellContentViewModelParams.Count <= this.WarpBeaconCellViewModels.Count)
            {
                return;
            }

            int count = this.WarpBeaconCellViewModels.Count;
            // The start index is count. With 3 cells and 5 entries it removes indices 3 and 4
            // and keeps indices 0 to 2.
            this.WarpBeaconCellContentViewModelParams.RemoveRange(count, this.WarpBeaconCellContentViewModelParams.Count - count);
        }

        /// <summary>
        /// A lock event raises OnPremiumSlotIsLockedChanged with false, and an unlock event raises
        /// it with true.
        /// </summary>
        public void WarpSlotLocked(User user, WarpSlot warpSlot)
        {
            this.OnPremiumSlotIsLockedChanged.SafeInvoke(false);
        }

        public void WarpSlotUnlocked(User user, WarpSlot warpSlot)
        {
            this.OnPremiumSlotIsLockedChanged.SafeInvoke(true);
        }

        /// <summary>
        /// Drains the history through ClearHistory and keeps only the contents with IsFilled set.
        /// Each one goes into both caches. It returns early, with CachedSlotContents left empty,
        /// when there is no history or no filled entry.
        /// </summary>
        public void CheckHistoryForWarpCellsContentLost()
        {
            this.CachedSlotContents.Clear();
            List<WarpSlotHistoryEvent> warpSlotHistoryEvent = this.ClearHistory();
            if (warpSlotHistoryEvent.IsNullOrEmpty() || !warpSlotHistoryEvent.Any(x => x.Contents.IsFilled))
            {
                return;
            }

            IEnumerable<WarpSlotContents> returnedValue = from x in warpSlotHistoryEvent where x.Contents.IsFilled select x.Contents;
            foreach (WarpSlotContents content in returnedValue)
            {
                this.CachedSlotContents.Add(content);
                this._cachedForLostSubscreenContents.Add(content);
            }
        }

        protected override void OnInitialized()
        {
        }

        /// <summary>
        /// Order matters here. Cells must be activated first so that their NonEmpty and Contents
        /// reflect the current slots, and the history must be read before the refresh so that
        /// CachedSlotContents is already filled.
        /// </summary>
        protected override void OnActivated()
        {
            this.ActivateSlotViewModels();
            this.WarpBeaconCellContentViewModelParams.StartTransaction();
            this.CheckHistoryForWarpCellsContentLost();
            this.RefreshWarpBeaconCellContents();
            this.WarpBeaconCellContentViewModelParams.CommitTransaction();
        }

        /// <summary>
        /// The returned history is ignored. The call is made so that any history still pending at
        /// deactivation is cleared through the enqueued command.
        /// </summary>
        protected override void OnDeactivated()
        {
            this.CachedSlotContents.Clear();
            this.ClearHistory();
            this.WarpBeaconCellContentViewModelParams.Clear();
            this.WarpBeaconCellViewModels.ForEach(viewModel => { viewModel.Deactivate(); });
        }

        /// <summary>
        /// After this, the next ActivateSlotViewModels creates new cells from index 0.
        /// </summary>
        protected override void OnDeinitialized()
        {
            this.WarpBeaconCellContentViewModelParams.Clear();
            this.WarpBeaconCellViewModels.ForEach(viewModel => { viewModel.Deinitialize(); });
            this.WarpBeaconCellViewModels.Clear();
        }

        protected override void Subscribe()
        {
            this.Model.OnWarpSlotsQueueChanged += this.WarpSlotsQueueChanged;
            this.Model.OnWarpSlotUnitsMoved += this.WarpSlotUnitsMoved;
            this.Model.OnWarpSlotLocked += this.WarpSlotLocked;
            this.Model.OnWarpSlotUnlocked += this.WarpSlotUnlocked;
            this.Model.OnWarpSlotsAmountChanged += this.WarpSlotsAmountChanged;
        }

        protected override void Unsubscribe()
        {
            this.Model.OnWarpSlotsQueueChanged -= this.WarpSlotsQueueChanged;
            this.Model.OnWarpSlotUnitsMoved -= this.WarpSlotUnitsMoved;
            this.Model.OnWarpSlotLocked -= this.WarpSlotLocked;
            this.Model.OnWarpSlotUnlocked -= this.WarpSlotUnlocked;
            this.Model.OnWarpSlotsAmountChanged -= this.WarpSlotsAmountChanged;
        }

        /// <summary>
        /// First it adds cells until there is one per slot; with 2 cells and 4 slots it adds cells
        /// with indices 2 and 3. Then cell i is initialized and activated with params for slot i.
        /// Cells beyond the slot count are left untouched.
        /// </summary>
        private void ActivateSlotViewModels()
        {
            var slots = this.WarpSlots;
            var count = slots.Count;

            var index = 0;

            this.WarpBeaconCellViewModels.StartTransaction();

            while (this.WarpBeaconCellViewModels.Count < count)
            {
                index = this.WarpBeaconCellViewModels.Count;
                this.WarpBeaconCellViewModels.Add(new WarpBeaconCellViewModel(index));
            }

            index = 0;
            slots.ForEach((slot) =>
            {
                var cellVM = this.WarpBeaconCellViewModels.Get(index);
                cellVM.Initialize();
                WarpBeaconCellViewParams viewParams = new WarpBeaconCellViewParams(slot);

                cellVM.Activate(viewParams);

                index++;
            });

            this.WarpBeaconCellViewModels.CommitTransaction();
        }

        private void WarpSlotsAmountChanged(User user, List<WarpSlot> warpSlots)
        {
            this.OnWarpSlotsAmountChanged.SafeInvoke(warpSlots.Count);
        }

        /// <summary>
        /// Appends one params entry per cached history content. It then inserts at the front an
        /// entry for each non-empty cell whose flight id is not already in the list. For example,
        /// history with flight 7 and cells holding flights 5 and 7 give the order 5, 7, where the 7
        /// comes from history.
        /// </summary>
        private void RefreshWarpBeaconCellContents()
        {
            if (this.CachedSlotContents != null)
            {
                this.WarpBeaconCellContentViewModelParams.AddRange(this.CachedSlotContents.Select(q => new WarpBeaconCellContentViewParams(q)));
            }

            IEnumerable<WarpBeaconCellContentViewParams> viewParams = this.WarpBeaconCellViewModels.Where(q => q.NonEmpty).Where(q => this.WarpBeaconCellContentViewModelParams.All(cellContent => cellContent.WarpSlotContents.FlightId != q.Contents.FlightId)).Select(q => new WarpBeaconCellContentViewParams(q.Contents));
            this.WarpBeaconCellContentViewModelParams.InsertRange(0, viewParams);
        }
    }

    /// <summary>
    /// Params shared between the scroller and its view. BackFromInfo uses the same read-and-reset
    /// pattern as the lost-contents cache.
    /// </summary>
    public class WarpBeaconsScrollerViewParams : ViewParamsBase
    {
        private bool _backFromInfo;
        public bool CanEnterInfo = true;
        public UnityEngine.Quaternion CircleBlueRotation = UnityEngine.Quaternion.identity;
        public UnityEngine.Quaternion CirclePurpleRotation = UnityEngine.Quaternion.identity;

        public int FlightId = -1;
        public bool BackFromInfo
        {
            get
            {
                bool returnedValue = this._backFromInfo;
                this._backFromInfo = false;
                return returnedValue;
            }

            set { this._backFromInfo = value; }
        }
    }

    /// <summary>
    /// Tracks soft-tutorial completion per user in PlayerPrefs under the prefix, an underscore and
    /// the user id, e.g. user 42 maps to WarpBeaconsSoftTutorialPassed_42.
    /// </summary>
    public class WarpBeaconsSoftTutorialViewModel : ViewModelBase<ViewParamsBase, Client.ModelsProviders.UserModelProvider>
    {
        private const string PrefsKeyPrefix = "WarpBeaconsSoftTutorialPassed";

        public event Action OnPassed;

        public bool SoftTutorialRequired
        {
            get { return IsWarpTutorialRequired(this.Model.User.Id); }
        }

        public static bool IsWarpTutorialRequired(int userId)
        {
            // A missing key defaults to 0, so the tutorial is required until the value 1 has been
            // stored.
            return UnityEngine.PlayerPrefs.GetInt(GetKey(userId), 0) != 1;
        }

        private static string GetKey(int userId)
        {
            return PrefsKeyPrefix + "_" + userId;
        }

        public int GetUnlockedSlotsCount()
        {
            // Counts only the slots in the Running state.
            return this.Model.User.Warp.Slots.Count(x => x.State == WarpSlotState.Running);
        }

        /// <summary>
        /// Saves right away so the flag is on disk before listeners react to OnPassed.
        /// </summary>
        public void MarkSoftTutorialPassed()
        {
            UnityEngine.PlayerPrefs.SetInt(GetKey(this.Model.User.Id), 1);
            UnityEngine.PlayerPrefs.Save();
            this.OnPassed.SafeInvoke();
        }
    }
}
