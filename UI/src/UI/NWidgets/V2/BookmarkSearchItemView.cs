/*
 * Renders one bookmark list row in one of three looks: a normal bookmark, an empty slot, or an
 * additional slot offering a purchase. Activate with item data selects the normal look and fills
 * name, level, avatar, comment and coordinates from the bookmark and the galaxy entity at its
 * planet. Activate with a slot type only switches the look. The row's buttons open a
 * share/edit/delete context menu, buy a new slot, or leave the screen and center the map on the
 * planet.
 */
using Core;
using Game.GlobalMode.Helpers;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens;
using UI.NScreens.NSubScreensBookmarks.BookmarkContextMenuOption;
using UI.NStandalones;
using UnityEngine;
using Core.Utilities.Extensions;
using UI.NWidgets.V2.WidgetBookmarkListItemData;

namespace UI.NWidgets.V2
{
    public class BookmarkSearchItemView : MonoBehaviour,
        NWrapContentBridge.IListItem<IBookmarkListItemData, NWrapContentBridge.IListItemParent>
    {
         [SerializeField] private UILabel _labelUserName;
        [SerializeField] private UILabel _labelUserLevel;
        [SerializeField] private UILabel _labelCommentary;
        [SerializeField] private UILabel _labelCoordinatesX;
        [SerializeField] private UILabel _labelCoordinatesY;
        [SerializeField] private GameObject _additionalSlot;
        [SerializeField] private GameObject _normalSlot;
        [SerializeField] private GameObject _emptySlot;
        [SerializeField] private NWidgetSocialAvatar _nWidgetSocialAvatar;
        [SerializeField] private UIButton _buttonOpenContextMenu;
        [SerializeField] private UIButton _buttonBuySlot;
        [SerializeField] private UILabel _labelBuySlot;
        [SerializeField] private Transform _buttonOpenContextMenuTransform;
        [SerializeField] private UIButton _buttonLocation;
        /// <summary>
        /// _model is set only by the data overload of Activate; the slot-type overload keeps
        /// whatever model the row already had.
        /// </summary>
        private BookmarkListSlotType _slotType;
        private IBookmarkListItemData _model;

        /// <summary>
        /// This row's option instances are reused for every menu it opens and are re-bound to the
        /// current data before each showing.
        /// </summary>
        public BaseContextMenuOption[] _contextMenuOptions = new BaseContextMenuOption[]
        {
            new BookmarkShareContextMenuOption(),
            new BookmarkEditContextMenuOption(), new BookmarkDeleteContextMenuOption(),
        };

        private void Start()
        {
            _buttonOpenContextMenu.onClick.AddIfNotPresent(OnOpenContextMenu);
            _buttonBuySlot.onClick.AddIfNotPresent(OnBuySlotButton);
            _buttonLocation.onClick.AddIfNotPresent(CenterOnPlanet);
        }
         private void OnBuySlotButton()
        {
            // Buying needs a premium total of at least the new slot price; for example, a price of
            // 200 against a total of 150 closes the screen and opens promo actions, while equal
            // values buy.
            if (GameClient.Instance.User.Bookmarks.NewSlotPrice() > GameClient.Instance.User.PremiumModule.Total)
            {
                // Start the promote action scren instead
                QUATELORSystem.Instance.Back();
                ShowUIScreen.ShowPromoActionsScreen(null);
            }
            else
            {
                BuyBookmarkSlotCmd cmd = new BuyBookmarkSlotCmd();
                // The callback publishes OnBookmarkEdited, which the sub-screen handles by
                // returning to Slots and refreshing, so the new slot appears.
                GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.ReloadOnAny, b =>
                {
                    BookmarkEvents.OnBookmarkEdited.Publish();
                }, null);
            }
        }

              private void CenterOnPlanet()
        {
            // The screen is backed out of first, then the map is centered on the bookmark's planet
            // id.
            QUATELORSystem.Instance.Back();
            GlobalMapModeHelper.ShowObjectOnMap(_model.PlanetID);
        }

        private void Setup(IBookmarkListItemData itemData)
        {
            _model = itemData;
            // Any activation with data forces the normal look.
            _slotType = BookmarkListSlotType.normal;
            Refresh();
        }

        private void Setup(BookmarkListSlotType slotType)
        {
            _slotType = slotType;
            Refresh();
        }

        private void Refresh()
        {
            switch (_slotType)
            {
            case BookmarkListSlotType.additional:
                _normalSlot.SetActive(false);
                _emptySlot.SetActive(false);
                _additionalSlot.SetActive(true);
                // The price is read once on refresh; the label does not follow later price
                // changes.
                _labelBuySlot.text = GameClient.Instance.User.Bookmarks.NewSlotPrice().ToString();
                break;
            case BookmarkListSlotType.normal:
                var entity = GameClient.Instance.User.Galaxy.GetEntity(_model.PlanetID);
                // The name is built as tag then user: tag "ABC" with user "Pilot" gives "[ABC]
                // Pilot", and no tag gives just "Pilot".
                string generatedUserName = string.Empty;
                if (entity != null)
                {
                    if (entity is ClientGalaxyPlanet planet)
                    {

                        if (!string.IsNullOrEmpty(planet.CorporationTag))
                        {
                            generatedUserName =
                                generatedUserName + "[" + planet.CorporationTag + "] ";
                        }

                        if (planet.UserName != null)
                        {
                            generatedUserName = generatedUserName + planet.UserName;
                        }

                        if (planet.MccLevel != 0)
                        {
                            _labelUserLevel.text = planet.MccLevel.ToString();
                        }
                        else { _labelUserLevel.text = "0"; }

                        // The avatar is set from this bookmark's stored avatar (none resets it),
                        // so nothing from a previous use of the row stays.
                        _nWidgetSocialAvatar.SetTexture(_model.userAvatar, 50, 50, false);
                        _nWidgetSocialAvatar.SetRank(planet.UserPower);
                        _labelUserName.text = generatedUserName;
                    }
                }

                // This covers a missing entity, a non-planet entity, or a planet with neither tag
                // nor user name; the row then shows the localized empty-planet text and level 0.
                if (generatedUserName == string.Empty)
                {
                    _labelUserName.text = NLocaleSystem.GetString("bookmarks_empty_planet");
                    _labelUserLevel.text = "0";
                }

                _emptySlot.SetActive(false);
                _additionalSlot.SetActive(false);
                _normalSlot.SetActive(true);

                _labelCommentary.text = _model.Commentary;
                // Each coordinate is followed by a semicolon, so X of 12 shows as "12;".
                _labelCoordinatesX.text = _model.CoordX.ToString() + ";";
                _labelCoordinatesY.text = _model.CoordY.ToString() + ";";
                break;
            case BookmarkListSlotType.empty:
                _additionalSlot.SetActive(false);
                _normalSlot.SetActive(false);
                _emptySlot.SetActive(true);
                break;
            }
        }

        private void OnOpenContextMenu() { OpenContextMenu(_model); }

        private void OpenContextMenu(IBookmarkListItemData itemData)
        {
            // The wrapper's constructor casts to BookmarkData, so opening the menu throws for item
            // data of any other type.
            BookmarkContextMenuItemInfo model = new BookmarkContextMenuItemInfo(itemData);

            foreach (var option in _contextMenuOptions) { option.Setup(model); }

            // The menu id joins a fixed prefix with the item name. Options reporting themselves
            // unavailable are hidden rather than shown disabled.
            QUATELORSystem.Instance.ShowContextMenu(
                new ContextMenuStandaloneWidget.Parameters(
                    _contextMenuOptions,
                    _buttonOpenContextMenuTransform.position)
                {
                    Id = "BookmarkItem" + itemData.Name,
                    Pivot = UIWidget.Pivot.Right,
                    ShowDisabledOptions = false,
                });
        }

        private void OnCloseContextMenu()
        {
        }

        private void OnDestroy() { }

        /// <summary>
        /// The parent argument is not stored; only the data is used.
        /// </summary>
        public void Activate(IBookmarkListItemData source, NWrapContentBridge.IListItemParent parent)
        {
            Setup(source);
        }
        public void Activate(BookmarkListSlotType slotType)
        {
            Setup(slotType);
        }
    }
}
