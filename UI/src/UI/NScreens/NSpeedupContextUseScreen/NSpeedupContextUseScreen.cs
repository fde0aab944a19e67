/*
 * Shows a speed-up panel for one running timeline process, with a progress bar and remaining time,
 * a list of time-reduce items, and buttons for a free or paid instant finish. ActivateContents
 * hands the parameters to Setup, which rebuilds and sorts the item list, rebinds the handlers and
 * initialises the wrap content. ScreenUpdate then refreshes the bar, the cost and which buttons
 * are visible on each frame, and goes back once the process has been cleared. Using an item goes
 * through InventoryHelper; on success the bar is animated and Setup runs again. The parameters
 * object is shared state: ScreenUpdate sets its ActiveTimelineProcess to null on completion, and
 * that triggers the close on a later frame.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.NWidgets.V2;
using Client.Helpers;
using Client.Wrappers.Tutorial;
using Core.ErrorHandling;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Grids;
using QUATELOR.Widgets.Tables;
using QUATELOR.Widgets.WrapContent;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR.Deprecated;
using UI.Helpers;
using UI.NDialogs;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NShopScreen;
using UnityEngine;

namespace UI.NScreens.NSpeedupContextUseScreen
{
    public class NSpeedupContextUseScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
    {
        /// <summary>
        /// Rows shown in the list, rebuilt by Setup; OnRenderItem reads it by the wrap content's
        /// real index.
        /// </summary>
        private readonly List<ItemStack> _data = new List<ItemStack>();
        [SerializeField] private NFixedWrapContent _listWrapper;
        [SerializeField] private NTable _itemsTable;
        [SerializeField] private NProgressBar _progressBar;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private CommonIconWidget _icon;
        public WidgetButtonPremium InstantBtn;
        [SerializeField] private UILabel _title;
        public NLocalizedButton FreeBtn;
        private readonly NContextUseListItem _minRenderItem;
        /// <summary>
        /// Setup compares the incoming parameters against this to decide whether the bar must be
        /// reset. OnItemUsedResult passes it back into Setup.
        /// </summary>
        private NSpeedupContextUseScreenParameters _cachedScreenParameters;
        /// <summary>
        /// Makes sure Back is called only once while the process stays null across frames.
        /// </summary>
        private bool _shouldCloseScreen = false;
        /// <summary>
        /// Time.time of the last instant-cost refresh in ScreenUpdate.
        /// </summary>
        private float _updateTimer = 0;

        /// <summary>
        /// Stack with count 0 for the smallest time-reduce item whose Quantity exceeds the
        /// remaining seconds. OnRenderItem compares rows against it.
        /// </summary>
        private ItemStack _minItem;
        /// <summary>
        /// Index in _data of an item with _minItem's quantity, or -1 if none is listed. It is found
        /// before _data is sorted.
        /// </summary>
        private int _minItemIndex;

        public override ScreenType ScreenType
        {
            get { return ScreenType.SpeedupContext; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            NSpeedupContextUseScreenParameters @params = parameters as NSpeedupContextUseScreenParameters;
            Setup(@params);

            _icon.SetupFromAtlas(((NSpeedupContextUseScreenParameters) parameters).SpriteName);
            _shouldCloseScreen = false;
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            Unsubscribe();
        }

        protected override void ScreenUpdate()
        {
            base.ScreenUpdate();
            // While an item-use animation runs, nothing is refreshed and the close check waits.
            if (_progressBar.IsAnimating)
            {
                return;
            }

            if (_cachedScreenParameters.ActiveTimelineProcess == null)
            {
                if (!_shouldCloseScreen)
                {
                    _shouldCloseScreen = true;
                    QUATELORSystem.Instance.Back();
                }
                return;
            }


            TimeSpan remainingTime = _cachedScreenParameters.ActiveTimelineProcess.RemainingTime;
            // Clamps negative remaining time to zero before it is formatted.
            if (remainingTime.TotalSeconds <= 0)
            {
                remainingTime = new TimeSpan();
            }

            var timeToString = CommonUIHelpers.ProcessTimeToString(remainingTime);
            
            // Recalculates the cost at most once every 0.7 s of game time. For example, if
            // _updateTimer is 10.0, the next refresh happens on the first frame after 10.7.
            if (_updateTimer + 0.7f < Time.time)
            {
                _updateTimer = Time.time;
                InstantBtn.SetCost(GetInstantCost().ToString());
            }

            _progressBar.SetValueTo(timeToString, TimelineHelper.ProgressCountedFromOriginalDate(_cachedScreenParameters.ActiveTimelineProcess));

            // Clearing the process makes a later ScreenUpdate call Back. Building speed-ups skip
            // the power effect.
            if (_cachedScreenParameters.ActiveTimelineProcess.IsComplete)
            {
                _cachedScreenParameters.ActiveTimelineProcess = null;
                if (_cachedScreenParameters.SpeedUpSuf != SpeedUpParams.Sufs.Buildings)
                {
                    ShowPowerEffect();
                }
            }

            // Surgeon and Mechanic speed-ups never show the free button, and the paid button
            // follows ShowPremium. Other types show exactly one of the two, depending on whether
            // the remaining time qualifies as free.
            if(_cachedScreenParameters.SpeedUpSuf == SpeedUpParams.Sufs.Surgeon || _cachedScreenParameters.SpeedUpSuf == SpeedUpParams.Sufs.Mechanic)
            {
                FreeBtn.gameObject.SetActive(false);
                InstantBtn.gameObject.SetActive(_cachedScreenParameters.ShowPremium);
            }
            else
            {
                FreeBtn.gameObject.SetActive(CanShowFree());
                InstantBtn.gameObject.SetActive(!CanShowFree());
            }
        }

        private void Setup(NSpeedupContextUseScreenParameters screenParameters)
        {
            _data.Clear();

            // Unsubscribe then Subscribe, so repeated Setup calls after item use don't stack
            // handlers. Unsubscribe also clears FreeBtn's click list, which SetupButtons refills.
            Unsubscribe();
            Subscribe();

            // The bar is set at once only for a new parameters object. On reruns with the same
            // object, an animation started by OnItemUsedResult keeps running.
            if (_cachedScreenParameters == null || _cachedScreenParameters != screenParameters)
            {
                _progressBar.SetValueTo(CommonUIHelpers.ProcessTimeToString(screenParameters.ActiveTimelineProcess.RemainingTime), TimelineHelper.ProgressCountedFromOriginalDate(screenParameters.ActiveTimelineProcess));
            }
            _cachedScreenParameters = screenParameters;

            _title.text = screenParameters.Title;
            var items = GameParams.Instance.Items.Keys;
            ItemParams minItem = null;
            List<ItemParams> allItems = new List<ItemParams>();
            foreach (var item in items)
            {
                var itemParams = GameParams.Instance.GetItem(item);

                // Only time-reduce (speed-up) items are considered, both for the list and for the smallest
                // sufficient item below.
                if (itemParams.Type != ItemParams.ItemType.TimeReduce)
                {
                    continue;
                }

                allItems.Add(itemParams);

                // Ends as the count of the last inventory entry with this id and a positive count,
                // else 0.
                var found = 0;

                foreach (var existingItem in GameClient.Instance.User.Inventory.Items)
                {
                    if (existingItem.Id == itemParams.Id)
                    {
                        if (existingItem.Count > 0)
                        {
                            found = existingItem.Count;
                        }
                    }
                }
                // Typed items are listed only if they are owned and match the screen's SpeedUpSuf.
                // Items of type None are listed even at count 0.
                if (found == 0 && itemParams.SpeedUpType != SpeedUpParams.Sufs.None)
                {
                    continue;
                }

                if (itemParams.SpeedUpType != SpeedUpParams.Sufs.None && screenParameters.SpeedUpSuf != itemParams.SpeedUpType)
                {
                    continue;
                }

                var data = new ItemStack(itemParams, found);
                _data.Add(data);
            }

            // Picks the item with the smallest Quantity strictly above the remaining seconds,
            // regardless of ownership or type. For example, with 500 s left and quantities 300,
            // 900 and 3600, it picks 900.
            foreach (var item in allItems)
            {
                if (item.Quantity > screenParameters.ActiveTimelineProcess.RemainingTime.TotalSeconds && (minItem == null || minItem.Quantity > item.Quantity))
                {
                    minItem = item;
                }
            }

            if (minItem != null)
            {
                _minItem = new ItemStack(minItem, 0);
                // Matching uses Quantity within 0.001 rather than id, so a listed item with the
                // same quantity stands in and no second row is added.
                _minItemIndex = _data.FindIndex(q => Math.Abs(q.Params.Quantity - minItem.Quantity) < 0.001f);

                if (_data.Find(q => Math.Abs(q.Params.Quantity - minItem.Quantity) < 0.001f) == null)
                {
                    _data.Add(_minItem);
                }
            }

            // Sorts by quantity, then applies a stable descending order by SpeedUpType. Rows are
            // grouped with higher type values first, and quantity stays ascending within each
            // group.
            _data.Sort((a, b) => a.Params.Quantity.CompareTo(b.Params.Quantity));

            var sortedStars = _data.OrderByDescending(a => a.Params.SpeedUpType).ToList();

            // _data is readonly, so the sorted order is copied back into the same list.
            _data.Clear();
            for (var index = 0; index < sortedStars.Count; index++)
            {
                _data.Add(sortedStars[index]);
            }

            _scrollView.ResetPosition();
            // An empty _data gives MaxIndex -1.
            _listWrapper.MaxIndex = _data.Count - 1;
            _listWrapper.Init();
            _scrollView.ResetPosition();
            SetupButtons();

            if (TutorialHelper.IsInTutorialMode)
            {
                // Scrolls by _minItemIndex rows of itemSize.
                _scrollView.Scroll(_minItemIndex * _listWrapper.itemSize);
            }
        }

        private void SetupButtons()
        {
            InstantBtn.SetCost(GetInstantCost());
            InstantBtn.Activate();

            // Adds a click handler on every Setup. This relies on Unsubscribe having cleared the
            // list first.
            FreeBtn.onClick.Add(new EventDelegate(OnFreeButtonClick));
            FreeBtn.SetStringId("BTN_Free");
        }

        private void Subscribe()
        {
            InstantBtn.OnButtonClickAction -= OnInstantBtnPressed;
            InstantBtn.OnButtonClickAction += OnInstantBtnPressed;
            _listWrapper.onInitializeItem -= OnRenderItem;
            _listWrapper.onInitializeItem += OnRenderItem;
        }

        private void Unsubscribe()
        {
            _listWrapper.onInitializeItem -= OnRenderItem;
            InstantBtn.OnButtonClickAction -= OnInstantBtnPressed;
            FreeBtn.onClick.Clear();
        }

        private void OnRenderItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Hides wrap-content cells that fall outside the data range.
            var empty = (realIndex < 0 || realIndex >= _data.Count);
            go.SetActive(!empty);
            if (empty) return;
            var renderedItem = go.GetComponent<NContextUseListItem>();
            // For the _minItem row, its buy button is registered as the UseAppropriateItem route
            // button.
            if (_data[realIndex] == _minItem)
            {
                SetupRouting();
                FunctionRouteButtons[ButtonFunctionTypes.UseAppropriateItem] = renderedItem.ButtonBuy.Button;
            }
            else if(renderedItem == _minRenderItem)
            {
                SetupRouting();
            }
            // The second argument is true only for the last row.
            renderedItem.Init(_data[realIndex], realIndex == _data.Count - 1, OnItemUsed, realIndex);
        }

        private void OnItemUsed(ItemStack data, NContextUseListItem item, bool fromInventory)
        {
            // Ignores item use once the process has been cleared.
            if (_cachedScreenParameters.ActiveTimelineProcess == null)
            {
                return;
            }
            // Pauses ScreenUpdate until the use result arrives. A failed result resets this flag.
            _progressBar.IsAnimating = true;

            InventoryHelper.UseItem(data.Params, result => OnItemUsedResult(result, data, item, fromInventory),
                _cachedScreenParameters.Target);
        }

        private void ShowPowerEffect()
        {
            Transform target;
            // The effect goes to the configured target, or to the progress bar if none was given.
            if (_cachedScreenParameters != null && _cachedScreenParameters.EffectTarget != null)
            {
                target = _cachedScreenParameters.EffectTarget;
            }
            else
            {
                target = _progressBar.transform;
            }
            QUATELORSystem.Instance.TrailEffectSystem.PlayPower(target, 10);
        }

        private void OnItemUsedResult(bool isSuccess, ItemStack itemStack, NContextUseListItem item, bool fromInventory)
        {
            if (!isSuccess)
            {
                _progressBar.IsAnimating = false;
                return;
            }

            float startProgress = TimelineHelper.ProgressCountedFromOriginalDate(_cachedScreenParameters
                .ActiveTimelineProcess);

            // A small nudge of 0.1 s of the total duration, animated over 0.1 s. For example, a
            // 1000 s process gets 0.0001. Later frames take their value from the timeline again.
            float progressAdd = (float) (0.1f / _cachedScreenParameters.ActiveTimelineProcess.TotalTime.TotalSeconds);
            _progressBar.AnimateValueTo(startProgress + progressAdd, 0.1f);

            itemStack.Count--;

            item.CallUpdateView();

            // Rows from the inventory trigger a rebuild only when used up, after the row is
            // removed. Other uses always rebuild, and Setup rereads counts from the inventory.
            if (fromInventory)
            {
                if (itemStack.Count <= 0)
                {
                    var ind = _data.IndexOf(itemStack);
                    if (ind >= 0)
                    {
                        _data.RemoveAt(ind);
                    }
                    
                    _listWrapper.MaxIndex = _data.Count - 1;
                    Setup(_cachedScreenParameters);
                }
            }
            else
            {
                Setup(_cachedScreenParameters);
            }
        }

        private void OnInstantBtnPressed()
        {
            PurchasesHelper.TryPurchase(GetInstantCost(), PurchasesHelper.PurchaseType.SpeedUp,
                result =>
                {
                    // Only a Yes answer requests the instant finish. The button stays deactivated
                    // until Setup activates it again.
                    var res = result as DialogYesNo.YesNoDialogResult;
                    if (res.YesClicked)
                    {
                        TimelineHelper.InstantFinish(_cachedScreenParameters.ActiveTimelineProcess,
                                _cachedScreenParameters.SpeedUpSuf, OnInstantFinished, OnInstantFinishFailed);
                        InstantBtn.Deactivate();
                    }
                });
        }

        private void OnInstantFinished(BoostableEntityType entityType)
        {
            // For technology, the player is sent to the current planet base if this screen is
            // still active. Every other type plays the power effect.
            switch (entityType)
            {
                case BoostableEntityType.Technology:
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            LocalMapModeHelper.GoToCurrentPlanetBase();
                        }
                        break;
                    }
                default:
                    ShowPowerEffect();
                    break;
            }
        }

        private void OnInstantFinishFailed(VoidResult result, BoostableEntityType entityType)
        {
            // Only failures for repair timelines raise a notified error; others pass silently.
            switch (entityType)
            {
                case BoostableEntityType.RepairTimeline:
                    GameError.Notifying(GameErrorType.LclCmdErr, "InstantRepairFailed", "Instant repair command has failed", result.Message);
                    break;
            }
        }

        private void OnFreeButtonClick()
        {
            var timelineProcess = _cachedScreenParameters.ActiveTimelineProcess;
            float remainingTime = (float)timelineProcess.RemainingTime.TotalSeconds;
            // Checked against the user's timelines at click time; if this returns false, the click
            // does nothing. The command is enqueued with Retry, and building speed-ups then move
            // to the base view.
            bool isCostless = GameClient.Instance.User.Timelines.CanCostFree(remainingTime, _cachedScreenParameters.SpeedUpSuf.ToString());

            if (isCostless)
            {
                GameClient.Instance.Commander.EnqueueCommand(new SpeedUpCmd
                {
                    TimelineProcessId = timelineProcess.TimelineId,
                    TypeSpeedUp = _cachedScreenParameters.SpeedUpSuf.ToString()
                }, CommandFailBehaviour.Retry, null, null);
                if(_cachedScreenParameters.SpeedUpSuf == SpeedUpParams.Sufs.Buildings)
                {
                    LocalMapModeHelper.GoToCurrentPlanetBase();
                }
            }
        }

        private bool CanShowFree()
        {
            if (_cachedScreenParameters.ActiveTimelineProcess == null || _cachedScreenParameters.Target == null)
            {
                return false;
            }
            // Visibility uses the game-parameter check, while OnFreeButtonClick checks again
            // through the user's timelines.
            bool isCostless = GameParams.Instance.SpeedUpParams.CanTimeCostFree(_cachedScreenParameters.SpeedUpSuf.ToString(),
                (float)_cachedScreenParameters.ActiveTimelineProcess.RemainingTime.TotalSeconds);
            return isCostless;
        }

        private uint GetInstantCost()
        {
            // The cost depends on the remaining seconds and the speed-up type passed as a string.
            uint cost = GameClient.Instance.User.Timelines.CalculateSpeedUpCost(
                (float)_cachedScreenParameters.ActiveTimelineProcess.RemainingTime.TotalSeconds, _cachedScreenParameters.SpeedUpSuf.ToString());

            return cost;
        }

    }

    /// <summary>
    /// Carries the process, title, sprite, item target, speed-up type, effect target and premium
    /// flag. The screen sets ActiveTimelineProcess to null when the process completes.
    /// </summary>
    public class NSpeedupContextUseScreenParameters : BaseScreenParameters
    {
        public ITimelineProcess ActiveTimelineProcess;
        public string Title;
        public string SpriteName;
        public ItemTarget Target;
        public SpeedUpParams.Sufs SpeedUpSuf;
        public Transform EffectTarget;
        public bool ShowPremium;

        public NSpeedupContextUseScreenParameters(ITimelineProcess timeline, string title, string spriteName, ItemTarget target, SpeedUpParams.Sufs speedUpSuf, Transform effectTarget, bool showPremium=true)
        {
            ActiveTimelineProcess = timeline;
            Title = title;
            SpriteName = spriteName;
            Target = target;
            SpeedUpSuf = speedUpSuf;
            EffectTarget = effectTarget;
            ShowPremium = showPremium;
        }
    }
}
