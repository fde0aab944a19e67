/*
 * Runs the corporation flag editor, where the player picks a front emblem, a back emblem and three
 * colors with a live preview. On activation the provider's current edit source is kept as
 * _previous, a fresh copy _current is filled from its flag and attached, and three wrap-content
 * lists are built, with the two banner lists centered on the previous emblem offsets. Centering
 * events from the controller emulation widgets, hooked in OnEnable and unhooked in OnDisable, feed
 * SetForeground, SetBackground and SetColor, which write into _current; color events are routed by
 * the right panel's LastButton. Confirm copies _current into _previous and attaches it.
 */
using System.Linq;
using Core.Utilities.ExtendedTypes;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Screens;
using QUATELOR.Widgets.WrapContent;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    /// <summary>
    /// Flag editor. It edits a copy (_current) attached to the flag provider for live preview;
    /// _previous keeps the flag from before, to restore on back or to overwrite on confirm.
    /// </summary>
    public class NCorporationFlagSelectionScreen : QUATELORScreen
    {
        #region Unity Inspector Fields

        /// <summary>
        /// Backs the front emblem list; InitForegroudList calls CenterOn on its WrapContent to show
        /// the previous front emblem.
        /// </summary>
        [SerializeField]
        protected NWrapContentContext FirstBannerContext;
        [SerializeField]
        protected NWrapContentContext SecondBannerContext;
        [SerializeField]
        protected NWrapContentContext ColorSelectionContext;
        /// <summary>
        /// Grid side passed to FillList for both banner lists; a value of 4 gives up to 16 cells,
        /// capped by MaxItemsInAtlas.
        /// </summary>
        [SerializeField]
        protected int FirstColumnEmblemsNumber;
        [SerializeField]
        protected int SecondColumnEmblemsNumber;
        /// <summary>
        /// FillList stops once this many items exist; a value of 0 or less still yields one item,
        /// because the check runs after the first Add.
        /// </summary>
        [SerializeField]
        protected int MaxItemsInAtlas;
        [SerializeField]
        protected NCorporationFlagSelectionRightPanelItem RightPanel;
        [SerializeField]
        protected UIButton ConfirmButton;
        /// <summary>
        /// Each raises OnNewItemCentered with the centered Transform; Subscribe hooks each one to a
        /// single Set method.
        /// </summary>
        [SerializeField]
        private NWrapContentIosControllerEmulationWidget _firstBannerControllerEmulationWidget;
        [SerializeField]
        private NWrapContentIosControllerEmulationWidget _secondBannerControllerEmulationWidget;
        [SerializeField]
        private NWrapContentIosControllerEmulationWidget _colorSelectionControllerEmulationWidget;
        /// <summary>
        /// Pulsed by AnimateArrow when a new item is centered, and reset to scale one in OnEnable.
        /// </summary>
        [SerializeField]
        private ScaleAnimationWidget _firstBannerSelectionAnimationWidget;
        [SerializeField]
        private ScaleAnimationWidget _secondBannerSelectionAnimationWidget;
        [SerializeField]
        private ScaleAnimationWidget _arrowAnimationWidget;
        

        #endregion
        /// <summary>
        /// Created on the first activation only; later activations keep the same bridge.
        /// </summary>
        private NWrapContentBridge<NCorporationFlagSelectionBannerItem, BannerListItemViewModel, IListItemParent> _flagForegroundWrapContentBridge;
        private NWrapContentBridge<NCorporationFlagSelectionBannerItem, BannerListItemViewModel, IListItemParent> _flagBackgroundWrapContentBridge;
        /// <summary>
        /// Replaced with a new bridge on every activation, unlike the two banner bridges.
        /// </summary>
        public NWrapContentBridge<NCorporationFlagSelectionPreColorItem, ColorsListItemViewModel, IListItemParent> ColorSelectionWrapContentBridge { get; set; }
        private NCorporationFlagSelectionBannerItem _previouslySelectedFirstFlag;
        private NCorporationFlagSelectionBannerItem _previouslySelectedSecondFlag;
        /// <summary>
        /// Held by reference so that confirming can refill the same object the provider gave out.
        /// </summary>
        private Game.LocalMode.Behaviour.Buildings.EditFlagSource _previous;
        private Game.LocalMode.Behaviour.Buildings.EditFlagSource _current;
        /// <summary>
        /// Cleared on each activation; decides whether OnBackButtonPressed re-attaches _previous.
        /// </summary>
        private bool _confirmed;
        /// <summary>
        /// Set by OnBackButtonPressed and consumed by the next ScreenHideFinished, which then skips
        /// detaching once.
        /// </summary>
        private bool _skipFlagReset;

        public override ScreenType ScreenType
        {
            get { return ScreenType.CorporationFlagSelection; }
        }

        [SerializeField]
        private float _scaleAnimationMultiplier = 2f;
        [SerializeField]
        private float _scaleAnimationTime = 0.5f;
        [SerializeField]
        private DG.Tweening.Ease _scaleAnimationEase = DG.Tweening.Ease.OutExpo;

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            var flagProvider = GameClient.Instance.FlagProvider;
            // Whatever edit source the provider holds at entry becomes _previous.
            _previous = flagProvider.GetEditFlagSource();
            _current = new Game.LocalMode.Behaviour.Buildings.EditFlagSource();
            // A missing flag starts the copy from a default flag.
            _current.Edit(_previous.Flag.GetValueOrDefault());
            // From here on the provider previews _current, so every edit on this screen shows at
            // once without touching _previous.
            flagProvider.AttachEditSource(_current);
            
            // Reset so that a confirm from an earlier visit does not carry over.
            _confirmed = false;
            InitForegroudList();
            InitBackgroundList();
            InitColorList();

            QUATELORSystem.Instance.MoveUIViewCameraToPoint("AnsibleRing", 1, 2.0f, false, false);
            // Runs after InitColorList, so the panel already holds the color list it needs to
            // center on a slot's color.
            RightPanel.Activate();
        }

        /// <summary>
        /// After Back or Confirm, the hide keeps the edit source that was attached and skips
        /// detaching it once.
        /// </summary>
        protected override void ScreenHideFinished()
        {
            if (!_skipFlagReset)
            {
                // Without a preceding back, the hide drops whatever edit source is attached.
                GameClient.Instance.FlagProvider.DettachEditSource();
            }
            else
            {
                _skipFlagReset = false;
            }

            base.ScreenHideFinished();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Scale is reset to one so that a pulse cut off by disabling does not leave a widget
            // enlarged.
            _arrowAnimationWidget.SetTo(Vector3.one);
            _firstBannerSelectionAnimationWidget.SetTo(Vector3.one);
            _secondBannerSelectionAnimationWidget.SetTo(Vector3.one);

            // Paired with Unsubscribe in OnDisable; the event hooks use plain += and so rely on
            // that pairing to keep a single handler each.
            Subscribe();
        }

        private void InitForegroudList()
        {
            ExtendedList<BannerListItemViewModel> list;
            FillList(out list, FirstColumnEmblemsNumber);

            if (_flagForegroundWrapContentBridge == null)
            {
                _flagForegroundWrapContentBridge =
                    new NWrapContentBridge<NCorporationFlagSelectionBannerItem, BannerListItemViewModel, IListItemParent>(
                        FirstBannerContext, list);
            }

            // With no previous flag, no centering is done and the list keeps its default position.
            if (_previous.Flag != null)
            {
                // Matched by grid offsets rather than Index; the first cell with equal OffsetX and
                // OffsetY wins.
                var previousBanner =
                    list.FirstOrDefault(
                        (y) => y.OffsetX == _previous.Flag.Value.Foreground.OffsetX
                               && y.OffsetY == _previous.Flag.Value.Foreground.OffsetY);
                if (previousBanner != null)
                {
                    int index = list.IndexOf(previousBanner);
                    // The index in the list equals the wrap content position, because the bridge
                    // was built from a list filled in the same order.
                    FirstBannerContext.WrapContent.CenterOn(index);
                }    
            }
            
        }

        private void InitBackgroundList()
        {
            ExtendedList<BannerListItemViewModel> list;
            // The background list is also sized by FirstColumnEmblemsNumber, so both lists have
            // the same layout.
            FillList(out list, FirstColumnEmblemsNumber);

            if (_flagBackgroundWrapContentBridge == null)
            {
                _flagBackgroundWrapContentBridge =
                    new NWrapContentBridge<NCorporationFlagSelectionBannerItem, BannerListItemViewModel, IListItemParent>(
                        SecondBannerContext, list);
            }
            
            if (_previous.Flag != null)
            {
                // Same offset match as the foreground list, read from the previous flag's
                // Background part.
                var previousBanner =
                    list.FirstOrDefault(
                        (y) => y.OffsetX == _previous.Flag.Value.Background.OffsetX
                               && y.OffsetY == _previous.Flag.Value.Background.OffsetY);
                if (previousBanner != null)
                {
                    int index = list.IndexOf(previousBanner);
                    SecondBannerContext.WrapContent.CenterOn(index);
                }
            }
        }

        private void InitColorList()
        {
            ExtendedList<ColorsListItemViewModel> list = new ExtendedList<ColorsListItemViewModel>();

            var bannerColors = GameParams.Instance.CorporationBannerColors;
            // One view model per CorporationBannerColors entry, in the same order, so list
            // positions line up with the wrap content positions used by CenterOn.
            foreach (var bannerColor in bannerColors)
            {
                list.Add(new ColorsListItemViewModel()
                        {
                            CurrentColor = Client.Helpers.SharedSpriteHelper.SharedToColor(bannerColor),
                            RightPanel = RightPanel
                        });
            }

            // The right panel searches this list for PreviousColor when it centers the color
            // picker on the slot being edited.
            RightPanel.SetColorList(list);

            ColorSelectionWrapContentBridge =
                new NWrapContentBridge<NCorporationFlagSelectionPreColorItem, ColorsListItemViewModel, IListItemParent>(
                    ColorSelectionContext, list);
        }

        /// <summary>
        /// Builds a gridSections × gridSections grid in row-major order, stopping at
        /// MaxItemsInAtlas. Example: 3 sections and a max of 7 give 7 items, the last at OffsetX 0,
        /// OffsetY 2. Index is cast to byte, so values above 255 wrap.
        /// </summary>
        private void FillList(out ExtendedList<BannerListItemViewModel> list, int gridSections)
        {
            int index = 0;
            list = new ExtendedList<BannerListItemViewModel>();
            for (int i = 0; i < gridSections; i++)
            {
                for (int j = 0; j < gridSections; j++)
                {
                    list.Add(new BannerListItemViewModel()
                             {
                                 OffsetX = j,
                                 OffsetY = i,
                                 Index = (byte) index
                             });

                    index++;
                    // Checked after the increment, so exactly MaxItemsInAtlas items are added when
                    // the grid has at least that many cells.
                    if (index >= MaxItemsInAtlas)
                    {
                        return;
                    }
                }
            }
        } 

        private void Subscribe()
        {
            // AddIfNotPresent keeps a single confirm handler even if OnEnable runs more than once.
            ConfirmButton.onClick.AddIfNotPresent(OnConfirmButtonPressed);
            _firstBannerControllerEmulationWidget.OnNewItemCentered += SetForeground;
            _secondBannerControllerEmulationWidget.OnNewItemCentered += SetBackground;
            _colorSelectionControllerEmulationWidget.OnNewItemCentered += SetColor;
        }

        private void Unsubscribe()
        {
            ConfirmButton.onClick.RemoveIfPresent(OnConfirmButtonPressed);
            _firstBannerControllerEmulationWidget.OnNewItemCentered -= SetForeground;
            _secondBannerControllerEmulationWidget.OnNewItemCentered -= SetBackground;
            _colorSelectionControllerEmulationWidget.OnNewItemCentered -= SetColor;
        }

        /// <summary>
        /// base.OnDisable is not called here.
        /// </summary>
        protected override void OnDisable()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Fired when the wrap content centers a new item; it moves the highlight and sets the
        /// front emblem in the live copy.
        /// </summary>
        private void SetForeground(Transform centerObject)
        {
            // A null centered object is ignored before any animation or selection change.
            if (centerObject == null)
            {
                return;
            }

            var item = centerObject.GetComponent<NCorporationFlagSelectionBannerItem>();

            // The pulse runs even when the centered object has no banner item.
            AnimateArrow(_firstBannerSelectionAnimationWidget);
           
            if (_previouslySelectedFirstFlag != null)
            {
                // The old highlight is cleared even when the new object has no banner item; in
                // that case the reference is kept and cleared again on the next event.
                _previouslySelectedFirstFlag.MarkAsUnselected();
            }
            if (item != null)
            {
                _previouslySelectedFirstFlag = item;
                item.MarkAsSelected();
                // Only _current is changed; the emblem number is cast to byte.
                _current.EditFrontSprite(item.ImageOffset, (byte)item.CorpFlagEmblemNumber);
            }
        }

        private void SetBackground(Transform centerObject)
        {
            if (centerObject == null)
            {
                return;
            }

            var item = centerObject.GetComponent<NCorporationFlagSelectionBannerItem>();

            AnimateArrow(_secondBannerSelectionAnimationWidget);
            
            if (_previouslySelectedSecondFlag != null)
            {
                _previouslySelectedSecondFlag.MarkAsUnselected();
            }
            
            if (item != null)
            {
                _previouslySelectedSecondFlag = item;
                item.MarkAsSelected();
                _current.EditBackSprite(item.ImageOffset, (byte)item.CorpFlagEmblemNumber);
            }
        }

        /// <summary>
        /// Colors only apply while a slot is selected in the right panel. item is read before its
        /// null check.
        /// </summary>
        private void SetColor(Transform centerObject)
        {
            if (centerObject == null)
            {
                return;
            }

            // Centering events that arrive while no slot is open are dropped, so scrolling the
            // color list alone changes nothing.
            if (!RightPanel.IsStateSelected)
            {
                return;
            }

            AnimateArrow(_arrowAnimationWidget);

            var item = centerObject.GetComponent<NCorporationFlagSelectionPreColorItem>();

            // Re-centering on the slot's original color makes no edit.
            if (RightPanel.PreviousColor == item.CurrentColor)
            {
                return;
            }
            
            if (item != null)
            {
                // Slot indices other than 0, 1 or 2 make no edit here, while the right panel's own
                // switches send them to the background.
                switch (RightPanel.LastButton)
                {
                    case 0:
                        _current.EditFrontSpriteColor(item.CurrentColor);
                        break;
                    case 1:
                        _current.EditBackSpriteColor(item.CurrentColor);
                        break;
                    case 2:
                        _current.EditBackgroundColor(item.CurrentColor);
                        break;
                }
            }
        }

        private void AnimateArrow(ScaleAnimationWidget arrowAnimationWidget)
        {
            // With the defaults, the widget jumps to twice its size and eases back to one over 0.5
            // seconds with OutExpo.
            arrowAnimationWidget.Setup(_scaleAnimationTime, _scaleAnimationEase);
            arrowAnimationWidget.SetTo(Vector3.one * _scaleAnimationMultiplier);
            arrowAnimationWidget.AnimateTo(Vector3.one);
        }

        /// <summary>
        /// Back without confirming re-attaches the original flag, dropping the edits. After
        /// confirm, _previous is already attached and updated.
        /// </summary>
        protected override void OnBackButtonPressed()
        {
            // Set before the confirmed check, so the hide that follows any back keeps the attached
            // source.
            _skipFlagReset = true;
            
            if (_confirmed)
            {
                return;
            }

            var flagProvider = GameClient.Instance.FlagProvider;
            // The provider shows the unedited flag again and _current is dropped.
            flagProvider.AttachEditSource(_previous);
        }

        private void OnConfirmButtonPressed()
        {
            // Set first so that a later OnBackButtonPressed returns early and leaves the refilled
            // _previous attached.
            _confirmed = true;
            var flagProvider = GameClient.Instance.FlagProvider;
            // The original source is reset and refilled from the edited copy rather than replaced,
            // so holders of _previous see the new flag.
            _previous.Reset(true);
            // If _current has no flag, _previous receives the default flag.
            _previous.Edit(_current.Flag.GetValueOrDefault());
            flagProvider.AttachEditSource(_previous);
            // Back is called only after _previous is attached, so the hide sees the confirmed
            // flag.
            QUATELORSystem.Instance.Back();
        }
    }
}
