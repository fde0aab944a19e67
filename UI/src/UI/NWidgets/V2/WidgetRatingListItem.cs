/*
 * View for one row of a rating list. The row either shows an entity's rank, points, icon and info
 * labels, or acts as a range separator. The data comes from an IRatingListItemData model. Activate
 * stores the model and Refresh copies every displayed value from it, while OnEnable/OnDisable wire
 * the three buttons to handlers that forward clicks back to the model. Info label colors can be
 * pinned by the caller, and Refresh then leaves them alone.
 */
namespace UI.NWidgets.V2 {
    using System;
    using Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions;
    using Core.Utilities.Extensions;
    using NScreens.LeagueScreen.Model;
    using NScreens.LeagueScreen.Widgets;
    using QUATELOR.Common;
    using QUATELOR.Common.Helpers;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
    using SA.Common;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class WidgetRatingListItem : MonoBehaviour, IListItem<WidgetRatingListItemData.IRatingListItemData, IListItemParent> {
        public enum State {
            Default,
            Long,
            LongArrow
        }
        
        #region Init


        [SerializeField] private UILabel _top3Label;
        [SerializeField] private UILabel _topNormalLabel;
        [SerializeField] private RatingChangeWidget _ratingChangeWidget;
        [SerializeField] private GameObject _isCurrentUserSprite;
        [SerializeField] private GameObject _itemObject;
        [SerializeField] private GameObject _separatorObject;
        [SerializeField] private UILabel _separatorLabel;
        [SerializeField] private Transform _contextMenuMarker;
        [SerializeField] private LeagueEntityIconWidget _entityIcon;
        [SerializeField] private UILabel _infoTopLabel;
        [SerializeField] private UILabel _infoBottomLabel;
        [SerializeField] private UILabel _pointsLabel;
        [SerializeField] private UISprite _separatorLeft;
        /// <summary>
        /// The default separator color is shared by both separators on rows that are not the
        /// current entity.
        /// </summary>
        [SerializeField, Space] private Color _separatorDefaultColor = new Color(0f, 0.2314f, 0.5412f, 0.3f);
        [SerializeField] private Color _separatorMineLeftColor = new Color(0.1255f, 1f, 0.0353f, 0.3f);

        [SerializeField] private UISprite _separatorRight;

        //default position = -146
        //long = -175
        [SerializeField] private int _separatorRightDefaultPosition = -146;
        /// <summary>
        /// The right separator's local x is -146 normally and -175 when the model reports a long
        /// points value.
        /// </summary>
        [SerializeField] private int _separatorRightLongPosition = -175;
        [SerializeField] private Color _separatorMineRightColor = new Color(0.1255f, 1f, 0.0353f, 0.0784f);
        [SerializeField] private UIWidget _innerContainerPoints;
        [SerializeField] private GameObject _clickableGameObject;
        [SerializeField] private UIButton _iconButton;
        [SerializeField] private UIButton _infoButton;

        [SerializeField] private UIButton _clickableButton;

        //-30 default position in clickable scene
        [SerializeField] private int _innerContainerPointsDefaultPosition;

        [SerializeField] private int _innerContainerPointsClickablePosition = -30;

        #endregion

        #region Variables

        private WidgetRatingListItemData.IRatingListItemData _model;
        /// <summary>
        /// While true, Refresh keeps the caller's info label colors instead of applying the
        /// model's.
        /// </summary>
        private bool _hasCustomInfoColors;

        #endregion

        #region Methods
        
        /// <summary>
        /// The parent is ignored; the row depends only on the model.
        /// </summary>
        public void Activate(WidgetRatingListItemData.IRatingListItemData source, IListItemParent parent) {
            Setup(source);
        }

        // separator item - some kind of ugly
        public void Activate(string from, string to) {
            _itemObject.SetActive(false);
            _separatorObject.SetActive(true);
            _separatorLabel.text = $"{@from}-{to}";
        }

        /// <summary>
        /// The colors apply at once. The flag keeps later Refresh calls from replacing them.
        /// </summary>
        public void SetInfoLabelColors(Color colorTop, Color colorBot) {
            _hasCustomInfoColors = true;
            _infoTopLabel.color = colorTop;
            _infoBottomLabel.color = colorBot;
        }

        /// <summary>
        /// Only clears the flag, so the pinned colors stay visible until the next Refresh applies
        /// the model's colors.
        /// </summary>
        public void ReleaseInfoLabelColors() {
            _hasCustomInfoColors = false;
        }

        private void Setup(WidgetRatingListItemData.IRatingListItemData itemData) {
            _model = itemData;
            // The separator object is hidden again, which matters when a pooled row was previously
            // used as a separator.
            if (_itemObject != null && _separatorObject != null) {
                _itemObject.SetActive(true);
                _separatorObject.SetActive(false);
            }
            Refresh();
        }

        private void Refresh() {
            // Exactly one of the two rank labels is visible: the top-3 style for ranks 1 to 3, the
            // normal style otherwise. Both receive the same text and color.
            _top3Label.gameObject.SetActive(_model.IsTop3);
            _top3Label.text = _model.RatingText;
            _top3Label.color = _model.RatingTextColor;

            _topNormalLabel.text = _model.RatingText;
            _topNormalLabel.gameObject.SetActive(!_model.IsTop3);
            _topNormalLabel.color = _model.RatingTextColor;

            if (_ratingChangeWidget != null) {
                _ratingChangeWidget.Setup(_model.RatingChange);
            }

            _isCurrentUserSprite.SetActive(_model.IsCurrentEntity);
            _separatorLeft.color = _model.IsCurrentEntity ? _separatorMineLeftColor : _separatorDefaultColor;
            // The left separator is hidden for corporation rows.
            _separatorLeft.cachedGameObject.SetActive(!_model.IsCorporation);

            _separatorRight.color = _model.IsCurrentEntity
                ? _separatorMineRightColor
                : _separatorDefaultColor;

            // The top info label is hidden when its text is null or empty, as with players who
            // have no corporation tag.
            _infoTopLabel.gameObject.SetActive(!string.IsNullOrEmpty(_model.InfoTextTop));
            _pointsLabel.text = ValueFormatHelper.ApplyFormatLong(_model.Points, NFormatHelperEnums.ValueFormatLong.Power);
            _infoTopLabel.text = _model.InfoTextTop;
            _infoBottomLabel.text = _model.InfoTextBottom;

            // The model fills the icon itself, because corporation and user rows supply different
            // icon data.
            _model.SetupIcon(_entityIcon);
            if (!_hasCustomInfoColors) {
                _infoTopLabel.color = _model.InfoTextColorTop;
                _infoBottomLabel.color = _model.InfoTextColorBottom;
            }

            // Layout adjustments run only when a clickable object is assigned. The right separator
            // moves for long points values, and the points container shifts to -30 for clickable
            // rows to leave space for the clickable element.
            if (_clickableGameObject != null) {
                var rightXPos = _model.HasLongPointsValue ? _separatorRightLongPosition : _separatorRightDefaultPosition;
                ChangePosition(_separatorRight, 0, rightXPos);

                var innerContainerXPos = _model.IsClickable
                    ? _innerContainerPointsClickablePosition
                    : _innerContainerPointsDefaultPosition;

                ChangePosition(_innerContainerPoints, 0, innerContainerXPos);

                _clickableGameObject.SetActive(_model.IsClickable);
            }
        }

        #endregion

        #region Subscribtions

        private void OnEnable() {
            // Because AddIfNotPresent is used, repeated enables do not stack duplicate listeners.
            // OnDisable removes the same three handlers.
            _clickableButton.onClick.AddIfNotPresent(Clicked);
            _iconButton.onClick.AddIfNotPresent(IconClicked);
            _infoButton.onClick.AddIfNotPresent(InfoClicked);
        }

        private void OnDisable() {
            _clickableButton.onClick.RemoveIfPresent(Clicked);
            _iconButton.onClick.RemoveIfPresent(IconClicked);
            _infoButton.onClick.RemoveIfPresent(InfoClicked);
        }

        #endregion

        private void InfoClicked() {
            // The context-menu marker is passed along so that the listener can position a menu at
            // this row.
            _model.InfoClicked(_contextMenuMarker);
        }

        private void IconClicked() {
            _model.IconClicked(_contextMenuMarker);
        }
        
        private void Clicked() {
            _model.Clicked();
        }

        /// <summary>
        /// localPosition is a struct copy, so the modified vector must be assigned back. Index 0 is
        /// x.
        /// </summary>
        private void ChangePosition(UIWidget widget, int vectorIndex, int value) {
            var oldPosition = widget.cachedTransform.localPosition;
            oldPosition[vectorIndex] = value;
            widget.cachedTransform.localPosition = oldPosition;
        }
    }
}
