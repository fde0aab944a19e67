/*
 * Shows one buff indicator, for shield, war or resources, that lights up when the user has any
 * buff of its kind and opens the boost categories screen on click. OnEnable draws the current
 * state, then subscribes to the buff added and removed events. Each event re-counts buffs when it
 * concerns this item's kind, and OnDisable unsubscribes. The resources item counts both Resources
 * and Bonus buffs, and ButtonSubscribe can be called repeatedly without attaching the click
 * handler twice.
 */
using Client.Helpers;
using Client.Wrappers.Tutorial;
using UI.NScreens;
using QUATELOR;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Storable.Planet;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class NBuffItem : MonoBehaviour
    {
        [SerializeField] private BuffType _itemType;
        [SerializeField] private Color _inactiveColor;
        [SerializeField] private Color _activeColor;

        [SerializeField] private string _iconActiveSpriteName;
        [SerializeField] private string _iconInactiveSpriteName;
        [SerializeField] private NBaseButton _button;
        [SerializeField] private UISprite _icon;
        [SerializeField] private UISprite _glowActiveSprite;
        [SerializeField] private UISprite _addPlusSprite;

        private bool _isActive;

        /// <summary>
        /// Writes one colour into all four button states, so hover, press and disabled do not
        /// change the tint.
        /// </summary>
        private Color Color
        {
            set
            {
                _button.defaultColor = value;
                _button.hover = value;
                _button.pressed = value;
                _button.disabledColor = value;
                _button.UpdateColor(true);
            }
        }

        private void OnBuffsCountChanged(Buff buff)
        {
            // Bonus buffs are matched to the resources item, as UpdateItemState counts them there.
            // A category not listed here falls through and refreshes every item.
            switch (buff.GetBuffCategory() )
            {
                case BuffCategory.Resources:
                    if (_itemType != BuffType.Resources)
                    {
                        return;
                    }
                    break;

                case BuffCategory.Bonus:
                    if (_itemType != BuffType.Resources)
                    {
                        return;
                    }
                    break;

                case BuffCategory.War:
                    if (_itemType != BuffType.War)
                    {
                        return;
                    }
                    break;

                case BuffCategory.Shield:
                    if (_itemType != BuffType.Shield)
                    {
                        return;
                    }
                    break;
                }

            UpdateItemState();
        }

        private void UpdateItemState()
        {
            // An item type not listed keeps a count of zero and shows as inactive.
            int buffsCount = 0;
            switch (_itemType)
            {
                case BuffType.Shield:
                    buffsCount = BuffsHelper.BuffCountInCategory(BuffCategory.Shield);
                    break;
                case BuffType.War:
                    buffsCount = BuffsHelper.BuffCountInCategory(BuffCategory.War);
                    break;
                case BuffType.Resources:
                    // Example: one resource buff and two bonus buffs give 3, so the resources item
                    // is active.
                    buffsCount = BuffsHelper.BuffCountInCategory(BuffCategory.Resources) + BuffsHelper.BuffCountInCategory(BuffCategory.Bonus);
                    break;
            }
            _isActive = buffsCount > 0;

            Color = _isActive ? _activeColor : _inactiveColor;
            _icon.spriteName = _isActive ? _iconActiveSpriteName : _iconInactiveSpriteName;
            _glowActiveSprite.gameObject.SetActive(_isActive);
            // The glow marks the active state and the plus sprite the inactive one, so exactly one
            // of them is shown.
            _addPlusSprite.gameObject.SetActive(!_isActive);

            // Re-subscribing here is harmless because ButtonSubscribe removes the handler first.
            ButtonSubscribe();
        }

        private void Subscribe()
        {
            GameClient.Instance.User.Buffs.OnBuffAdded += OnBuffsCountChanged;
            GameClient.Instance.User.Buffs.OnBuffRemoved += OnBuffsCountChanged;

            ButtonSubscribe();
        }

        private void Unsubscribe()
        {
            GameClient.Instance.User.Buffs.OnBuffAdded -= OnBuffsCountChanged;
            GameClient.Instance.User.Buffs.OnBuffRemoved -= OnBuffsCountChanged;

            _button.OnPostponedClick -= OnItemClick;

        }

        private void ButtonSubscribe()
        {
            // Removing before adding keeps exactly one OnItemClick attached. This matters because
            // OnEnable reaches this method twice, through UpdateItemState and through Subscribe.
            _button.OnPostponedClick -= OnItemClick;
            _button.OnPostponedClick += OnItemClick;

        }

        private void OnItemClick()
        {
            // Clicks are ignored entirely during the tutorial.
            if (TutorialHelper.IsInTutorialMode)
            {
                return;
            }

            // None is kept for any item type not mapped below, and the resources item opens the
            // screen at the Peace section.
            var startShowingBoostCategoriesFrom = NScreens.NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.None;

            switch (_itemType)
            {
                case BuffType.Shield:
                    startShowingBoostCategoriesFrom = NScreens.NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.Shields;
                    break;
                case BuffType.War:
                    startShowingBoostCategoriesFrom = NScreens.NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.War;
                    break;
                case BuffType.Resources:
                    startShowingBoostCategoriesFrom = NScreens.NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.Peace;
                    break;
            }

            var boostCategoriesStartParams =
                new NScreens.NBoostCategoriesScreen.NBoostsCategoriesScreenParameters(startShowingBoostCategoriesFrom);

            QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.BoostCategories, boostCategoriesStartParams);
        }

        private void OnEnable()
        {
            // The state is drawn before subscribing, so the item is correct even if no buff event
            // arrives.
            UpdateItemState();
            Subscribe();
        }

        private void OnDisable()
        {
            // Also detaches the click handler, so a disabled item does not open the screen.
            Unsubscribe();
        }
    }
}
