/*
 * Builds the rows of the boost categories list, one per BuffType, from the game items of type Slot
 * or Buff, taken in GameParams order. Each row is filled with item stacks carrying real inventory
 * counts and the type's longest buff. Scroll requests only set flags, and LateUpdate carries them
 * out once. While enabled, the view listens for finished buffs and marks the matching row
 * inactive.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Utilities.GameObject;
using PelteLix.UnityCore.CoroutineSystem;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.NShopScreen;
using UnityEngine;
using System.Linq;
using Client.Helpers;

namespace UI.NScreens.NBoostCategoriesScreen
{
    public class NBoostsDefaultView : MonoBehaviour
    {
        [SerializeField]
        private UIScrollView _scrollView;
        [SerializeField]
        private UIGrid _gridDrag;

        /// <summary>
        /// One row per BuffType, keyed by the buff type of the items it holds.
        /// </summary>
        public readonly Dictionary<BoostTypes, NBoostCategory> BoostCategoryItems = new Dictionary<BoostTypes, NBoostCategory>();

        /// <summary>
        /// Zero-based creation order of each row, used to work out how far to scroll to the first
        /// War row.
        /// </summary>
        private readonly Dictionary<BoostTypes, uint> _boostIndexes = new Dictionary<BoostTypes, uint>();

        private readonly List<ItemParams.ItemType> _listOfItemTypes = new List<ItemParams.ItemType>
        {
            ItemParams.ItemType.Slot,
            ItemParams.ItemType.Buff,
        };

        public NBoostCategory CreateCategory(ItemParams itemParams, NBoostCategoriesScreen boostsScreen)
        {
            GameObject item = GameObjectUtilities.Create(NBoostCategoriesScreen.BoostListItemCategoryPrefabPath, _gridDrag.gameObject);
            NBoostCategory category = item.GetComponent<NBoostCategory>();
            // Anchoring both side edges to the scroll view makes the row span its width.
            category.GetComponent<UIWidget>().leftAnchor.target = _scrollView.gameObject.transform;            
            category.GetComponent<UIWidget>().rightAnchor.target = _scrollView.gameObject.transform;
            
            // The Runtime tag lets DestroyRuntimeObjects remove this row on the next rebuild.
            category.tag = "Runtime";
            category.Init(itemParams);
            return category;
        }

        /// <summary>
        /// Adds to an existing row every item of the same BuffType. When the row has an Affected
        /// value, only items with an equal Affected are added; an empty one accepts every item of
        /// that type.
        /// </summary>
        public void InitCategory(NBoostCategory category)
        {
            var items = GameParams.Instance.Items.Keys;

            foreach (var itemKey in items)
            {
                ItemParams itemParams = GameParams.Instance.GetItem(itemKey);
                // A null Affected becomes empty so that Equals can be called on it.
                string itemAffected = string.IsNullOrEmpty(itemParams.Affected) ? string.Empty : itemParams.Affected;

                if (itemParams.BuffType == category.ItemParams.BuffType)
                {
                    if (string.IsNullOrEmpty(category.ItemParams.Affected) || (itemAffected.Equals(category.ItemParams.Affected)))
                    {
                        Buff buff = BuffsHelper.GetLongestBuff(itemParams.BuffType, itemParams.Affected ?? string.Empty);

                        ItemStack realStack = InventoryHelper.GetRealItemStack(itemParams);
                        // The count comes from the real inventory stack, or 0 when there is none.
                        category.AddItem(new ItemStack(itemParams, realStack != null ? realStack.Count : 0), buff);
                    }
                }
            }
            
            _gridDrag.repositionNow = true;
        }

        public void ScrollToFirstWarItem()
        {
            _needToScrollToBottom = true;
        }

        public void ScrollToTop()
        {
            _needToScrollToTop = true;
        }

        public void CreateCategories(NBoostCategoriesScreen boostsScreen)
        {
            var items = GameParams.Instance.Items.Keys;

            // Old rows and keys are removed first, so a repeated call does not add duplicates.
            GameObjectUtilities.DestroyRuntimeObjects(_gridDrag.transform);
            BoostCategoryItems.Clear();
            uint index = 0;

            foreach (ItemParams item in items.Select(i => GameParams.Instance.GetItem(i)))
            {
                if(item == null)
                    continue;

                if(!_listOfItemTypes.Contains(item.Type))
                    continue;

                Buff longestBuff = BuffsHelper.GetLongestBuff(item.BuffType, item.Affected ?? string.Empty);

                // The first item of a BuffType creates the row. The row starts from the longest
                // buff's params when a buff exists, otherwise from this item, and is active only
                // while that buff exists. Later items of that type only add stacks.
                if (!BoostCategoryItems.ContainsKey(item.BuffType))
                {
                    var category = CreateCategory(longestBuff != null ? longestBuff.Params : item, boostsScreen);
                    category.Active = longestBuff != null;
                    BoostCategoryItems.Add(item.BuffType, category);
                    _boostIndexes[item.BuffType] = index++;
                }

                ItemStack realStack = InventoryHelper.GetRealItemStack(item);
                BoostCategoryItems[item.BuffType].AddItem(new ItemStack(item, realStack != null ? realStack.Count : 0), longestBuff);
            }

            MainApplication.Instance.CoroutineManager.StartCoroutine(this, UpdateGrid());
        }

        private IEnumerator UpdateGrid()
        {
            // The grid reposition waits 0.2 seconds on the coroutine manager.
            yield return new CoroutineSystemWaitForSeconds(0.2f);
            _gridDrag.repositionNow = true;
        }

        private bool _needToScrollToBottom;
        private bool _needToScrollToTop;

        /// <summary>
        /// Each flag is cleared after one pass, whether or not a scroll started. When both are set,
        /// the bottom branch runs first.
        /// </summary>
        protected void LateUpdate()
        {
            if (!_needToScrollToBottom && !_needToScrollToTop)
            {
                return;
            }

            if (_needToScrollToBottom)
            {
                if (_boostIndexes.Count > 0)
                {
                    // First throws an InvalidOperationException when no key is in the War
                    // category.
                    var searchedType = _boostIndexes.Keys.First(k => BuffsHelper.GetBuffCategory(k) == BuffCategory.War);

                    // Any row serves to measure the row height.
                    NBoostCategory firstItem = BoostCategoryItems.FirstOrDefault().Value;

                    if (firstItem != null && _boostIndexes.ContainsKey(searchedType))
                    {
                        // получаем высоту элемента
                        int heightItem = firstItem.gameObject.GetComponent<UIWidget>().height;

                        // получаем количество заполняемых элементов
                        float countFill = Mathf.Round(_scrollView.panel.baseClipRegion.w / heightItem);

                        // Clamps the index so that the last rows still fill the clip. Example: 10
                        // rows, first War row at index 7, rows 100 high, clip 400 gives countFill
                        // 4 and index min(7, 6) = 6. The spring target is then 600 + 50 = 650.
                        float selectedIndex = Mathf.Min(_boostIndexes[searchedType], _boostIndexes.Count - countFill);

                        // высчитываем нужное растояние для прокрутки ScrollView
                        float scrollToValue = heightItem * selectedIndex;

                        // скроллим
                        SpringPanel.Begin(_scrollView.gameObject, new Vector3(0, scrollToValue + heightItem * 0.5f), 10);
                    }
                }

                _needToScrollToBottom = false;
            }

            if (_needToScrollToTop)
            {
                // The grid is laid out before the spring starts.
                _gridDrag.Reposition();

                NBoostCategory firstItem = BoostCategoryItems.FirstOrDefault().Value;

                if (firstItem != null)
                {
                    // Springs back to the start position, but only when at least one row exists.
                    SpringPanel.Begin(_scrollView.gameObject, Vector3.zero, 8f);
                }

                _needToScrollToTop = false;
            }
        }

        private void OnEnable()
        {
            IBuffWarnings buffsWarnings = GameClient.Instance.LogicContext.BuffWarnings;
            // Subscribed only while enabled; OnDisable removes the same handler.
            buffsWarnings.BuffDoneEvent += BuffDoneHandler;
        }

        private void OnDisable()
        {
            IBuffWarnings buffsWarnings = GameClient.Instance.LogicContext.BuffWarnings;
            buffsWarnings.BuffDoneEvent -= BuffDoneHandler;
        }

        private void BuffDoneHandler(Buff buff)
        {
            NBoostCategory category;
            // Buffs whose type has no row are ignored.
            if (!BoostCategoryItems.TryGetValue(buff.Params.BuffType, out category))
            {
                return;
            }

            category.Active = false;
        }
    }
}
