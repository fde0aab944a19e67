/*
 * List row for a bookmark. The list calls Activate with the item data, which is stored as the
 * model before Refresh runs, and the parent argument is ignored.
 */
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using UI.NStandalones;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using UnityEngine;

namespace UI.NWidgets.V2
{
    public class BookmarkAddSlotView : MonoBehaviour, IListItem<IBookmarkListItemData, IListItemParent>
    {
        [SerializeField] private UIButton _buttonOpenContextMenu;
        [SerializeField] private UIButton _buttonLocation;
        [SerializeField] private UIButton _buttonShare;
        [SerializeField] private UIButton _buttonEdit;
        [SerializeField] private UIButton _buttonDelete;
        [SerializeField] private NWidgetSocialAvatar _widgetAvatar;
        private IBookmarkListItemData _model;
        /// <summary>
        /// Each row gets its own share, edit and delete option objects, in that order, created when
        /// the component is instantiated.
        /// </summary>
        public BaseContextMenuOption[] _contextMenuOptions = new BaseContextMenuOption[]
        {
            new NScreens.NSubScreensBookmarks.BookmarkContextMenuOption.BookmarkShareContextMenuOption(),
            new NScreens.NSubScreensBookmarks.BookmarkContextMenuOption.BookmarkEditContextMenuOption(),
            new NScreens.NSubScreensBookmarks.BookmarkContextMenuOption.BookmarkDeleteContextMenuOption()
        };

        private void Start()
        {

        }

        private void Setup(IBookmarkListItemData itemData)
        {
            _model = itemData;

            Refresh();
        }

        private void Refresh()
        {

        }

        private void OnCloseContextMenu()
        {

        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Activate is the list's entry point and the only caller of Setup in this class; parent is
        /// not used.
        /// </summary>
        public void Activate(IBookmarkListItemData source, IListItemParent parent)
        {
            Setup(source);
        }
    }
}
