/*
 * Fills the boosts screen for one buff type. Setup sets the title and description, builds an
 * NBoostItem row for each qualifying stack, and loads the category icon half a second later
 * through the core coroutine manager. Rows are kept in a list so that all of them refresh whenever
 * any row raises BoostApplied. While enabled, the view listens for finished buffs: a finished item
 * in the removable set loses its row, and any other listed item just refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using Core;
using PelteLix.UnityCore.CoroutineSystem;
using Core.Utilities.GameObject;
using QUATELOR;
using QUATELOR.Common.Deprecated;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NShopScreen;
using UnityEngine;

namespace UI.NScreens.NBoostsScreen
{
    public class NBoostsDetailedView : MonoBehaviour
    {
        [SerializeField] private NWidgetTextureLoader _categoryTextureWidget;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private UILabel _labelCategoryTitle;
        [SerializeField] private UILabel _labelCategoryDescription;
        [SerializeField] private UIGrid _gridDrag;
        private NBoostsScreenParameters _chachedParameters;
        private readonly List<NBoostItem> _uiItemsList = new List<NBoostItem>();
        /// <summary>
        /// Item ids whose rows are destroyed rather than refreshed when their buff ends; Awake
        /// fills it with the novice shield item alone.
        /// </summary>
        private HashSet<string> _removableItemIds;
        
        void Awake()
        {
            _removableItemIds = new HashSet<string> { GameParams.Instance.GetNoviceShieldItemParams().Id };
        }

        public void Setup(NBoostsScreenParameters parameters)
        {
            _chachedParameters = parameters;
            _labelCategoryTitle.text = NItemsLocalizationHelper.GetBoostTypeName(_chachedParameters.ItemParams.BuffType);
            _labelCategoryDescription.text = NItemsLocalizationHelper.GetBoostTypeDescription(_chachedParameters.ItemParams.BuffType);
            ShowItems(_chachedParameters.Items);
            Core.MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitBeforeLoad());
        }

        private IEnumerator WaitBeforeLoad()
        {
            // The icon name is read from the cached parameters after the wait, so a Setup made
            // during the delay loads the newer category's icon.
            yield return new CoroutineSystemWaitForSeconds(0.5f);
            _categoryTextureWidget.LoadTexture(CommonUIHelpers.GetBuffIconName(_chachedParameters.ItemParams.BuffType));
        }

        private void ShowItems(List<ItemStack> items)
        {
            // Old rows are cleared before rebuilding, so a repeated Setup does not pile up rows.
            _uiItemsList.Clear();
            GameObjectUtilities.DestroyRuntimeObjects(_gridDrag.transform);

            if (items.Count > 0)
            {
                // Only the first stack's buff type is used to find the longest running buff.
                var longestBuff = BuffsHelper.GetLongestBuff(items[0].Params.BuffType, string.Empty);
                var isLongestBuffExist = longestBuff != null;
                var index = 0;
                foreach (var item in items)
                {
                    var isLongestBuffItem = isLongestBuffExist && item.Params.Id == longestBuff.Params.Id;
                    var realItemStack = InventoryHelper.GetRealItemStack(item.Params);
                    // A stack is skipped only when it is not the longest buff's item, the player
                    // owns none of it and it is not sold in the shop; for example, an unowned
                    // non-shop item with no running buff gets no row.
                    if (!isLongestBuffItem && (realItemStack.Count == 0 && !item.Params.IsShopItem))
                        continue;

                    var itemGameObject =
                        GameObjectUtilities.Create("QUATELORScreens/BoostsScreen/BoostListItem", _gridDrag.gameObject);
                    var boostItem = itemGameObject.GetComponent<NBoostItem>();
                    // Anchoring both sides to the scroll view makes each row follow the scroll
                    // view's width.
                    boostItem.GetComponent<UIWidget>().leftAnchor.target = _scrollView.gameObject.transform;
                    boostItem.GetComponent<UIWidget>().rightAnchor.target = _scrollView.gameObject.transform;
                    boostItem.tag = "Runtime";
                    boostItem.Init(item);
                    // Every row reloads its count and buff state after any apply.
                    boostItem.BoostApplied += RefreshItems;
                    _uiItemsList.Add(boostItem);
                    // The longest buff's non-shop item gets the A_ prefix and every other row gets
                    // B_; with the alphabetic sorting below, the A_ row comes ahead of the B_
                    // rows.
                    if(isLongestBuffItem && !item.Params.IsShopItem)
                    {
                        itemGameObject.transform.name = "A_" + index + itemGameObject.transform.name;
                    }
                    else
                    {
                        itemGameObject.transform.name = "B_" + index + itemGameObject.transform.name;
                    }

                    index++;
                }
            }

            _gridDrag.sorting = UIGrid.Sorting.Alphabetic;
            _gridDrag.repositionNow = true;
        }
        
        private void TryRemoveItem(string itemId)
        {
            // Ids that match no row are ignored.
            var uiItem = _uiItemsList.FirstOrDefault(item => item.ItemId == itemId);
            if(uiItem == null)
                return;
            
            if (_removableItemIds.Contains(itemId))
            {
                Destroy(uiItem.gameObject);
                _uiItemsList.Remove(uiItem);
                _gridDrag.repositionNow = true;
            }
            else
            {
                uiItem.RefreshItem();
            }           
        }

        private void RefreshItems(bool needToRefresh = true)
        {
            // A false flag from the apply callback skips the refresh.
            if (!needToRefresh)
                return;
            foreach (var nBoostItem in _uiItemsList)
            {
                nBoostItem.RefreshItem();
            }
        }

        private void OnEnable()
        {
            // The subscription is paired with the one in OnDisable, so finished buffs are handled
            // only while the view is enabled.
            var buffWarnings = GameClient.Instance.LogicContext.BuffWarnings;
            buffWarnings.BuffDoneEvent += BuffDoneHandler;
        }

        private void OnDisable()
        {
            var buffWarnings = GameClient.Instance.LogicContext.BuffWarnings;
            buffWarnings.BuffDoneEvent -= BuffDoneHandler;
        }

        private void BuffDoneHandler(Buff buff)
        {
            TryRemoveItem(buff.Params.Id);
        }
    }
}
