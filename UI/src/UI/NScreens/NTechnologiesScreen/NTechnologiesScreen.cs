/*
 * Shows a scrolling list of technology rows through a wrap-content widget, which asks this screen
 * to fill each recycled cell from the model's WrapContentData. On activation the model is
 * initialized and events are subscribed. The widget then gets its MaxIndex from the data length
 * and is initialized, and the view is centered on a requested technology or on the model's focus
 * row. GetRoute centers on a technology's row, remembers its button, and returns a substitute
 * button that FixedUpdate keeps placed on the real one until the user drags. Hiding removes the
 * highlight, unsubscribes and uninitializes the model.
 */
#region Using Directives

using System;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NTechnologiesScreen.Items;
using UI.NScreens.NTechnologiesScreen.Model;
using UnityEngine;
#endregion

namespace UI.NScreens.NTechnologiesScreen
{
    public class NTechnologiesScreen : QUATELORScreen
    {
        #region Fields
        [SerializeField] private NWrapContent _wrapContent;
        private TechnologiesScreenModel _model = new TechnologiesScreenModel();

        [SerializeField] private NScrollView _scrollView;
        /// <summary>
        /// Row index and cell slot of the technology whose button OnInitializeItem reports to the
        /// substitute widget; it starts at row 0, bottom cell, and GetRoute replaces it.
        /// </summary>
        private NTechnologiesScreenWrapCellItem.Position _highlightedTechnologyPosition
        = new NTechnologiesScreenWrapCellItem.Position(0, TechnologiesRowModel.Cell.Bot);

        /// <summary>
        /// Returned by GetRoute as the route button for a technology; FixedUpdate moves it onto the
        /// position of _buttonToHighlight.
        /// </summary>
        [SerializeField] private CommonTutorialSubstituteWidget _technologyBtnSubstitute;

        private HighlightedElement _highlightedElement;

        /// <summary>
        /// Set by GetRoute and cleared on hide or as soon as the scroll view is dragged;
        /// FixedUpdate does nothing while it is null.
        /// </summary>
        private UIButton _buttonToHighlight;

        /// <summary>
        /// Guards Subscribe and Unsubscribe so the handlers are added at most once and removed only
        /// if they were added.
        /// </summary>
        private bool _isSubscribed = false;

        /// <summary>
        /// Kept from the last activation so the Back cases can recenter on the same technology.
        /// </summary>
        private NTechnologiesScreenParameters _screenParameters = null;
        #endregion

        #region Properties

        public override ScreenType ScreenType
        {
            get { return ScreenType.Technologies; }
        }
        #endregion

        /// <summary>
        /// Turns dragging on or off for every UIDragScrollView among this object's children.
        /// </summary>
        public void ToggleDragAbility(bool enable)
        {
            var dragScrollViews = GetComponentsInChildren<UIDragScrollView>();
            foreach (var view in dragScrollViews)
            {
                view.enabled = enable;
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            _screenParameters = parameters as NTechnologiesScreenParameters;

            _model.Init();

            // Subscribing happens before the widget is initialized, so any cell setup the widget
            // triggers reaches OnInitializeItem.
            Subscribe();

            // Last valid row index, for example 12 rows give 11; with no rows it becomes -1.
            _wrapContent.MaxIndex = _model.WrapContentData.Length - 1;

            // Init must be called after proper this.MaxIndex value is assigned (otherwise it can lead to NullReference)
            _wrapContent.Init();

            switch (parameters.ShowType)
            {
                case QUATELORScreen.ShowType.Open:

                    NTechnologiesScreenParameters screenParameters = parameters as NTechnologiesScreenParameters;

                    if (screenParameters != null && !string.IsNullOrEmpty(screenParameters.TechId))
                    {
                        // With a TechId, GetRoute centers the list on that technology, and its
                        // substitute button is wrapped in a highlight. The true argument is
                        // noErrorOnNull.
                        _highlightedElement = new HighlightedElement(new ButtonTarget(GetRoute(new ScreenWithExtraInfo(ScreenType.Technology, screenParameters.TechId), true)), null, false, false);
                    }
                    else
                    {
                        _wrapContent.CenterOn(_model.FocusIndex, true);
                    }

                    break;

                case QUATELORScreen.ShowType.BackFromScreen:
                case QUATELORScreen.ShowType.BackFromSubscreen:
                case QUATELORScreen.ShowType.Back:

                    // A null or empty TechId falls back to the focus index.
                    if (_screenParameters == null || string.IsNullOrEmpty(_screenParameters.TechId))
                    {
                        _wrapContent.CenterOn(_model.FocusIndex, true);
                    }
                    else
                    {
                        // Recenters on the row of the technology passed in at this activation.
                        _wrapContent.CenterOn(_model.GetTechCellPosition(_screenParameters.TechId).WrapCellIndex, true);
                    }

                    break;
            }
        }

        /// <summary>
        /// For a Technology route, ExtraInfo is taken as the technology id and the list is centered
        /// on its row. The first cell the widget currently holds that has a card for that id
        /// supplies _buttonToHighlight. If no cell has it, the field is left as it was. The
        /// substitute widget is initialized with the list and returned. Other routes go to the base
        /// class.
        /// </summary>
        public override UIButton GetRoute(ScreenWithExtraInfo screenRouteInfo, bool noErrorOnNull = false)
        {
            if (screenRouteInfo.Type == ScreenType.Technology)
            {
                string techId = screenRouteInfo.ExtraInfo;

                NTechnologiesScreenWrapCellItem.Position position = _model.GetTechCellPosition(techId);


                _wrapContent.CenterOn(position.WrapCellIndex, true);

                var items = _wrapContent.GetItems<NTechnologiesScreenWrapCell>();
                for (int i = 0; i < items.Count; i++)
                {
                    var card = items[i].GetItem(techId);
                    if (card != null)
                    {
                        _buttonToHighlight = card.GetButton();
                        break;
                    }
                }

                // Stored so OnInitializeItem can point the substitute at the real button when that
                // row's cell is set up later.
                _highlightedTechnologyPosition = _model.GetTechCellPosition(techId);

                _technologyBtnSubstitute.Init(_wrapContent);
                return _technologyBtnSubstitute.GetComponent<UIButton>();
            }

            return base.GetRoute(screenRouteInfo, noErrorOnNull);
        }

        protected override void ScreenHideFinished()
        {
            // CLEAR MEMORY
            if (_highlightedElement != null)
            {
                UINavigationSystemHelper.RemoveHighlight(_highlightedElement);
            }
            _buttonToHighlight = null;

            Unsubscribe();

            _model.Uninit();

            base.ScreenHideFinished();
        }

        /// <summary>
        /// Each physics step the substitute button is moved onto the real button if their positions
        /// differ; a drag drops the link, and the substitute stays where it last was.
        /// </summary>
        private void FixedUpdate()
        {
            if (_buttonToHighlight == null)
            {
                return;
            }

            if (_scrollView.isDragging)
            {
                _buttonToHighlight = null;
            }

            if (_buttonToHighlight != null)
            {
                if (!_technologyBtnSubstitute.transform.position.Equals(_buttonToHighlight.transform.position))
                {
                    _technologyBtnSubstitute.transform.position = _buttonToHighlight.transform.position;
                }
            }
        }

        /// <summary>
        /// realIndex indexes WrapContentData and wrapIndex is unused. Only the highlighted
        /// technology's row reports its button for the remembered cell slot; a missing button is
        /// skipped.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            var cell = go.GetComponent<NTechnologiesScreenWrapCell>();
            cell.Setup(_model.WrapContentData[realIndex]);

            if (realIndex != _highlightedTechnologyPosition.WrapCellIndex)
            {
                return;
            }

            var btn = cell.GetButton(_highlightedTechnologyPosition.Cell);
            if (btn == null)
            {
                return;
            }

            _technologyBtnSubstitute.OnRealThingShown(btn.gameObject);
        }

        private void OnDataChanged()
        {
            // update number of wrap cells
            _wrapContent.UpdateWrappedContent();
        }

        private void Subscribe()
        {
            if (_isSubscribed)
            {
                return;
            }

            _wrapContent.onInitializeItem += OnInitializeItem;
            _model.OnDataHasChangedEvent += OnDataChanged;

            _isSubscribed = true;
        }

        private void Unsubscribe()
        {
            if (!_isSubscribed)
            {
                return;
            }

            _wrapContent.onInitializeItem -= OnInitializeItem;
            _model.OnDataHasChangedEvent -= OnDataChanged;

            _isSubscribed = false;
        }


        private struct TechCardPosition
        {
            public int X;
            public TechnologiesRowModel.Cell Cell;

            public TechCardPosition(int x, TechnologiesRowModel.Cell cell)
            {
                X = x;
                Cell = cell;
            }
        }
    }
}
