/*
 * Presents one event in the events list as an MVVM view over EventSummaryViewModel. It shows the
 * art, title, countdowns, ranking, the player's league and next league, and a strip of selectable
 * league buttons. OnActivated fills everything once. After that, the view model's change events,
 * wired in Subscribe, call the matching Refresh methods, and a discrete timeline tick keeps the
 * countdown current. The view state controller holds two managers, event type and selection, which
 * RefreshEventType and SetSelectionState switch. Clicks are either turned into view model calls or
 * republished through the public EventTrigger fields for the owning screen.
 */
namespace UI.NScreens.EventsScreen
{
    using System;
    using System.Collections;
    using Assets.Scripts.UI.Helpers;
    using Client.Wrappers;
    using Core;
    using Core.Utilities.Extensions;
    using DG.Tweening;
    using NScreens.LeagueScreen.Model;
    using NScreens.LeagueScreen.Widgets;
    using NScreens.ShipyardScreen.Tooltips;
    using QUATELOR.Common;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Common.Helpers;
    using QUATELOR.Localization;
    using QUATELOR.Widgets;
    using SA.Common.Resources;
    using SA.ExtensionMethods;
    using UI.Helpers;
    using UI.NScreens.LeagueScreen.Model;
    using UnityEngine;

    /// <summary>
    /// The summary event type's view.
    /// </summary>
    public class EventSummaryView : ViewBase<
        EventSummaryViewModel,
        EventSummaryViewParams>
    {
        #region Constants

        /// <summary>
        /// Vertical local position given to the current-league title when it shows a league
        /// abbreviation; RefreshLeagues writes it into the label's y.
        /// </summary>
        private const int CurrentLeagueLabelLeagueY = -12;
        /// <summary>
        /// Lower y used when the title shows a warning text instead (out of league, or a corporate
        /// event without a corporation), placing it 10 units below the league case.
        /// </summary>
        private const int CurrentLeagueLabelParticipationWarningY = -22;

        /// <summary>
        /// Alpha applied to league Lights colors for the next-league top glow and for the sun glow
        /// sprites; particle colors derived from them get their own alphas afterwards.
        /// </summary>
        private const float GlowOpacity = 0.50f;

        #endregion

        #region Public fields

        /// <summary>
        /// Keeps the view in place (if not active, for example).
        /// </summary>
        public SizePositionAnimatedFollowWidgetComponent FollowWidget;

        public UIDragScrollView[] DragScrollViews;

        #endregion
        #region Serialized fields and properties

        [SerializeField] private UITexture _artTexture;
        [SerializeField] private UILabel _titleLabel;
        /// <summary>
        /// The select and deselect buttons both route to EventClicked; SetSelectionState enables
        /// only one of their two colliders at a time, so which collider is live decides whether a
        /// click reads as select or deselect.
        /// </summary>
        [SerializeField] private UIButton _eventSelectButton;
        [SerializeField] private BoxCollider _eventSelectButtonCollider;
        [SerializeField] private UIButton _eventDeselectButton;
        [SerializeField] private BoxCollider _eventDeselectButtonCollider;
        [SerializeField] private UIButton _switchInfoButton;
        [SerializeField] private UILabel _switchInfoButtonLabel;
        [SerializeField] private GameObject _switchInfoButtonRewardsStateContainer;
        [SerializeField] private GameObject _switchInfoButtonRatingStateContainer;
        [SerializeField] private GameObject _outOfLeagueIconObject;
        [SerializeField] private GameObject _currentLeagueIconObject;
        [SerializeField] private GameObject _nextLeagueGameObject;

        #region States handling

        /// <summary>
        /// Drives two managers: the event-type one set by RefreshEventType, and the
        /// Default/Selected one set by SetSelectionState and reset by RefreshEventType.
        /// </summary>
        [SerializeField] private ViewStateControllerEventListItem _viewStateController;

        // Selected panel:
        [SerializeField] private GameObject _selectedLeagueMyIconGameObject;
        [SerializeField] private GameObject _selectedLeagueInfoButtonGameObject;
        [SerializeField] private UIButton _selectedLeagueInfoButton;
        // ~Selected panel:

        [SerializeField] private UILabel _powerTillNextLeagueLabel;
        [SerializeField] private UILabel _timeTillStartLabel;
        [SerializeField] private UILabel _timeTillFinishLabel;
        [SerializeField] private UISprite _chestSprite;
        [SerializeField] private NWidgetTextureLoader _chestTextureLoader;
        [SerializeField] private RankingWidget _rankingWidget;
        [SerializeField] private UIWidget _selectionArrow;

        [SerializeField] private GameObject _futureEventCurrentLeagueIconGameObject;

        [SerializeField] private UILabel _currentLeagueTitleLabel;
        [SerializeField] private UILabel _currentLeagueSubtitleLabel;
        [SerializeField] private UILabel _nextLeagueTitleLabel;
        [SerializeField] private UILabel _selectedLeagueTitleLabel;

        [SerializeField] private UISprite[] _eventLeagueColoredGradientSprites;

        [SerializeField] private UILabel[] _currentLeagueColoredLabels;
        [SerializeField] private UISprite[] _currentLeagueColoredGradientSprites;

        [SerializeField] private UILabel[] _nextLeagueColoredLabels;
        [SerializeField] private UISprite[] _nextLeagueColoredGradientSprites;

        [SerializeField] private UILabel[] _selectedLeagueColoredLabels;
        [SerializeField] private UISprite[] _selectedLeagueColoredGradientSprites;
        [SerializeField] private UISprite[] _selectedLeagueColoredSprites;

        [SerializeField] private UISprite _myLeagueCurrentEventSprite;
        [SerializeField] private UISprite _myLeagueFutureEventSprite;
        [SerializeField] private UISprite _nextLeagueFutureEventSprite;

        [SerializeField] private LeagueEntityIconWidget[] _iconWidgets;

        /// <summary>
        /// League buttons and their backgrounds are matched to leagues by index: slot i stands for
        /// LeagueLevel i + 1 in the click handlers, and for league id i + 1 in the background
        /// tinting.
        /// </summary>
        [SerializeField] private UIButton[] _leagueButtons;
        [SerializeField] private UISprite[] _leagueButtonBgs;
        /// <summary>
        /// Built once in Subscribe and kept so Unsubscribe can remove the very same delegate
        /// instances; a freshly created lambda would not match the registered one.
        /// </summary>
        private EventDelegate.Callback[] _leagueButtonHandlers;
        // ~States handling
        #endregion

        [SerializeField] private UISprite _currentEventGlowSprite;

        /// <summary>
        /// Glow size used for the current event when the per-league array gives no usable entry.
        /// </summary>
        [SerializeField] private UnityEngine.Vector2 _currentEventGlowSpriteDefaultSize = new UnityEngine.Vector2(140, 140);
        /// <summary>
        /// Indexed by league id minus one, and an entry is used only when both components exceed 1.
        /// For example, id 1 reads index 0 and gets a 100x100 glow, id 2 reads (0, 0) and falls
        /// back to 140x140, and an id past the array length also gets 140x140.
        /// </summary>
        [SerializeField] private UnityEngine.Vector2[] _currentEventGlowSpriteSizeByLeague = new[] {
            new UnityEngine.Vector2(100, 100), // LeagueLevel.Bronze
            new UnityEngine.Vector2(0, 0), // LeagueLevel.Silver
            new UnityEngine.Vector2(0, 0), // LeagueLevel.Gold
            new UnityEngine.Vector2(142, 142), // LeagueLevel.Platinum
            new UnityEngine.Vector2(150, 150) // LeagueLevel.Diamond
        };

        // Reward milestone view:
        [SerializeField] private EventSummaryMilestoneView _contetMilestoneView;

        [SerializeField] private UISprite _futureEventTopGlowSprite; // shows next league light
        [SerializeField] private UISprite _futureEventBotGlowSprite; // shows my league light in future event
        [SerializeField] private UILabel _tooltipContentPrefab;
        [SerializeField] private UnityEngine.ParticleSystem _mainUnderlayParticleSystem;
        [SerializeField] private UnityEngine.ParticleSystem _mainOverlayParticleSystem;
        [SerializeField] private UnityEngine.ParticleSystem _futureCurrentUnderlayParticleSystem;
        [SerializeField] private UnityEngine.ParticleSystem _futureCurrentOverlayParticleSystem;
        [SerializeField] private UnityEngine.ParticleSystem _futureNextUnderlayParticleSystem;
        [SerializeField] private UnityEngine.ParticleSystem _futureNextOverlayParticleSystem;
        [SerializeField] private UnityEngine.Material _platinumParticleMaterial;
        [SerializeField] private UnityEngine.Material _diamondParticleMaterial;
        [SerializeField] private UnityEngine.Material _overlayParticleMaterial;

        /// <summary>
        /// Duration in seconds of the animated Default/Selected switch; SetSelectionState uses 0
        /// with Ease.Flash instead when asked to switch immediately.
        /// </summary>
        [SerializeField] private float _selectionStateTransitionTime = 0.45f;

        [SerializeField] private Ease _selectionStateTransitionEase = Ease.OutQuint;

        /// <summary>
        /// Background tints of the league buttons; the Mine color marks the one button whose league
        /// id equals the player's current league id.
        /// </summary>
        [SerializeField] private UnityEngine.Color _selectionLeagueBgDefaultColor = new UnityEngine.Color(0.0f, 0.063f, 0.145f, 1.0f);
        [SerializeField] private UnityEngine.Color _selectionLeagueBgMineColor = new UnityEngine.Color(0.122f, 0.416f, 0.784f, 0.3f);
        /// <summary>
        /// Alphas given to the league Lights color for the underlay and overlay particles; with the
        /// defaults the underlay shows at 0.55 and the overlay at 0.18 over the same RGB.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float _underlayFxOpacity = 0.55f;
        [SerializeField] [Range(0, 1)] private float _overlayFxOpacity = 0.18f;
        [SerializeField] private GameObject _spinnerGameObject;

        /// <summary>
        /// Absolute left anchor offsets of the switch-info label; the corporate value applies only
        /// when SetShownInfo handles the Rewards state of a corporate event.
        /// </summary>
        [SerializeField] private int _switchInfoButtonLabelLeftAnchorDefault = 80;
        [SerializeField] private int _switchInfoButtonLabelLeftAnchorCorp = 103;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the source of the event model shown by this view.
        /// </summary>
        public ClientEventsStore.EventModelSource EventModelSource
        {
            get
            {
                return this.ViewParams.EventModelSource;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Event that's called when the view is clicked.
        /// </summary>
        public EventTrigger<EventSummaryView> OnEventClicked = new EventTrigger<EventSummaryView>();

        /// <summary>
        /// Event that's called when one of the league icons is clicked.
        /// </summary>
        public EventTrigger<LeagueLevel> OnEventLeagueSelected = new EventTrigger<LeagueLevel>();

        /// <summary>
        /// Event that's called when the switch info button is clicked.
        /// </summary>
        public EventTrigger OnSwitchInfoClicked = new EventTrigger();

        /// <summary>
        /// Event that's called when the event ends.
        /// </summary>
        public EventTrigger OnExpired = new EventTrigger();
        #endregion

        #region Private fields
        /// <summary>
        /// Pending art request started by SetImage, kept so OnDeinitialized can stop it.
        /// </summary>
        private ResourcesAwaiter.IResourceWaiter _resourceWaiter;

        /// <summary>
        /// Fetched once in OnInitialized from the matching particle systems;
        /// SetLeagueParticleMaterials swaps the materials on these renderers.
        /// </summary>
        private Renderer _futureCurrentUnderlayParticleRenderer;
        private Renderer _futureCurrentOverlayParticleRenderer;

        private Renderer _futureNextUnderlayParticleRenderer;
        private Renderer _futureNextOverlayParticleRenderer;

        private Renderer _mainUnderlayParticleRenderer;
        private Renderer _mainOverlayParticleRenderer;

        /// <summary>
        /// Raised on deinitialization so an art callback that arrives later is dropped instead of
        /// writing into the view.
        /// </summary>
        private bool _isDeinitialied;
        #endregion

        #region Methods
        /// <summary>
        /// Updates the selection state of this view.
        /// </summary>
        /// <param name="isSelected">If set to <c>true</c>, is selected.</param>
        /// <param name="immediately">Whether change the view state without animation</param>
        public void SetSelectionState(bool isSelected, bool immediately)
        {
            // If not immediately, don't update if the view is already in the required state
            if (!immediately && this.ViewParams.IsSelected == isSelected)
            {
                return;
            }

            // Only one button collider is live at a time: while selected the deselect collider
            // takes clicks, otherwise the select one does.
            this._eventSelectButtonCollider.enabled = !isSelected;
            this._eventDeselectButtonCollider.enabled = isSelected;
            // The stored flag is what the early return above compares against on the next
            // non-immediate call.
            this.ViewParams.IsSelected = isSelected;

            // Immediate switches pass zero duration and Ease.Flash; otherwise the serialized time
            // and ease animate the change.
            this._viewStateController.SwitchIntoState(
                VSM_EventListItem.Managers.EventListItem_State.ToString(),
                (isSelected ? VSM_EventListItem.EventListItem_State.Selected : VSM_EventListItem.EventListItem_State.Default).ToString(),
                immediately ? 0.0f : this._selectionStateTransitionTime,
                immediately ? Ease.Flash : this._selectionStateTransitionEase);

            this.ViewModel.SetSelectionState(isSelected);

            // Selecting resets the chosen league to the view model's default and redraws the
            // selection panel, which also publishes OnEventLeagueSelected; deselecting keeps the
            // chosen league as it was.
            if (isSelected)
            {
                this.ViewModel.SelectLeague(this.ViewModel.DefaultSelectedLeague);
                this.RefreshSelectedLeague();
            }
        }

        /// <summary>
        /// Sets the caption and icon of the switch-info button so they name the other panel. With
        /// Rewards shown, it offers top players or corporations and shows the rating container.
        /// With Ratings shown, it offers rewards and shows the rewards container. Any other value
        /// throws ArgumentOutOfRangeException before anything changes.
        /// </summary>
        public void SetShownInfo(EventInfoViewParams.State state)
        {
            string text;
            var isInRewardState = false;
            var isInRatingState = false;
            var labelLeftAnchor = this._switchInfoButtonLabelLeftAnchorDefault;

            switch (state)
            {
                case EventInfoViewParams.State.Rewards:
                    if (this.ViewModel.IsCorporate)
                    {
                        labelLeftAnchor = this._switchInfoButtonLabelLeftAnchorCorp;
                    }

                    text = this.ViewModel.IsCorporate ? "leaguescreen_top_corporations" : "leaguescreen_top_players";
                    isInRatingState = true;
                    break;

                case EventInfoViewParams.State.Ratings:
                    text = "common_rewards";
                    isInRewardState = true;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("state", state, null);
            }

            // The caption is a localization key that is looked up and upper-cased; after the
            // anchor offset is written, UpdateAnchors repositions the label at once.
            this._switchInfoButtonLabel.text = NLocaleSystem.GetString(text).ToUpper();
            this._switchInfoButtonLabel.leftAnchor.absolute = labelLeftAnchor;
            this._switchInfoButtonLabel.UpdateAnchors();

            this._switchInfoButtonRatingStateContainer.SetActive(isInRatingState);
            this._switchInfoButtonRewardsStateContainer.SetActive(isInRewardState);

            // Showing the rewards container starts WaitForFrame through the application's
            // coroutine manager, which loads the chest texture a frame later.
            if (isInRewardState)
            {
                MainApplication.Instance.CoroutineManager.StartCoroutine(this, this.WaitForFrame(), null);
            }
        }
        
        #endregion

        #region BaseMVVM overrides

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void OnInitialized()
        {
            // Cleared here so a view that is initialized again after a deinitialization accepts
            // art callbacks once more.
            this._isDeinitialied = false;
            this._contetMilestoneView.Initialize();

            // FollowWidget is set up with this object's own UIWidget.
            this.FollowWidget.Setup(this.GetComponent<UIWidget>());

            // RefreshLeagues passes these renderers to SetLeagueParticleMaterials, so they have to
            // be cached before the first league refresh.
            this._mainUnderlayParticleRenderer = this._mainUnderlayParticleSystem.GetComponent<Renderer>();
            this._mainOverlayParticleRenderer = this._mainOverlayParticleSystem.GetComponent<Renderer>();

            this._futureCurrentUnderlayParticleRenderer = this._futureCurrentUnderlayParticleSystem.GetComponent<Renderer>();
            this._futureCurrentOverlayParticleRenderer = this._futureCurrentOverlayParticleSystem.GetComponent<Renderer>();

            this._futureNextUnderlayParticleRenderer = this._futureNextUnderlayParticleSystem.GetComponent<Renderer>();
            this._futureNextOverlayParticleRenderer = this._futureNextOverlayParticleSystem.GetComponent<Renderer>();
        }

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void OnDeinitialized()
        {
            // The flag is raised first, so a resource callback arriving during teardown is already
            // ignored.
            this._isDeinitialied = true;

            this._contetMilestoneView.Deinitialize();

            // Stops the pending art request if one exists; the reference is cleared either way.
            if (this._resourceWaiter != null)
            {
                this._resourceWaiter.Stop();
            }
            

            this._resourceWaiter = null;
        }

        /// <summary>
        /// Attempts to find and set the event image. Called whenever that should be done.
        /// </summary>
        private void SetImage()
        {
            // Finds the image
            this._resourceWaiter = ResourcesAwaiter.Instance.GetResource<Sprite>(this.ViewModel.EventArtPath, this.AssetReceivedHandler, gameObject);
        }

        /// <summary>
        /// Receives the event art from ResourcesAwaiter. It returns without effect once the view is
        /// deinitialized or its GameObject is inactive. The spinner is hidden and the texture
        /// applied only when a sprite actually arrived, so a null resource or asset leaves the
        /// spinner showing.
        /// </summary>
        private void AssetReceivedHandler(IResource<Sprite> resource)
        {
            if (this._isDeinitialied)
            {
                return;
            }

            if (!this.gameObject.activeSelf)
            {
                return;
            }

            if (resource != null && resource.Asset != null)
            {
                this._spinnerGameObject.SetActive(false);
                // The whole texture behind the sprite becomes the UITexture's main texture.
                _artTexture.mainTexture = resource.Asset.texture;
            }
        }

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            // Renames the object with the list index from ViewParams.
            transform.name = "EventSummaryView_" + ViewParams.Index;

            // Current events hide the chest sprite and tint the event gradients with the event
            // league's background color; future events leave both as they are.
            if (this.ViewModel.IsCurrent)
            {
                this._chestSprite.gameObject.SetActive(false);

                foreach (var sprite in this._eventLeagueColoredGradientSprites)
                {
                    sprite.gradientTop = this.ViewModel.EventLeagueColors.BackgroundGradient;
                }
            }

            // Event image
            this.SetImage();

            this._titleLabel.text = this.ViewModel.EventTitleLocale;

            // The event type goes first because it also resets the selection manager to Default.
            // The later calls fill labels, particles and the selected league, and the last of them
            // publishes OnEventLeagueSelected.
            this.RefreshEventType();
            this.RefreshLeagues();
            this.RefreshRanking();
            this.RefreshPowerTillNewLeague();
            this.TimeUpdated();
            this.RefreshSelectedLeague();
            this.RefreshContentView();

            // The current-league icon of the future layout shows only when the player has a
            // league.
            this._futureEventCurrentLeagueIconGameObject.SetActive(this.ViewModel.HasLeague);
        }

        /// <summary>
        /// Waits one frame, then loads the large chest icon for the player's current league into
        /// the chest loader; it is started only by SetShownInfo.
        /// </summary>
        private IEnumerator WaitForFrame()
        {
            yield return null;

            var loadingParams = CommonUIHelpers.GetIconChest(this.ViewModel.CurrentLeagueParams, false, CommonUIHelpers.SizeChart.L);
            this._chestTextureLoader.LoadTexture(loadingParams, null, string.Empty);
        }

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            // Only the milestone view is deactivated here, with false as its flag, while
            // OnActivated's refreshes are not undone.
            this._contetMilestoneView.Deactivate(false);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void Subscribe()
        {
            // Each view model change maps onto one refresh method below, and Unsubscribe removes
            // exactly these handlers.
            this.ViewModel.OnLeagueChanged.Subscribe(this.LeagueChanged);
            this.ViewModel.OnPowerTillNewLeagueChanged.Subscribe(this.PowerTillNewLeagueChanged);
            this.ViewModel.OnSelectedLeagueChanged.Subscribe(this.SelectedLeagueChanged);
            this.ViewModel.OnExpired.Subscribe(this.Expired);
            this.ViewModel.OnRankChanged.Subscribe(this.RankChanged);

            // AddIfNotPresent stops a repeated Subscribe from registering the same handler twice.
            this._eventSelectButton.onClick.AddIfNotPresent(this.EventClicked);
            this._eventDeselectButton.onClick.AddIfNotPresent(this.EventClicked);
            
            // The handler array is created on the first call only and is sized to the number of
            // league buttons.
            if (this._leagueButtonHandlers == null)
            {
                this._leagueButtonHandlers = new EventDelegate.Callback[this._leagueButtons.Length];
            }

            for (var i = 0; i < this._leagueButtons.Length; i++)
            {
                if (this._leagueButtonHandlers[i] == null)
                {
                    // The level is copied into a loop-local variable so each lambda keeps its own
                    // value: button 0 selects LeagueLevel 1, button 1 selects LeagueLevel 2, and
                    // so on.
                    var leagueLevel = (LeagueLevel)(i + 1);
                    this._leagueButtonHandlers[i] = () => this.SetLeague(leagueLevel);
                }
                this._leagueButtons[i].onClick.AddIfNotPresent(this._leagueButtonHandlers[i]);
            }

            // TimeUpdated then runs on every tick of the client's discrete timeline updates and
            // refreshes the countdown.
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(this.TimeUpdated);

            this._switchInfoButton.onClick.AddIfNotPresent(this.SwitchInfoClicked);
            this._selectedLeagueInfoButton.onClick.AddIfNotPresent(this.LeagueInfoButtonClicked);
        }

        /// <summary>
        /// See base method.
        /// </summary>
        protected override void Unsubscribe()
        {
            // Mirrors Subscribe, removing each handler it added.
            this.ViewModel.OnLeagueChanged.Del(this.LeagueChanged);
            this.ViewModel.OnPowerTillNewLeagueChanged.Del(this.PowerTillNewLeagueChanged);
            this.ViewModel.OnSelectedLeagueChanged.Del(this.SelectedLeagueChanged);
            this.ViewModel.OnExpired.Del(this.Expired);
            this.ViewModel.OnRankChanged.Del(this.RankChanged);

            this._eventSelectButton.onClick.RemoveIfPresent(this.EventClicked);
            this._eventDeselectButton.onClick.RemoveIfPresent(this.EventClicked);

            // When Subscribe has never run, the handler array is null and there are no league
            // handlers to remove.
            if (this._leagueButtonHandlers != null)
            {
                for (var i = 0; i < this._leagueButtons.Length; i++)
                {
                    this._leagueButtons[i].onClick.RemoveIfPresent(this._leagueButtonHandlers[i]);
                }
            }

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(this.TimeUpdated);

            this._switchInfoButton.onClick.RemoveIfPresent(this.SwitchInfoClicked);
            this._selectedLeagueInfoButton.onClick.RemoveIfPresent(this.LeagueInfoButtonClicked);
        }

        #endregion

        #region Private methods

        private void RankChanged()
        {
            this.RefreshRanking();
        }

        /// <summary>
        /// Forwards the view model's expiry to whoever listens on this view.
        /// </summary>
        private void Expired()
        {
            OnExpired.Publish();
        }

        private void SelectedLeagueChanged()
        {
            this.RefreshSelectedLeague();
        }

        /// <summary>
        /// Redraws the selected-league panel. The own-league marker shows when the player has a
        /// league and its params equal the selected ones; otherwise the info button shows. Labels
        /// and sprites take the selected league's text color, the arrow moves under the matching
        /// button, and OnEventLeagueSelected is published last.
        /// </summary>
        private void RefreshSelectedLeague()
        {
            var selectedLeague = this.ViewModel.SelectedLeagueLevel;
            var myLeague = this.ViewModel.HasLeague && this.ViewModel.CurrentLeagueParams == this.ViewModel.SelectedLeagueParams;
            this._selectedLeagueMyIconGameObject.SetActive(myLeague);
            this._selectedLeagueInfoButtonGameObject.SetActive(!myLeague);

            this._selectedLeagueTitleLabel.text = CommonUIHelpers.GetTitle(this.ViewModel.SelectedLeagueParams);

            foreach (var label in this._selectedLeagueColoredLabels)
            {
                label.color = this.ViewModel.SelectedLeagueColors.Text;
            }

            foreach (var sprite in this._selectedLeagueColoredGradientSprites)
            {
                sprite.gradientBottom = this.ViewModel.SelectedLeagueColors.Text;
            }

            foreach (var sprite in this._selectedLeagueColoredSprites)
            {
                // Setting color overwrites alpha too, so the alpha is saved and restored to keep
                // each sprite's own transparency.
                var alpha = sprite.alpha;
                sprite.color = this.ViewModel.SelectedLeagueColors.Text;
                sprite.alpha = alpha;
            }

            var pos = this._selectionArrow.cachedTransform.position;
            // Level n reads button n - 1, so the selected level must lie between 1 and the button
            // count; only the x of the arrow's world position changes.
            pos.x = this._leagueButtons[(int)selectedLeague - 1].transform.position.x;
            this._selectionArrow.cachedTransform.position = pos;

            this.OnEventLeagueSelected.Publish(selectedLeague);
        }

        /// <summary>
        /// Each call instantiates a fresh label from the prefab, fills it with the localized league
        /// tooltip, and shows it to the right of the selected-league info button.
        /// </summary>
        private void ShowTooltip()
        {
            var tooltipContent = Instantiate(this._tooltipContentPrefab);
            tooltipContent.text = NLocaleSystem.GetString("events_league_tooltip");
            StandaloneWidgetHelper.ShowTooltip(tooltipContent.gameObject, this._selectedLeagueInfoButton.gameObject, TooltipContainer.TooltipPosition.Right, false);
        }

        private void LeagueInfoButtonClicked()
        {
            this.ShowTooltip();
        }

        private void SwitchInfoClicked()
        {
            OnSwitchInfoClicked.Publish();
        }

        /// <summary>
        /// Current events show the time left until finish and leave the start label alone; all
        /// others show the time until start. Both use the Process format.
        /// </summary>
        private void TimeUpdated()
        {
            if (ViewModel.IsCurrent)
            {
                // particular case of current
                var timeToFinish = ViewModel.TimeTillFinish;
                this._timeTillFinishLabel.text = TimeFormatHelper.ApplyFormatTime(timeToFinish, NFormatHelperEnums.ValueFormatTime.Process);
                return;
            }

            var timeToStart = ViewModel.TimeTillStart;
            this._timeTillStartLabel.text = TimeFormatHelper.ApplyFormatTime(timeToStart, NFormatHelperEnums.ValueFormatTime.Process);
        }

        private void EventClicked()
        {
            // Publishes the clicked event
            OnEventClicked.Publish(this);
        }

        private void LeagueChanged()
        {
            this.RefreshLeagues();
        }

        private void PowerTillNewLeagueChanged()
        {
            this.RefreshPowerTillNewLeague();
        }

        /// <summary>
        /// Skipped for current events; otherwise it shows the power still needed for the next
        /// league in the Reduct long format. RefreshLeagues also writes this label whenever a next
        /// league exists.
        /// </summary>
        private void RefreshPowerTillNewLeague()
        {
            if (this.ViewModel.IsCurrent)
            {
                return;
            }

            this._powerTillNextLeagueLabel.text = ValueFormatHelper.ApplyFormatLong(this.ViewModel.PowerTillNextLeague, NFormatHelperEnums.ValueFormatLong.Reduct);
        }

        /// <summary>
        /// Only updates the view model; the panel is redrawn when the view model raises
        /// OnSelectedLeagueChanged.
        /// </summary>
        private void SetLeague(LeagueLevel leagueLevel)
        {
            this.ViewModel.SelectLeague(leagueLevel);
        }

        /// <summary>
        /// Only current events have a ranking; for future events the widget is left as it was.
        /// </summary>
        private void RefreshRanking()
        {
            if (!this.ViewModel.IsCurrent)
            {
                return;
            }

            this._rankingWidget.Setup(this.ViewModel.Ranking);
        }

        /// <summary>
        /// Redraws both leagues and their effects. The player's league decides title text, title
        /// position, colors, particle materials and glow. Icon widgets show the user or the
        /// corporation flag. The next league, when present, fills its own labels, glow and
        /// particles. Current events use the main glow and the large icon, while future events use
        /// small icons for both leagues.
        /// </summary>
        private void RefreshLeagues()
        {
            // Particles appear only for leagues whose id is at least the Platinum id, so "above"
            // in the names below includes Platinum itself.
            var minLeagueForParticle = LeagueSettings.LeagueLevelToId(LeagueLevel.Platinum);
            var haveMyLeague = this.ViewModel.HasLeague;
            var myLeagueIsAbovePlatinum = haveMyLeague && this.ViewModel.CurrentLeagueParams.Id >= minLeagueForParticle;
            // Next-league particles exist only in the future layout and need a next league.
            var nextLeagueAbovePlatinum = !this.ViewModel.IsCurrent && this.ViewModel.HasNextLeague && this.ViewModel.NextLeagueParams.Id >= minLeagueForParticle;

            for (var i = 0; i < this._leagueButtonBgs.Length; i++)
            {
                var leagueButtonBg = this._leagueButtonBgs[i];
                // Index i matches league id i + 1; for example, with current league id 3 the
                // background at index 2 gets the Mine color and all others get the default.
                leagueButtonBg.color = haveMyLeague && i + 1 == this.ViewModel.CurrentLeagueParams.Id
                    ? this._selectionLeagueBgMineColor
                    : this._selectionLeagueBgDefaultColor;
            }

            // Updates mine league states
            this._currentLeagueIconObject.SetActive(haveMyLeague);
            this._outOfLeagueIconObject.SetActive(!haveMyLeague);
            this._currentLeagueSubtitleLabel.cachedGameObject.SetActive(haveMyLeague);

            LeagueSettings.LeagueColors mineLeagueColors;

            int labelShiftY;

            // A corporate event for a player without a corporation is checked first and wins over
            // the no-league case. Both use out-of-league colors, the lower title position and a
            // hidden bottom glow, and differ only in the title text.
            if (this.ViewModel.IsCorporate && !this.ViewModel.IsInCorporation)
            {
                labelShiftY = CurrentLeagueLabelParticipationWarningY;
                this._futureEventBotGlowSprite.cachedGameObject.SetActive(false);
                mineLeagueColors = LeagueSettings.Colors.OutOfLeagueColors;
                this._currentLeagueTitleLabel.text = NLocaleSystem.GetString("events_unemployed");
            }
            else if (!haveMyLeague)
            {
                labelShiftY = CurrentLeagueLabelParticipationWarningY;
                this._futureEventBotGlowSprite.cachedGameObject.SetActive(false);
                mineLeagueColors = LeagueSettings.Colors.OutOfLeagueColors;
                this._currentLeagueTitleLabel.text = NLocaleSystem.GetString("events_outofleague");
            }
            else
            {
                labelShiftY = CurrentLeagueLabelLeagueY;
                this._futureEventBotGlowSprite.cachedGameObject.SetActive(true);
                mineLeagueColors = this.ViewModel.CurrentLeagueColors;
                this._currentLeagueTitleLabel.text = CommonUIHelpers.GetAbbreviation(this.ViewModel.CurrentLeagueParams);

                var currentLeagueId = this.ViewModel.CurrentLeagueParams.Id;
                // Current events use the main particle pair, future events the pair under the
                // current-league icon.
                var underlayRenderer = this.ViewModel.IsCurrent ? this._mainUnderlayParticleRenderer : this._futureCurrentUnderlayParticleRenderer;
                var overlayRenderer = this.ViewModel.IsCurrent ? this._mainOverlayParticleRenderer : this._futureCurrentOverlayParticleRenderer;
                this.SetLeagueParticleMaterials(LeagueSettings.LeagueIdToLevel(currentLeagueId), underlayRenderer, overlayRenderer);

                // Both particle colors share the league's Lights RGB; with the default opacities
                // the overlay gets alpha 0.18 and the underlay 0.55.
                var overlayColor = mineLeagueColors.Lights;
                overlayColor.a = this._overlayFxOpacity;

                var underlayColor = overlayColor;
                underlayColor.a = this._underlayFxOpacity;

                // Both particle pairs receive the colors, while the activation below shows at most
                // one pair.
                this._mainUnderlayParticleSystem.SetStartColor(underlayColor);
                this._mainOverlayParticleSystem.SetStartColor(overlayColor);

                this._futureCurrentUnderlayParticleSystem.SetStartColor(underlayColor);
                this._futureCurrentOverlayParticleSystem.SetStartColor(overlayColor);
            }

            var pos = this._currentLeagueTitleLabel.cachedTransform.localPosition;
            pos.y = labelShiftY;
            this._currentLeagueTitleLabel.cachedTransform.localPosition = pos;

            // At most one of these is true, chosen by IsCurrent; both are false below Platinum or
            // without a league.
            var hasMainEventInMyLeague = this.ViewModel.IsCurrent && myLeagueIsAbovePlatinum;
            var hasFutureEventInMyLeague = !this.ViewModel.IsCurrent && myLeagueIsAbovePlatinum;
            this._mainUnderlayParticleSystem.gameObject.SetActive(hasMainEventInMyLeague);
            this._mainOverlayParticleSystem.gameObject.SetActive(hasMainEventInMyLeague);
            this._futureCurrentUnderlayParticleSystem.gameObject.SetActive(hasFutureEventInMyLeague);
            this._futureCurrentOverlayParticleSystem.gameObject.SetActive(hasFutureEventInMyLeague);
            
            // Clear drops particles already emitted, so a shown pair starts fresh after each
            // refresh.
            if (this.ViewModel.IsCurrent && hasMainEventInMyLeague)
            {
                this._mainUnderlayParticleSystem.Clear();
                this._mainOverlayParticleSystem.Clear();
            }
            else if (hasFutureEventInMyLeague)
            {
                this._futureCurrentUnderlayParticleSystem.Clear();
                this._futureCurrentOverlayParticleSystem.Clear();
            }

            foreach (var label in this._currentLeagueColoredLabels)
            {
                label.color = mineLeagueColors.Text;
            }

            foreach (var sprite in this._currentLeagueColoredGradientSprites)
            {
                sprite.gradientTop = mineLeagueColors.BackgroundGradient;
            }

            // For corporate events the widgets show the corporation flag and are hidden for
            // non-members; for personal events they show the user and are always visible.
            var inCorp = this.ViewModel.IsCorporationMember;
            foreach (var iconWidget in this._iconWidgets)
            {
                if (this.ViewModel.IsCorporate)
                {
                    if (inCorp)
                    {
                        iconWidget.Setup(this.ViewModel.CorporationFlag);
                    }

                    iconWidget.Widget.cachedGameObject.SetActive(inCorp);
                }
                else
                {
                    iconWidget.Setup(this.ViewModel.User);
                    iconWidget.Widget.cachedGameObject.SetActive(true);
                }
            }

            // Next-league block: the power label, abbreviation, glow at GlowOpacity, gradients and
            // particle colors all follow the next league's colors.
            this._nextLeagueGameObject.SetActive(this.ViewModel.HasNextLeague);
            if (this.ViewModel.HasNextLeague)
            {
                this._powerTillNextLeagueLabel.text = ValueFormatHelper.ApplyFormatLong(this.ViewModel.PowerTillNextLeague, NFormatHelperEnums.ValueFormatLong.Reduct);
                this._nextLeagueTitleLabel.text = CommonUIHelpers.GetAbbreviation(this.ViewModel.NextLeagueParams);

                var glowColor = this.ViewModel.NextLeagueColors.Lights;
                glowColor.a = GlowOpacity;
                this._futureEventTopGlowSprite.color = glowColor;

                foreach (var label in this._nextLeagueColoredLabels)
                {
                    label.color = this.ViewModel.NextLeagueColors.Text;
                }

                foreach (var sprite in this._nextLeagueColoredGradientSprites)
                {
                    sprite.gradientTop = this.ViewModel.NextLeagueColors.BackgroundGradient;
                }

                var nextLeagueId = this.ViewModel.NextLeagueParams.Id;
                var nextLeagueLevel = LeagueSettings.LeagueIdToLevel(nextLeagueId);

                this.SetLeagueParticleMaterials(nextLeagueLevel, this._futureNextUnderlayParticleRenderer, this._futureNextOverlayParticleRenderer);

                // The particle colors start from the glow color, so they keep the next league's
                // Lights RGB with the alpha replaced by the FX opacities.
                var overlayColor = glowColor;
                overlayColor.a = this._overlayFxOpacity;

                var underlayColor = overlayColor;
                underlayColor.a = this._underlayFxOpacity;

                this._futureNextUnderlayParticleSystem.SetStartColor(underlayColor);
                this._futureNextOverlayParticleSystem.SetStartColor(overlayColor);
            }

            this._futureNextUnderlayParticleSystem.gameObject.SetActive(nextLeagueAbovePlatinum);
            this._futureNextOverlayParticleSystem.gameObject.SetActive(nextLeagueAbovePlatinum);
            if (nextLeagueAbovePlatinum)
            {
                this._futureNextUnderlayParticleSystem.Clear();
                this._futureNextOverlayParticleSystem.Clear();
            }

            // The sun glow uses the player's league Lights color, or the out-of-league one, at
            // GlowOpacity.
            var sunLightColor = mineLeagueColors.Lights;
            sunLightColor.a = GlowOpacity;
            if (this.ViewModel.IsCurrent)
            {
                if (haveMyLeague)
                {
                    var currentLeagueId = this.ViewModel.CurrentLeagueParams.Id;
                    // Looks up the size in _currentEventGlowSpriteSizeByLeague; the length check
                    // keeps ids beyond the array on the default size.
                    var index = currentLeagueId - 1;
                    var hasSpecificGlowSize = this._currentEventGlowSpriteSizeByLeague.Length > index &&
                                              this._currentEventGlowSpriteSizeByLeague[index].x > 1 &&
                                              this._currentEventGlowSpriteSizeByLeague[index].y > 1;
                    var glowSize = hasSpecificGlowSize
                        ? this._currentEventGlowSpriteSizeByLeague[index]
                        : this._currentEventGlowSpriteDefaultSize;
                    this._currentEventGlowSprite.width = (int)glowSize.x;
                    this._currentEventGlowSprite.height = (int)glowSize.y;
                    this._currentEventGlowSprite.color = sunLightColor;

                    this._myLeagueCurrentEventSprite.SetSpriteAndSnapToContentSize(
                        LeagueHelper.GetLeagueIconSprite(this.ViewModel.CurrentLeagueParams, this.ViewModel.IsCorporate, IconsHelper.SpriteSizeType.Large));
                }

                // Without a league, the glow and the large icon are hidden in the current layout.
                this._currentEventGlowSprite.cachedGameObject.SetActive(haveMyLeague);
                this._myLeagueCurrentEventSprite.cachedGameObject.SetActive(haveMyLeague);
            }
            else
            {
                // The bottom glow's visibility was already set by the branch above; here only its
                // color and the small icons are filled.
                if (this.ViewModel.HasLeague)
                {
                    this._futureEventBotGlowSprite.color = sunLightColor;

                    // For preview of event
                    this._myLeagueFutureEventSprite.SetSpriteAndSnapToContentSize(
                        LeagueHelper.GetLeagueIconSprite(this.ViewModel.CurrentLeagueParams, this.ViewModel.IsCorporate, IconsHelper.SpriteSizeType.Small));
                }

                if (this.ViewModel.HasNextLeague)
                {
                    this._nextLeagueFutureEventSprite.SetSpriteAndSnapToContentSize(
                        LeagueHelper.GetLeagueIconSprite(this.ViewModel.NextLeagueParams, this.ViewModel.IsCorporate, IconsHelper.SpriteSizeType.Small));
                }
            }
        }

        /// <summary>
        /// Picks the event-type state. For current events, league id 0 gives Special, corporate
        /// gives Corporation, and the rest get Personal. Future events become CorporationFuture or
        /// PersonalFuture. The selection manager is then reset to Default.
        /// </summary>
        private void RefreshEventType()
        {
            var managerName = VSM_EventListItem.Managers.EventListItem_EventType.ToString();
            var stateName = (this.ViewModel.IsCurrent
                    ? this.ViewModel.LeagueId == 0
                        ? VSM_EventListItem.EventListItem_EventType.Special // The one without leagues
                        : this.ViewModel.IsCorporate
                            ? VSM_EventListItem.EventListItem_EventType.Corporation // The corp one
                            : VSM_EventListItem.EventListItem_EventType.Personal // The player one
                    : this.ViewModel.IsCorporate
                        ? VSM_EventListItem.EventListItem_EventType.CorporationFuture
                        : VSM_EventListItem.EventListItem_EventType.PersonalFuture).ToString();

            this._viewStateController.SwitchIntoState(managerName, stateName);
            // Resets the Default/Selected manager through the two-argument call;
            // ViewParams.IsSelected and the button colliders are not changed here.
            this._viewStateController.SwitchIntoState(VSM_EventListItem.Managers.EventListItem_State.ToString(), VSM_EventListItem.EventListItem_State.Default.ToString());
        }

        /// <summary>
        /// Platinum gets the platinum underlay material and every other level the diamond one; the
        /// overlay material is the same for all levels.
        /// </summary>
        private void SetLeagueParticleMaterials(LeagueLevel leagueLevel, Renderer underlayRenderer, Renderer overlayRenderer)
        {
            var underlayMat = leagueLevel == LeagueLevel.Platinum ? this._platinumParticleMaterial : this._diamondParticleMaterial;
            var overlayMat = this._overlayParticleMaterial;

            underlayRenderer.material = underlayMat;
            overlayRenderer.material = overlayMat;
        }

        /// <summary>
        /// Only current events touch the milestone view. A league id of 0 or below activates it
        /// with params built from this view's event model source, any positive id deactivates it
        /// instantly, and future events leave it as it was.
        /// </summary>
        private void RefreshContentView()
        {
            if (!this.ViewModel.IsCurrent)
            {
                return;
            }

            if (this.ViewModel.LeagueId <= 0)
            {
                this._contetMilestoneView.Activate(new EventSummaryMilestoneViewParams(this.ViewParams.EventModelSource), true);
            }
            else
            {
                this._contetMilestoneView.Deactivate(true);
            }
        }

        #endregion
    }
}
