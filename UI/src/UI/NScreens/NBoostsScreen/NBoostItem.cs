/*
 * Drives one row of the boosts list: it shows how many of an item the player owns, swaps between
 * the apply and buy buttons, and while the item's buff runs it updates a progress bar and a
 * remaining-time label each frame. Init must run before Start, because the first RefreshItem in
 * Start reads the stored stack. Awake caches the animation state manager and hooks up both
 * buttons. A purchase first passes the confirmation dialogs, then the private BoostBought callback
 * hands its success flag to TryToApplyBoost, which applies the item at once. Applying passes
 * BoostApplied to the inventory helper so listeners can refresh.
 */
using System;
using Client.Helpers;
using Core;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.NAnimation.NAnimationController;
using QUATELOR.Common.NAnimation.Generated;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NShopScreen;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NBoostsScreen
{
    public class NBoostItem : MonoBehaviour
    {
        [SerializeField] private WidgetButtonPremium _buttonBuy;
        [SerializeField] private UIButton _buttonApply;
        [SerializeField] private UILabel _labelCount;
        [SerializeField] private UILabel _categotyTitle;
        [SerializeField] private NProgressBar _progressBar;
        [SerializeField] private UILabel _labelTimeLeft;
        [SerializeField] private ItemIconWidget _itemIcon;
        private QUATELORAnimationStateManager _animationStateManager;
        private ItemStack _itemStack;
        private bool _started;

        /// <summary>
        /// Running buff for this item, set by RefreshItem; while it is null, Update leaves the bar
        /// and label untouched.
        /// </summary>
        private ITimelineProcess _tlProcess;

        /// <summary>
        /// Passed to BuyItem as the purchase callback with a success flag; Init subscribes
        /// TryToApplyBoost to it.
        /// </summary>
        private event Action<bool> BoostBought;
        public event Action<bool> BoostApplied;


        public string ItemId
        {
            // Null until Init has stored a stack.
            get { return _itemStack != null ? _itemStack.Params.Id : null; }
        }

        public void Init(ItemStack itemStack)
        {
            _itemStack = itemStack;
            _categotyTitle.text = NItemsLocalizationHelper.GetItemName(itemStack.Params);
            _buttonBuy.SetCost(itemStack.Params.Cost);
            var rewardInfo = new LeagueItemRewardInfo(itemStack.Params, itemStack.Count);
            _itemIcon.Setup(rewardInfo);
            
            
            // Removing before adding keeps a repeated Init from subscribing TryToApplyBoost twice,
            // which would apply the boost twice per purchase.
            BoostBought -= TryToApplyBoost;
            BoostBought += TryToApplyBoost;
        }

        public void RefreshItem()
        {
            // The count is reloaded from the inventory, since applying or buying changes it.
            _itemStack.Count = GameClient.Instance.User.Inventory.GetItemCount(_itemStack.Params.Id);
            _labelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + ' ' + _itemStack.Count;
            var buff = BuffsHelper.GetBuffForItem(_itemStack.Params.Id);
            _tlProcess = buff;
            // Any running buff for the item selects the Active animation state; with none, the
            // state is Standby.
            var state = buff != null
                ? SM_BoostItemCategory.SM_Activation.Active.ToString()
                : SM_BoostItemCategory.SM_Activation.Standby.ToString();
            _animationStateManager.SwitchState(
                SM_BoostItemCategory.Managers.SM_Activation.ToString(),
                state);
            // With stock, the apply button replaces buy. With none, the count turns grey and buy
            // shows only for shop items, so an unowned non-shop item shows neither button.
            if (_itemStack.Count > 0)
            {
                _labelCount.color = Color.white;
                _buttonApply.gameObject.SetActive(true);
                _buttonBuy.gameObject.SetActive(false);
            }
            else
            {
                _labelCount.color = Color.gray;
                _buttonApply.gameObject.SetActive(false);
                _buttonBuy.gameObject.SetActive(_itemStack.Params.IsShopItem);
            }
        }

        void Awake()
        {
            _animationStateManager = GetComponent<QUATELORAnimationStateManager>();
            _buttonApply.onClick.Add(new EventDelegate(ApplyClickHandle));
            _buttonBuy.OnButtonClickAction += BuyClickHandle;
        }
        private void OnEnable()
        {
            // The first refresh happens in Start, after Init has stored the stack, so enabling
            // refreshes only once Start has run.
            if (_started)
            {
                RefreshItem();
            }
        }

        private void OnDisable()
        {
            // Update stops drawing while the row is hidden; the refresh on the next enable looks
            // the buff up again.
            _tlProcess = null;
        }

        private void OnDestroy()
        {
            _buttonBuy.OnButtonClickAction -= BuyClickHandle;
            _tlProcess = null;
            BoostBought = null;
            BoostApplied = null;
        }

        void Start()
        {
            RefreshItem();
            _started = true;
        }

        private void Update()
        {
            if(_tlProcess == null || _tlProcess.IsTimeOver)
                return;
            
            // Progress is the elapsed fraction of the buff's span; for example, a 100 s buff with
            // 25 s left gives 1 - 25/100 = 0.75.
            var fullTime = (_tlProcess.StopTime - _tlProcess.StartTime).TotalSeconds;
            var completed = 1 - (float)_tlProcess.RemainingTime.TotalSeconds / fullTime;
            // The fraction is rounded down to whole pixels of the background: with width 200 and
            // 0.503, (int)100.6 = 100, so the value is 0.5.
            _progressBar.value = (int)(completed * _progressBar.backgroundWidget.width) /
                                 (float)_progressBar.backgroundWidget.width;
            _labelTimeLeft.text = NLocaleSystem.GetFormattedString("Buff_RemainingTime",
                CommonUIHelpers.ProcessTimeToString(_tlProcess.RemainingTime, false));
        }

        private void ApplyClickHandle()
        {
            if (UserHelper.UsageBlockedByAggression(_itemStack.Params.Type, _itemStack.Params.BuffType))
                return;
            
            // Each check returns true when it shows a dialog, and that dialog gets ApplyBoost as
            // its continuation. The second check runs only if the first showed nothing, and the
            // boost is applied directly only when neither shows a dialog.
            if(!InventoryHelper.IsAlreadyHavingBuffAndShowDialog(_itemStack.Params, ApplyBoost))
                if(!InventoryHelper.IsPvpFlightsExistsAndShowDialog(_itemStack.Params, ApplyBoost))
                    ApplyBoost();
        }

        private void BuyClickHandle()
        {
            // Same dialog chain as applying, with BuyBoost as the continuation.
            if(!InventoryHelper.IsAlreadyHavingBuffAndShowDialog(_itemStack.Params, BuyBoost))
                if(!InventoryHelper.IsPvpFlightsExistsAndShowDialog(_itemStack.Params, BuyBoost))
                    BuyBoost();
        }
        private void TryToApplyBoost(bool canApply)
        {
            // A failed purchase, or one whose use is blocked, still refreshes the row so it shows
            // the new count and the right button.
            if(!canApply || UserHelper.UsageBlockedByAggression(_itemStack.Params.Type, _itemStack.Params.BuffType))
            {                
                RefreshItem();
                return;
            }
            ApplyBoost();
        }

        private void ApplyBoost()
        {
            InventoryHelper.ApplyItem(_itemStack.Params, BoostApplied);
        }

        private void BuyBoost()
        {
            if (InventoryHelper.CanBuyItemWithWarning(_itemStack.Params))
            {
                // BoostBought carries TryToApplyBoost, so a successful purchase is followed
                // straight away by an apply.
                InventoryHelper.BuyItem(_itemStack.Params, BoostBought);
            }
        }
    }
}
