/*
 * Plays ambient loops, one-shot effects, a looping repair effect and background music through five
 * AudioSource channels assigned in the inspector. Init registers the ambient and effect clips and
 * starts music if allowed, PrepareCache preloads the clips likely needed, GameStateInit and
 * GameStateUninit attach and detach handlers on game, UI and screen events, and Uninit stops
 * everything. Most handlers do not play sounds directly: they append SoundIds to a shared queue
 * that LateUpdate drains once per frame, where a specific action sound displaces a pending generic
 * click. Music tracks arrive asynchronously; the first one loaded starts playback and later tracks
 * follow in a cycle driven by Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using SA.Common.Resources;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using ClientUser = Client.Base.GameClientController;
using Game.Common.Modes;


namespace Core.Audio
{
    public class AudioSystem : MonoBehaviour
    {
        #region Resources

        /// <summary>
        /// Keys for every clip dictionary. Which dictionary holds a key decides the channel that
        /// plays it, and membership in _fxButtonClips is what marks a sound as a click for queue
        /// pruning.
        /// </summary>
        private enum SoundId
        {
            AmbientCosmo,
            AmbientDesert,
            MusicTrack0,
            MusicTrack1,
            MusicTrack2,

            CreditFastFinish,
            CreditBuyItem,
            ClickDefault,
            ConfirmClick,
            EnterScreen,
            FleetConstructionStart,
            SendAttackFleet,
            Defeat,
            MessageSent,
            ErrorWarning,
            ClaimRewardClick,
            RobotRepair,
            BuildingPlanetClick,
            SendSpy,
            TabClick,
            BuildingUpgradeClick,
            SpeedUpProcessClick,
            Victory,
            WindowClosed,
            WindowOpened,
        }

        /// <summary>
        /// Filled by LoadAmbient with the desert and cosmo loops only.
        /// </summary>
        private readonly Dictionary<SoundId, AudioClipInstance> _ambientClips =
            new Dictionary<SoundId, AudioClipInstance>();

        /// <summary>
        /// Screen and warning sounds, played on _fxChannel by FXPlaySound.
        /// </summary>
        private readonly Dictionary<SoundId, AudioClipInstance> _fxClips =
            new Dictionary<SoundId, AudioClipInstance>();

        /// <summary>
        /// Holds only the robot repair loop, which FXRobotsRepair plays directly on _fxLoopChannel
        /// instead of going through the queue.
        /// </summary>
        private readonly Dictionary<SoundId, AudioClipInstance> _fxLoopClips =
            new Dictionary<SoundId, AudioClipInstance>();

        /// <summary>
        /// Action sounds as well as plain clicks; everything here goes to _fxButtonChannel and is
        /// removed by ClearButtonClicks.
        /// </summary>
        private readonly Dictionary<SoundId, AudioClipInstance> _fxButtonClips =
            new Dictionary<SoundId, AudioClipInstance>();

        /// <summary>
        /// Sounds requested during the current frame, drained and cleared in LateUpdate; it may
        /// hold duplicates.
        /// </summary>
        private readonly List<SoundId> _queue = new List<SoundId>();

        /// <summary>
        /// Filled as music load callbacks arrive; track numbers are positions in its enumeration
        /// via ElementAt, not SoundId values.
        /// </summary>
        private readonly Dictionary<SoundId, AudioClipInstance> _musicClips =
            new Dictionary<SoundId, AudioClipInstance>();

        /// <summary>
        /// Set once LoadAmbient has registered the clips; every ambient method returns early until
        /// then.
        /// </summary>
        private bool _ambientInited;

        [SerializeField] private AudioSource _ambientChannel;

        [SerializeField] private AudioSource _fxChannel;

        [SerializeField] private AudioSource _fxLoopChannel;

        [SerializeField] private AudioSource _fxButtonChannel;

        [SerializeField] private AudioSource _musicChannel;

        #endregion

        /// <summary>
        /// NextMusicPlayback is scheduled this many seconds before the current clip ends, e.g. a
        /// 120 s clip schedules the next track at 117 s, when it replaces the clip on the same
        /// channel.
        /// </summary>
        private const float CrossfadeTime = 3f;

        /// <summary>
        /// Set by every LoadFx call; LateUpdate does nothing until it is true.
        /// </summary>
        private bool _isFXInited;

        /// <summary>
        /// Keeps a second LoadFx call from adding the same keys again, which Dictionary.Add would
        /// reject with an exception.
        /// </summary>
        private bool _clipsLoaded;

        /// <summary>
        /// Index into _musicClips of the track now playing.
        /// </summary>
        private int _musicPlayingTrackNumber;
        private bool _isMusicInited;
        /// <summary>
        /// Lets only the first successful music load callback start playback.
        /// </summary>
        private bool _musicStarted;

        #region Ambient

        /// <summary>
        /// Registers the two ambient clips by resource path; the flag check makes repeat calls
        /// harmless, since adding existing keys would throw.
        /// </summary>
        private void LoadAmbient()
        {
            if (_ambientInited)
            {
                return;
            }

            _ambientClips.Add(SoundId.AmbientCosmo, new AudioClipInstance("Sound/Ambient/amb_cosmo"));
            _ambientClips.Add(SoundId.AmbientDesert, new AudioClipInstance("Sound/Ambient/amb_desert"));
            _ambientInited = true;
        }

        private void CacheAmbient()
        {
            if (!_ambientInited)
            {
                return;
            }

            // Skips caching when the channel exists but is muted; a missing channel does not stop
            // the caching.
            if (_ambientChannel != null && _ambientChannel.volume <= 0)
            {
                return;
            }

            _ambientClips[SoundId.AmbientCosmo].Cache();
            _ambientClips[SoundId.AmbientDesert].Cache();
        }

        /// <summary>
        /// Also the GameModeChangedEvent handler, so every mode change restarts the ambience with
        /// the clip for the new mode. It is gated on the music preference, not the sound one.
        /// </summary>
        private void StartAmbientPlayback()
        {
            if (!_ambientInited)
            {
                return;
            }

            if (!MainApplication.Instance.Preferences.MusicEnabled)
            {
                return;
            }

            // The base (planet surface) plays the desert ambience; any other mode the cosmo one.
            _ambientChannel.clip = GameSceneManager.CurrentGameModeType == GameModeType.Base
                ? _ambientClips[SoundId.AmbientDesert].Clip
                : _ambientClips[SoundId.AmbientCosmo].Clip;
            _ambientChannel.loop = true;
            // Random start offset within the clip, so each restart begins at a different point of
            // the loop.
            _ambientChannel.time = UnityEngine.Random.Range(0, _ambientChannel.clip.length);
            _ambientChannel.Play();
        }

        private void StopAmbientPlayback()
        {
            if (!_ambientInited)
            {
                return;
            }

            _ambientChannel.Stop();
        }

        /// <summary>
        /// Called after AmbientUnsubscribe in GameStateInit, so the handler is never attached
        /// twice.
        /// </summary>
        private void AmbientSubscribe()
        {
            if (!_ambientInited)
            {
                return;
            }

            var gameSceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
            if (gameSceneManager != null)
            {
                gameSceneManager.GameModeChangedEvent += StartAmbientPlayback;
            }
        }

        private void AmbientUnsubscribe()
        {
            if (!_ambientInited)
            {
                return;
            }

            var gameSceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
            if (gameSceneManager != null)
            {
                gameSceneManager.GameModeChangedEvent -= StartAmbientPlayback;
            }
        }
        #endregion

        #region General logic

        /// <summary>
        /// LoadFx sets _isFXInited, which lets LateUpdate start draining the queue.
        /// StartMusicPlayback only has an effect if a music track has already loaded; otherwise the
        /// first LoadMusic callback starts playback.
        /// </summary>
        public void Init()
        {
            LoadAmbient();
            LoadFx();
            if (MainApplication.Instance.Preferences.MusicEnabled)
            {
                StartMusicPlayback();
            }
        }

        /// <summary>
        /// Must follow Init, since both cache methods return early until the clips are registered.
        /// </summary>
        public void PrepareCache()
        {
            CacheAmbient();
            CacheFx();
        }

        /// <summary>
        /// Detaching before attaching keeps repeated calls from registering handlers twice; a
        /// doubled += subscription would queue or start the same sound twice per event.
        /// </summary>
        public void GameStateInit()
        {
            FXUnsubscribe();
            AmbientUnsubscribe();
            
            FXSubscribe();
            AmbientSubscribe();
        }

        /// <summary>
        /// Music keeps playing across game states; only ambience and effect handlers are dropped
        /// here.
        /// </summary>
        public void GameStateUninit()
        {
            StopAmbientPlayback();
            FXUnsubscribe();
            AmbientUnsubscribe();
        }

        /// <summary>
        /// StopFXPlayback already detaches the effect handlers and GameStateUninit detaches them
        /// again, which is harmless for the += events because removing an absent delegate does
        /// nothing.
        /// </summary>
        public void Uninit()
        {
            StopMusicPlayback();
            StopFXPlayback();
            GameStateUninit();
        }

        #endregion

        #region FX

        /// <summary>
        /// Registers clip paths into the three effect dictionaries once; _isFXInited is set even
        /// when the clips were already loaded.
        /// </summary>
        private void LoadFx()
        {
            if (!_clipsLoaded)
            {
                // Error/Notifications
                _fxClips.Add(SoundId.ErrorWarning, new AudioClipInstance("Sound/FX/fx_notice"));

                _fxClips.Add(SoundId.EnterScreen, new AudioClipInstance("Sound/FX/fx_enter"));
                _fxClips.Add(SoundId.WindowClosed, new AudioClipInstance("Sound/FX/fx_window_close"));
                _fxClips.Add(SoundId.WindowOpened, new AudioClipInstance("Sound/FX/fx_window_open"));

                // Cycled
                _fxLoopClips.Add(SoundId.RobotRepair, new AudioClipInstance("Sound/FX/fx_robo_repair"));

                // Logic
                _fxButtonClips.Add(SoundId.BuildingUpgradeClick, new AudioClipInstance("Sound/FX/fx_upgrade"));
                _fxButtonClips.Add(SoundId.CreditFastFinish, new AudioClipInstance("Sound/FX/fx_boost_upgrade"));
                _fxButtonClips.Add(SoundId.SpeedUpProcessClick, new AudioClipInstance("Sound/FX/fx_upgrade_ticket"));
                _fxButtonClips.Add(SoundId.SendAttackFleet, new AudioClipInstance("Sound/FX/fx_fleet_send"));
                _fxButtonClips.Add(SoundId.Defeat, new AudioClipInstance("Sound/FX/fx_lose"));
                _fxButtonClips.Add(SoundId.ClaimRewardClick, new AudioClipInstance("Sound/FX/fx_reward"));

                _fxButtonClips.Add(SoundId.BuildingPlanetClick, new AudioClipInstance("Sound/FX/fx_sel_build"));
                _fxButtonClips.Add(SoundId.SendSpy, new AudioClipInstance("Sound/FX/fx_spy"));
                _fxButtonClips.Add(SoundId.TabClick, new AudioClipInstance("Sound/FX/fx_tabs"));
                _fxButtonClips.Add(SoundId.Victory, new AudioClipInstance("Sound/FX/fx_win"));

                _fxButtonClips.Add(SoundId.FleetConstructionStart, new AudioClipInstance("Sound/FX/fx_fleet_constr"));

                _fxButtonClips.Add(SoundId.CreditBuyItem, new AudioClipInstance("Sound/FX/fx_buy_cash"));

                // Buttons clicks
                _fxButtonClips.Add(SoundId.ClickDefault, new AudioClipInstance("Sound/FX/fx_click"));
                _fxButtonClips.Add(SoundId.ConfirmClick, new AudioClipInstance("Sound/FX/fx_confirm"));

                // on demand
                _fxButtonClips.Add(SoundId.MessageSent, new AudioClipInstance("Sound/FX/fx_message"));

                _clipsLoaded = true;
            }

            _isFXInited = true;
        }

        /// <summary>
        /// Depends on GameClient.Instance.User being available. Outside the tutorial only the three
        /// screen sounds are cached here.
        /// </summary>
        private void CacheFx()
        {
            if (!_clipsLoaded)
            {
                return;
            }

            // Only the button channel's volume decides whether any effect clip is cached,
            // including those played on _fxChannel.
            if (_fxButtonChannel != null && _fxButtonChannel.volume <= 0)
            {
                return;
            }

            _fxClips[SoundId.WindowClosed].Cache();
            _fxClips[SoundId.WindowOpened].Cache();
            _fxClips[SoundId.EnterScreen].Cache();


            var isTutorial = !GameClient.Instance.User.PassedTutorial;

            if (isTutorial)
            {
                uLogger.Log("Caching tutorial sounds");
                _fxLoopClips[SoundId.RobotRepair].Cache();

                _fxButtonClips[SoundId.BuildingUpgradeClick].Cache();
                _fxButtonClips[SoundId.SpeedUpProcessClick].Cache();
                _fxButtonClips[SoundId.SendAttackFleet].Cache();
                _fxButtonClips[SoundId.SendSpy].Cache();
                _fxButtonClips[SoundId.Victory].Cache();
                _fxButtonClips[SoundId.FleetConstructionStart].Cache();

                // Buttons clicks
                _fxButtonClips[SoundId.ClickDefault].Cache();

                _fxButtonClips[SoundId.BuildingPlanetClick].Cache();
            }
        }

        /// <summary>
        /// Runs after all Update calls, so every sound requested in one frame is resolved together.
        /// Several Play calls on the same channel in one pass replace each other, so only the last
        /// clip queued for a channel is heard.
        /// </summary>
        protected void LateUpdate()
        {
            if (!_isFXInited || _queue.Count == 0) return;
            // Logs the whole queue as a warning when a frame requests three or more sounds, but
            // still plays them all.
            if (_queue.Count > 2)
            {
                uLogger.Log($"More than 2 sounds in Audio Q: {string.Join(",", _queue.Select(q => q.ToString()).ToArray())}",
                    uLogLevel.Warning);
            }

            if (MainApplication.Instance.Preferences.SoundEnabled)
            {
                foreach (var q in _queue)
                {
                    FXPlaySound(q);
                }
            }

            // The queue is cleared even with sound disabled, so requests do not pile up and play
            // later in a burst.
            _queue.Clear();
        }

        /// <summary>
        /// Lets an action sound replace a click queued earlier in the frame, e.g. [ClickDefault,
        /// WindowOpened] followed by a purchase becomes [WindowOpened, CreditBuyItem].
        /// </summary>
        private void ClearButtonClicks()
        {
            _queue.RemoveAll(s => _fxButtonClips.ContainsKey(s));
        }

        /// <summary>
        /// Handler for UICamera.onClick; only objects carrying a UIButton get the default click.
        /// </summary>
        private void Clicked(GameObject clicked)
        {
            var uiButton = clicked.GetComponent<UIButton>();
            if (uiButton != null)
            {
                DefaultButtonClickSound();
            }
        }

        /// <summary>
        /// Ids found in neither dictionary, such as the repair loop or music tracks, are ignored
        /// without error.
        /// </summary>
        private void FXPlaySound(SoundId soundId)
        {
            if (_fxClips.ContainsKey(soundId))
            {
                _fxChannel.clip = _fxClips[soundId].Clip;
                _fxChannel.Play();
            }
            else if (_fxButtonClips.ContainsKey(soundId))
            {
                _fxButtonChannel.clip = _fxButtonClips[soundId].Clip;
                _fxButtonChannel.Play();
            }
        }

        /// <summary>
        /// If an action sound is already queued this frame the generic click is dropped, so
        /// together with ClearButtonClicks the specific sound wins whichever event comes first.
        /// </summary>
        private void DefaultButtonClickSound()
        {
            if (_queue.Any(s => _fxButtonClips.ContainsKey(s))) return;

            _queue.Add(SoundId.ClickDefault);
        }

        /// <summary>
        /// Showing the Base or GlobalMap screen counts as returning from a window and plays the
        /// close sound; a Building screen plays the enter sound and any other screen the open
        /// sound.
        /// </summary>
        private void FxWindowOpened(QUATELOR.Screens.QUATELORScreen screen, QUATELOR.Screens.AbstractScreenParameters abstractScreenParameters)
        {
            switch (screen.ScreenType)
            {
                case QUATELOR.Screens.ScreenType.Base:
                case QUATELOR.Screens.ScreenType.GlobalMap:
                    _queue.Add(SoundId.WindowClosed);
                    break;
                case QUATELOR.Screens.ScreenType.Building:
                    _queue.Add(SoundId.EnterScreen);
                    break;
                default:
                    _queue.Add(SoundId.WindowOpened);
                    break;
            }
        }

        private void FXOnItemBought(Item item, ItemParams itemParams, bool isPromo)
        {
            ClearButtonClicks();
            _queue.Add(SoundId.CreditBuyItem);
        }
        
        /// <summary>
        /// Attack missions get the fleet sound, investigation and general espionage the spy sound,
        /// and any other mission falls back to the default click.
        /// </summary>
        private void FXOnFakeFlightAdded(IFlight flight)
        {
            ClearButtonClicks();
            switch (flight.Mission)
            {
                case FlightMissionType.Attack:
                    _queue.Add(SoundId.SendAttackFleet);
                    break;
                case FlightMissionType.Investigate:
                case FlightMissionType.GeneralEspionage:
                    _queue.Add(SoundId.SendSpy);
                    break;
                default:
                    _queue.Add(SoundId.ClickDefault);
                    break;
            }
        }

        /// <summary>
        /// Adapts PlanetTappedEvent to the parameterless version; the planet is not used.
        /// </summary>
        private void FXOnBuildingOrPlanetClick(PlanetId planetId)
        {
            FXOnBuildingOrPlanetClick();
        }

        private void FXOnBuildingOrPlanetClick()
        {
            ClearButtonClicks();
            _queue.Add(SoundId.BuildingPlanetClick);
        }

        private void FXUnitProductionStart(UnitProduction unitProduction)
        {
            ClearButtonClicks();
            _queue.Add(SoundId.FleetConstructionStart);
        }

        private void FXBuildingUpgradeStart(UserPlanet userPlanet, Construction construction)
        {
            ClearButtonClicks();
            _queue.Add(SoundId.BuildingUpgradeClick);
        }

        private void FXInstantBuildingCompleted(SA.Shared.Logic.Modules.UserLogic.User user, UserPlanet userPlanet,
            Construction construction)
        {
            ClearButtonClicks();
            _queue.Add(SoundId.CreditFastFinish);
        }

        /// <summary>
        /// Item use only counts as a speed-up when its params say TimeReduce; null params are
        /// ignored.
        /// </summary>
        private void FXSpeedUp(Item item, ItemParams itemParams)
        {
            if (itemParams != null && itemParams.Type == ItemParams.ItemType.TimeReduce)
            {
                FXSpeedUp();
            }
        }

        private void FXSpeedUp()
        {
            ClearButtonClicks();
            _queue.Add(SoundId.SpeedUpProcessClick);
        }

        /// <summary>
        /// Adapter for the timeline speed-up event; the entry is not used.
        /// </summary>
        private void FXSpeedUp(UserTimelineEntry entry)
        {
            FXSpeedUp();
        }

        /// <summary>
        /// Adapter for building completed and upgraded events, which also pass the user.
        /// </summary>
        private void FXRobotsRepair(SA.Shared.Logic.Modules.UserLogic.User user, UserPlanet userPlanet,
            Construction construction)
        {
            FXRobotsRepair(userPlanet, construction);
        }

        /// <summary>
        /// Also attached to BuildingStartEvent next to FXBuildingUpgradeStart, so a start plays the
        /// upgrade click and rechecks the repair loop. Outside the Base screen the loop is left as
        /// it is.
        /// </summary>
        private void FXRobotsRepair(UserPlanet userPlanet, Construction construction)
        {
            if (QUATELOR.QUATELORSystem.Instance.CurrentScreen.ScreenType == QUATELOR.Screens.ScreenType.Base)
            {
                FXRobotsRepair();
            }
        }

        /// <summary>
        /// OnShow handler: leaving the Base screen stops the repair loop and showing it rechecks
        /// whether the loop should run.
        /// </summary>
        private void FXRobotsRepair(QUATELOR.Screens.QUATELORScreen quatelorScreen, QUATELOR.Screens.AbstractScreenParameters abstractScreenParameters)
        {
            if (quatelorScreen.ScreenType != QUATELOR.Screens.ScreenType.Base)
            {
                _fxLoopChannel.Stop();
            }
            else
            {
                FXRobotsRepair();
            }
        }

        /// <summary>
        /// The loop runs while the current user planet has a construction in progress and sound is
        /// enabled. Each call calls Play again, which restarts the loop from its beginning.
        /// </summary>
        private void FXRobotsRepair()
        {
            if (GameClient.Instance.PlanetProvider.UserPlanet.ConstructionInProgress == null
                || !MainApplication.Instance.Preferences.SoundEnabled)
            {
                _fxLoopChannel.Stop();
            }
            else
            {
                _fxLoopChannel.loop = true;
                _fxLoopChannel.clip = _fxLoopClips[SoundId.RobotRepair].Clip;
                _fxLoopChannel.Play();
            }
        }

        /// <summary>
        /// Shown dialogs use the warning sound and displace any pending click.
        /// </summary>
        private void FXDialogShow()
        {
            ClearButtonClicks();
            _queue.Add(SoundId.ErrorWarning);
        }

        private void FXOnMessageSent()
        {
            ClearButtonClicks();
            _queue.Add(SoundId.MessageSent);
        }

        private void FXOnTabSwitch()
        {
            ClearButtonClicks();
            _queue.Add(SoundId.TabClick);
        }

        // ReSharper disable once InconsistentNaming
        private void StopFXPlayback()
        {
            // The loop channel is stopped here as well; after a new init the repair loop starts
            // again through the screen or construction checks.
            FXUnsubscribe();
            // Stopping all three channels and clearing the queue leaves nothing to play on the
            // next LateUpdate.
            _fxChannel.Stop();
            _fxLoopChannel.Stop();
            _fxButtonChannel.Stop();
            _queue.Clear();
        }

        /// <summary>
        /// The building menu sound is attached only if the Base screen already exists when this
        /// runs; a null lookup leaves it unattached.
        /// </summary>
        private void FXSubscribe()
        {
            UICamera.onClick += Clicked;
            QUATELOR.QUATELORSystem.Instance.OnShow.Subscribe(FxWindowOpened);
            QUATELOR.QUATELORSystem.Instance.OnShow.Subscribe(FXRobotsRepair);
            GameClient.Instance.User.Timelines.TimelineProcessSpeedUpEvent += FXSpeedUp;
            GameClient.Instance.LogicContext.ShopWarnings.ItemBoughtEvent += FXOnItemBought;
            
            GameClient.Instance.LogicContext.ShopWarnings.ItemUsedEvent += FXSpeedUp;
            GameClient.Instance.LogicContext.LocalMapWarnings.UnitProductionStartEvent += FXUnitProductionStart;
            GameClient.Instance.LogicContext.LocalMapWarnings.BuildingStartEvent += FXBuildingUpgradeStart;
            GameClient.Instance.LogicContext.LocalMapWarnings.BuildingCompletedEvent += FXRobotsRepair;
            GameClient.Instance.LogicContext.LocalMapWarnings.BuildingUpgradedEvent += FXRobotsRepair;
            GameClient.Instance.LogicContext.LocalMapWarnings.BuildingStartEvent += FXRobotsRepair;
            GameClient.Instance.LogicContext.LocalMapWarnings.InstantBuildingCompletedEvent +=
                FXInstantBuildingCompleted;
            MainApplication.Instance.QUATELORSystem.UIEvents.PlanetTappedEvent += FXOnBuildingOrPlanetClick;
            MainApplication.Instance.QUATELORSystem.UIEvents.MessageSentEvent += FXOnMessageSent;
            MainApplication.Instance.QUATELORSystem.UIEvents.TabSwitchEvent += FXOnTabSwitch;
            GameClient.Instance.UserProvider.FakeFlightAddedEvent += FXOnFakeFlightAdded;
            var baseScreen = QUATELOR.QUATELORSystem.Instance.FindScreen(QUATELOR.Screens.ScreenType.Base) as BaseScreen;
            if (baseScreen != null)
            {
                baseScreen.BuildingMenu.OnShowing += FXOnBuildingOrPlanetClick;
            }
            MainApplication.Instance.DialogManager.DialogShowEvent += FXDialogShow;
        }

        /// <summary>
        /// The UI camera and OnShow handlers are removed first, so they are detached even when the
        /// game client, user or logic context is gone and the rest is skipped.
        /// </summary>
        private void FXUnsubscribe()
        {
            UICamera.onClick -= Clicked;

            QUATELOR.QUATELORSystem.Instance.OnShow.Del(FxWindowOpened);
            QUATELOR.QUATELORSystem.Instance.OnShow.Del(FXRobotsRepair);
            
            if (GameClient.Instance == null) return;
            var user = GameClient.Instance.User;
            if (user == null) return;
            var context = GameClient.Instance.LogicContext;
            if (context == null) return;
            user.Timelines.TimelineProcessSpeedUpEvent -= FXSpeedUp;
            context.ShopWarnings.ItemBoughtEvent -= FXOnItemBought;
            context.ShopWarnings.ItemUsedEvent -= FXSpeedUp;
            context.LocalMapWarnings.UnitProductionStartEvent -= FXUnitProductionStart;
            context.LocalMapWarnings.BuildingStartEvent -= FXBuildingUpgradeStart;
            context.LocalMapWarnings.BuildingCompletedEvent -= FXRobotsRepair;
            context.LocalMapWarnings.BuildingUpgradedEvent -= FXRobotsRepair;
            context.LocalMapWarnings.BuildingStartEvent -= FXRobotsRepair;
            context.LocalMapWarnings.InstantBuildingCompletedEvent -= FXInstantBuildingCompleted;
            MainApplication.Instance.QUATELORSystem.UIEvents.PlanetTappedEvent -= FXOnBuildingOrPlanetClick;
            MainApplication.Instance.QUATELORSystem.UIEvents.MessageSentEvent -= FXOnMessageSent;
            MainApplication.Instance.QUATELORSystem.UIEvents.TabSwitchEvent -= FXOnTabSwitch;
            GameClient.Instance.UserProvider.FakeFlightAddedEvent -= FXOnFakeFlightAdded;
            var baseScreen = QUATELOR.QUATELORSystem.Instance.FindScreen(QUATELOR.Screens.ScreenType.Base) as BaseScreen;
            if (baseScreen != null)
            {
                baseScreen.BuildingMenu.OnShowing -= FXOnBuildingOrPlanetClick;
            }
            MainApplication.Instance.DialogManager.DialogShowEvent -= FXDialogShow;
        }

        public void ChangeFXSettings(bool soundEnabled)
        {
        }
        #endregion

        #region Music
        /// <summary>
        /// Sends three independent asset requests; each callback adds its track only if missing,
        /// fills it from the loaded asset and marks music ready. Callbacks may arrive in any order,
        /// so track positions follow arrival order, and a request with no asset leaves its track
        /// out of the cycle. The flag stops new requests only after one load has succeeded; the
        /// ContainsKey checks cover repeated calls before that.
        /// </summary>
        public void LoadMusic()
        {
            if (_isMusicInited)
            {
                return;
            }

            ResourcesAwaiter.Instance.GetResource<AudioClip>("music_distantWorldDraft3",
                resource =>
                {
                    if (resource?.Asset != null)
                    {
                        if (!_musicClips.ContainsKey(SoundId.MusicTrack0))
                        {
                            _musicClips.Add(SoundId.MusicTrack0,
                                new AudioClipInstance("music_distantWorldDraft3"));
                        }

                        _musicClips[SoundId.MusicTrack0].CacheFromBundle(resource.Asset);
                        _isMusicInited = true;
                        // The first track to arrive starts playback with only itself available;
                        // later tracks join the cycle when NextMusicPlayback advances.
                        StartMusicPlayBackAfterLoad();
                    }
                }, gameObject);
            ResourcesAwaiter.Instance.GetResource<AudioClip>("music_endlessSpace",
                resource =>
                {
                    if (resource?.Asset != null)
                    {
                        if (!_musicClips.ContainsKey(SoundId.MusicTrack1))
                        {
                            _musicClips.Add(SoundId.MusicTrack1,
                                new AudioClipInstance("music_endlessSpace"));
                        }

                        _musicClips[SoundId.MusicTrack1].CacheFromBundle(resource.Asset);
                        _isMusicInited = true;
                        StartMusicPlayBackAfterLoad();
                    }
                }, gameObject);
            ResourcesAwaiter.Instance.GetResource<AudioClip>("music_mainTheme",
                resource =>
                {
                    if (resource?.Asset != null)
                    {
                        if (!_musicClips.ContainsKey(SoundId.MusicTrack2))
                        {
                            _musicClips.Add(SoundId.MusicTrack2,
                                new AudioClipInstance("music_mainTheme"));
                        }

                        _musicClips[SoundId.MusicTrack2].CacheFromBundle(resource.Asset);
                        _isMusicInited = true;
                        StartMusicPlayBackAfterLoad();
                    }
                }, gameObject);
        }

        /// <summary>
        /// Picks a random starting track; the integer Range excludes its maximum, so with 3 tracks
        /// the index is 0, 1 or 2. Then it schedules the next track to keep the cycle going.
        /// </summary>
        public void StartMusicPlayback()
        {
            if (!_isMusicInited)
            {
                return;
            }

            if (!MainApplication.Instance.Preferences.MusicEnabled)
            {
                return;
            }

            _musicPlayingTrackNumber = UnityEngine.Random.Range(0, _musicClips.Count);
            _musicChannel.clip = _musicClips.ElementAt(_musicPlayingTrackNumber).Value.Clip;
            _musicChannel.Play();
            Invoke(nameof(NextMusicPlayback), _musicChannel.clip.length - CrossfadeTime);
        }

        /// <summary>
        /// Ambience follows the music setting, not the sound one. Before any music track has loaded
        /// this does nothing, ambience included.
        /// </summary>
        public void ChangeMusicSettings(bool musicEnabled)
        {
            if (!_isMusicInited)
            {
                return;
            }

            if (musicEnabled)
            {
                StartMusicPlayback();
                StartAmbientPlayback();
            }
            else
            {
                StopMusicPlayback();
                StopAmbientPlayback();
            }
        }

        /// <summary>
        /// Reschedules itself after each track, so the cycle ends when music is disabled here or
        /// CancelInvoke runs.
        /// </summary>
        protected void NextMusicPlayback()
        {
            if (!_isMusicInited)
            {
                return;
            }

            if (!MainApplication.Instance.Preferences.MusicEnabled)
            {
                return;
            }

            // Advances and wraps: on the last of 3 tracks the index goes to 3 and 3 % 3 gives 0.
            _musicPlayingTrackNumber = ++_musicPlayingTrackNumber % _musicClips.Count;
            _musicChannel.clip = _musicClips.ElementAt(_musicPlayingTrackNumber).Value.Clip;
            _musicChannel.Play();
            Invoke(nameof(NextMusicPlayback), _musicChannel.clip.length - CrossfadeTime);
        }

        private void StartMusicPlayBackAfterLoad()
        {
            if (_musicStarted)
            {
                return;
            }

            StartMusicPlayback();
            
            _musicStarted = true;
        }
        
        /// <summary>
        /// Cancelling the pending Invoke keeps a scheduled next track from restarting music after
        /// the stop.
        /// </summary>
        private void StopMusicPlayback()
        {
            if (!_isMusicInited)
            {
                return;
            }

            CancelInvoke(nameof(NextMusicPlayback));
            _musicChannel.Stop();
        }
        #endregion
    }
}
