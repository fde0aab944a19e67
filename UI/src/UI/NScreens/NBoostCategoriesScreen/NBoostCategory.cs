using System.Collections.Generic;
using System.Linq;
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NBoostsScreen;
using UI.NScreens.NShopScreen;
using UnityEngine;

namespace UI.NScreens.NBoostCategoriesScreen
{
    /// <summary>
    /// One row of the boost categories list: a buff type with the items that give it. It shows the buff's name and
    /// icon, how many of its items the player holds, and whether such a buff is active; pressing it opens the boosts
    /// screen with the category's items.
    /// </summary>
    public class NBoostCategory : MonoBehaviour
    {
        [SerializeField] private UILabel _title;
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _count;
        [SerializeField] private GameObject _activeMark;
        [SerializeField] private UIButton _button;

        private readonly List<ItemStack> _items = new List<ItemStack>();
        private readonly List<Buff> _buffs = new List<Buff>();
        private EventDelegate _clickDelegate;
        private bool _active;

        public ItemParams ItemParams { get; private set; }

        public IList<ItemStack> Items => _items;

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (_activeMark != null)
                {
                    _activeMark.SetActive(value);
                }
            }
        }

        public void Init(ItemParams itemParams)
        {
            ItemParams = itemParams;
            _items.Clear();
            _buffs.Clear();

            CommonUIHelpers.SetLabel(_title, CommonUIHelpers.GetBuffName(itemParams.BuffType));
            if (_icon != null)
            {
                _icon.spriteName = CommonUIHelpers.GetBuffIconName(itemParams.BuffType);
            }

            RefreshCount();
        }

        /// <summary>
        /// Adds an item of the category with the buff of its kind that is running now (null when none).
        /// </summary>
        public void AddItem(ItemStack itemStack, Buff activeBuff)
        {
            if (itemStack == null || _items.Any(i => i.Params == itemStack.Params))
            {
                return;
            }

            _items.Add(itemStack);
            if (activeBuff != null && !_buffs.Contains(activeBuff))
            {
                _buffs.Add(activeBuff);
            }

            RefreshCount();
        }

        public void ShowCategoryScreen()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.Boosts, new NBoostsScreenParameters(new List<ItemStack>(_items), ItemParams));
        }

        private void RefreshCount()
        {
            var total = _items.Sum(i => i.Count);
            CommonUIHelpers.SetLabel(_count, total > 0 ? total.ToString() : string.Empty);
        }

        private void OnEnable()
        {
            if (_button == null)
            {
                return;
            }

            if (_clickDelegate == null)
            {
                _clickDelegate = new EventDelegate(ShowCategoryScreen);
            }

            if (!_button.onClick.Contains(_clickDelegate))
            {
                _button.onClick.Add(_clickDelegate);
            }
        }

        private void OnDisable()
        {
            if (_button != null && _clickDelegate != null)
            {
                _button.onClick.Remove(_clickDelegate);
            }
        }
    }
}
