/*
 * Renders one row of a league rating list: either a range separator, or an entry with its
 * position, rating change, current-entity marker and info. Setup initializes the view on first use
 * and deactivates any earlier binding before applying new data, so one row can be rebound many
 * times. Entries are bound through Activate; the OnActivated override then runs Refresh, which
 * copies view model and parameter values into the widgets. The icon button and the info button
 * both open the same context menu for the bound entry.
 */
using Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using UI.NStandalones;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueEntityItem : ViewBase<LeagueEntityItemViewModel, ViewParams<LeagueEntityInfo>>
    {
        [SerializeField] private UILabel _top3Label;
        [SerializeField] private UILabel _topNormalLabel;
        [SerializeField] private RatingChangeWidget _ratingChangeWidget;
        [SerializeField] private UI.NScreens.LeagueScreen.LeagueEntityInfoWidget _infoWidget;
        [SerializeField] private GameObject _isCurrentUserSprite;
        [SerializeField] private GameObject _itemObject;
        [SerializeField] private GameObject _separatorObject;
        
        [SerializeField] private UILabel _separatorLabel;
        [SerializeField] private GameObject _separatorLeft;
        [SerializeField] private UIButton _buttonLeagueRatingItemIcon;
        [SerializeField] private UIButton _buttonLeagueRatingItemInfo;
        [SerializeField] private Transform _contextMenuMarker;

        /// <summary>
        /// The same option instances are reconfigured with the current entry before every menu
        /// show.
        /// </summary>
        private BaseContextMenuOption[] _contextMenuOptions = new BaseContextMenuOption[]
            {new SendPrivateMessageContextMenuOption()};

        public void Setup(LeagueEntityInfo info)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            if (IsActive)
            {
                // Rebinding an active row deactivates it first, so Activate below starts from an
                // inactive view.
                Deactivate(false);
            }

            _itemObject.SetActive(!info.IsSeparator);
            _separatorObject.SetActive(info.IsSeparator);
            _separatorLeft.SetActive(!info.IsCorporation);
            // Separator rows return before Activate, so OnActivated and Refresh do not run for
            // them; SeparatorFrom 51 and SeparatorTo 100 display as "51-100".
            if (info.IsSeparator)
            {
                _separatorLabel.text = string.Format("{0}-{1}", info.SeparatorFrom, info.SeparatorTo);
                return;
            }

            Activate(new ViewParams<LeagueEntityInfo>(info), false);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            // Refreshing on every activation means a rebound row shows the newest entry's values.
            Refresh();
        }

        private void Refresh()
        {
            UnityEngine.Debug.LogWarning("Refresh" + ViewParams.Value.AvatarUrl + " " + ViewParams.Value.RatingChange +
                                         " " + ViewParams.Value.UserName);
            // Only one of the two position labels is visible, and both get the same text and
            // colour; rating 0 shows "1." in the top-3 label.
            _top3Label.gameObject.SetActive(ViewModel.IsTop3);
            _top3Label.text = ViewModel.RatingText;
            _top3Label.color = ViewModel.RatingTextColor;

            _topNormalLabel.text = ViewModel.RatingText;
            _topNormalLabel.gameObject.SetActive(!ViewModel.IsTop3);
            _topNormalLabel.color = ViewModel.RatingTextColor;

            _ratingChangeWidget.Setup(ViewModel.RatingChange);

            _isCurrentUserSprite.SetActive(ViewModel.IsCurrentEntity);


            _infoWidget.Setup(ViewParams.Value);
        }

        protected override void Subscribe()
        {
            _buttonLeagueRatingItemIcon.onClick.AddIfNotPresent(IconClicked);
            _buttonLeagueRatingItemInfo.onClick.AddIfNotPresent(InfoClicked);
        }

        protected override void Unsubscribe()
        {
            _buttonLeagueRatingItemIcon.onClick.RemoveIfPresent(IconClicked);
            _buttonLeagueRatingItemInfo.onClick.RemoveIfPresent(InfoClicked);
        }

        private void IconClicked()
        {
            ShowContextMenu();
        }

        private void InfoClicked()
        {
            ShowContextMenu();
        }

        private void ShowContextMenu()
        {
            ContextMenuOptionInfo contextMenuOptionInfo =
                new ContextMenuOptionInfo(ViewParams.Value);
            foreach (BaseContextMenuOption contextMenuOption in _contextMenuOptions)
            {
                contextMenuOption.Setup(contextMenuOptionInfo);
            }

            // The menu Id includes the entry's Id, so each row's menu is identified separately;
            // disabled options are hidden, and the menu pivots on its left edge at the marker
            // position.
            QUATELOR.QUATELORSystem.Instance.ShowContextMenu(
                new ContextMenuStandaloneWidget.Parameters(_contextMenuOptions, _contextMenuMarker.position)
                {
                    Id = "LeagueRatingItem_" + ViewParams.Value.Id,
                    Pivot = UIWidget.Pivot.Left,
                    ShowDisabledOptions = false
                });
        }
    }
}
