/*
 * Keeps one game-server connection and one messenger connection, turns server pushes into calls on
 * client-side wrapper objects, and builds the client's user state from session data. The
 * constructor creates the update behaviours, the net client, the messenger manager, the session
 * state controller and the wrapper objects. Each time a connection opens, OnConnectInternal
 * registers the push handlers and, on a reconnect, asks the server for fresh session data.
 * OnStartData opens the commanders, and ApplyGameState then rebuilds the User and wrapper state,
 * which needs LogicContext and InitGalaxy's galaxy to be set. HandleReconnect either keeps the
 * current state when it still matches the server, or rebuilds it and tells registered listeners.
 * Connection failures share one retry counter in ConnectionError, and Dispose tears everything
 * down.
 */
#pragma warning disable 67
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Client.Helpers;
using Client.LogicContext;
using Client.LogicContext.Warnings;
using DG.Tweening;
using DotNetty.Common.Internal.Logging;
using SA.Common.SharedProviders;
using SA.Common.SharedProviders.Reporter;
using Comfort.Net.Dispatching;
using Core;
using Core.ErrorHandling;
using Core.Network.ConnectionSettings;
using Core.SceneLoader;
using Core.Utilities.Other;
using Game;
using Game.GlobalMode;
using Game.GlobalMode.Visual.Fleets;
using Game.LocalMode.Behaviour.Buildings;
using GameSettings;
using ConnectionManager.Persistent.ComfortImplementation;
using SA.Messenger.Client;
using ConnectionManager.Persistent.Common;
using global::Client.UserMap;
using Client.Utilities;
using Client.Utilities.EventArgs;
using Client.Wrappers;
using Client.Wrappers.Battles;
using Client.Wrappers.Timelines;
using Client.Wrappers.Tutorial;
using Client.Wrappers.UpdateSystems;
using Client.Wrappers.UserState;
using MelveLia.UnityLogClient;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Notifications;
using QUATELOR.Screens;
using SA.Client;
using SA.Network;
using SA.Network.Client;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Client.Context;
using SA.Shared.Client.Corporations;
using SA.Shared.Client.NoticeSystem;
using SA.Shared.Logic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.NoticeSystem;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Notices.Abstract;
using SA.Shared.Logic.Transferable.Params;
using SA.Shared.Logic.Utilities;
using SA.Shared.Protocol;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic.News;
using Protocol = SA.Shared.Protocol.Protocol;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;
using ClientToGameProtocol = SA.Shared.Protocol.ClientToGameProtocol;
using UnityEngine;
using EventArgs = System.EventArgs;

namespace Client.Base
{
     /// <summary>
     /// Passes itself to the net client as its events listener, so the overridden callbacks below
     /// (connect, close, server unavailable, version mismatch, unsync, closed by server) are where
     /// connection results arrive.
     /// </summary>
     public class GameClientController : BaseNetEventsListener, IDisposable
    {
        /// <summary>
        /// Objects told to Reconnect after a reconnect that rebuilt state; AddListener rejects
        /// duplicates and HandleReconnect prunes listeners that report themselves invalid.
        /// </summary>
        private readonly List<IGameClientListener> _listeners;
        private readonly INetClient _netClient;
        private readonly EventManager _eventManager;
        private readonly MessengerClientManager _messengerClientManager;
        /// <summary>
        /// Created in OnStartData next to Commander and handed to CorporationSystem.Init in
        /// ApplyGameState; until then it is null.
        /// </summary>
        private CorporationCommander _corporationCommander;
        /// <summary>
        /// Set only by Dispose(true); Dispose(false) leaves it false, so its net and messenger
        /// teardown can run again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Shared with each Commander created in OnStartData.
        /// </summary>
        private GameClientConnectionStatus _status;

        /// <summary>
        /// Cleared on resync, reconnect, connection close, every server error callback and Dispose;
        /// nothing in this class sets it to true.
        /// </summary>
        public bool IsLoadGame = false;
        
        /// <summary>
        /// Last status reported through StatusChanged; CanForceReconnect needs it to be Connected,
        /// so it starts out blocking forced reconnects until the first status event.
        /// </summary>
        private NetClientStatus _currentNetClientStatus;

        public GameClientController()
        {
            _status = new GameClientConnectionStatus();

            // Both behaviours are made before the net client because it is given
            // WrappersUpdateBehaviour, and the messenger scheduler below uses it too.
            WrappersUpdateBehaviour = GameClientWrappersUpdateBehaviour.Create();
            HelperBehaviour = GameClientHelperBehaviour.Create();
            
            MainApplication mainApplication = MainApplication.Instance;
            ApplicationSettings ap = mainApplication.ApplicationSettings;
            // Timeouts and connect/reconnect attempt counts come from the application settings, so
            // a change there changes in-game retry behaviour.
            NetClientSettings settings = new NetClientSettings(ap.TimeoutsConfig, NetworkConfig.Default,
                ap.ReconnectAttemptsInGame, ap.ConnectAttemptsOnLogin, ap.SharedLogicVersion,
                25f);
            
            _netClient = new ComfortNetClient(settings,
                mainApplication.Queue,
                this, WrappersUpdateBehaviour);
            // StatusChanged feeds _currentNetClientStatus, which gates ForceReconnect and
            // ForceResync.
            _netClient.StatusChanged += StatusChanged;
            
            // Sets the DotNetty-wide static logger factory, which affects every DotNetty logger
            // created afterwards in the process, not just this client's.
            InternalLoggerFactory.DefaultFactory = new UnityLoggerFactory();
            
            _eventManager = new EventManager();
            
            // TaskScheduler.Current is captured at construction time, so the messenger peer uses
            // whatever scheduler the constructor runs on.
            PeerConfig peerConfig = new PeerConfig(new ConcurrencyConfig(1, TaskScheduler.Current,
                Environment.ProcessorCount));
            ClientFactory clientFactory = new ClientFactory(peerConfig);
            ConnectionInfo connectionInfo = MainApplication.Instance.ConnectionInfos.Infos[ApplicationSettings.ServerType.MessengerFrontend];
            // The messenger host and port must be configured; without them construction fails
            // here, before listeners or wrappers exist.
            if (connectionInfo == null)
            {
                throw new Exception($"{nameof(ApplicationSettings.ServerType.MessengerFrontend)} not set");
            }

            IDispatchingScheduler dispatchingScheduler = new DispatchingScheduler4Unity(WrappersUpdateBehaviour);
            // The port string goes through ushort.Parse, which throws for text outside 0–65535 or
            // not numeric.
            _messengerClientManager = MessengerClientManager.Create(connectionInfo.Host,
                ushort.Parse(connectionInfo.Port), clientFactory, dispatchingScheduler, _eventManager);
            // Only subscribes; the messenger connection itself starts in ConnectToMessenger after
            // the game connection opens.
            _messengerClientManager.Subscribe();
            
            _listeners = new List<IGameClientListener>();

            SessionStateController = new GameSessionStateController(_netClient);

            // Runs last so every wrapper property is set before any connection opens;
            // OnConnectInternal reads ClientMessenger when it registers ReattachMessenger, and
            // would fail if it were still null.
            CreateWrappers();
        }

        public GameClientWrappersUpdateBehaviour WrappersUpdateBehaviour
        {
            get;
            private set;
        }
        
        public GameClientHelperBehaviour HelperBehaviour { get; private set; }

        public Commander Commander { get; private set; }

        /// <summary>
        /// Created once in CreateWrappers; Init runs on every ApplyGameState and Uninit at the
        /// start of the next one or on Dispose.
        /// </summary>
        public IEnumerable<ClientBase> ClientDecorators { get; private set; }

        /// <summary>
        /// Created once and kept for the controller's lifetime; Init runs on each ApplyGameState,
        /// Uninit there and on Dispose, and Dispose alone disposes them.
        /// </summary>
        public IEnumerable<ClientPersistentBase> ClientDecoratorsPersistent { get; private set; }

        /// <summary>
        /// Must be assigned from outside before ApplyGameState, which reads its RadarRangeProvider
        /// and UserWarnings and calls Init on it.
        /// </summary>
        public ClientLogicContext LogicContext { get; set; }

        public GameSessionStateController SessionStateController { get; set; }

        /// <summary>
        /// Must be set before InitGalaxy, which calls MakeQuadTrees on it.
        /// </summary>
        public UserMap.UserMap Map { get; set; }

        /// <summary>
        /// Replaced by InitGalaxy; ApplyGameState hands it to the new User and the notice handler
        /// factory.
        /// </summary>
        public SA.Shared.Client.UserGalaxy UserGalaxy { get; private set; }

        /// <summary>
        /// Null until the first ApplyGameState and replaced by each later one; OnConnectInternal
        /// treats null as "no state to resync".
        /// </summary>
        public User User { get; private set; }

        public DiscreteUpdateResourcesSystem DiscreteUpdateResourcesSystem { get; private set; }
        
        public DiscreteUpdateSystem DiscreteUpdateTimelinesSystem { get; private set; }
        
        public DiscreteUpdateSystem DiscreteUpdateTimelineProgressSystem { get; private set; }
        
        public DiscreteUpdateSystem DiscreteUpdateCommonUiSystem { get; private set; }

        public ClientQualityWrapper ClientQualityWrapper { get; private set; }

        /// <summary>
        /// Rebuilt by each ApplyGameState and set to null in UninitGameState.
        /// </summary>
        public ClientCorporationSystem CorporationSystem { get; private set; }

        public ClientCorporationApplications ClientCorporationApplications { get; private set; }

        public ClientQuestSystem QuestSystem { get; private set; }

        public ClientTutorialSystem TutorialSystem { get; private set; }

        public ClientReportInfoUpdater ReportInfoUpdater { get; private set; }

        public ClientReportStore ReportStore { get; private set; }

        public ClientMessenger ClientMessenger { get; private set; }

        public ClientNpcsEventsReceiver NpcsEventsReceiver { get; private set; }

        public ClientLocalTimelines LocalTimelines { get; private set; }

        public ClientLocalQuests LocalQuests { get; private set; }

        public ClientPlanetProvider PlanetProvider { get; private set; }

        public ClientUserProvider UserProvider { get; private set; }

        public ClientFlightsStore FlightsStore { get; private set; }

        public ClientBattlesStore BattlesStore { get; private set; }

        public ClientEventsStore EventsStore { get; private set; }

        public ClientLeagueStore LeagueStore { get; private set; }

        public ClientBanFacade BanFacade { get; private set; }

        public ClientGalaxyLoader GalaxyLoader { get; private set; }

        public ClientFlightsSender FlightsSender { get; private set; }

        public ClientFlightsReceiver FlightsReceiver { get; private set; }

        public ClientFlagProvider FlagProvider { get; private set; }

        public ClientCorporationMembersStore MembersStore { get; private set; }

        public ClientConversationStarter ConversationsStarter { get; private set; }

        /// <summary>
        /// Built by InitGalaxy against the galaxy current at that time, then passed into the notice
        /// handler map in ApplyGameState.
        /// </summary>
        public ClientNpcRemover NpcRemover { get; private set; }

        /// <summary>
        /// Raised with true at the end of each OnConnectInternal, on first connect and on reconnect
        /// alike.
        /// </summary>
        public event Action<ConnectFinishedEventArgs> OnConnectFinished;
        /// <summary>
        /// Raised by OnStartData once the commanders are open, carrying the session data.
        /// </summary>
        public event Action<GameServerConnectFinishedEventArgs> OnClientReady;
        public event Action<FilesDownloadedEventArgs> OnDownloadedFiles;
        
        /// <summary>
        /// Only starts the attempt; success arrives through OnConnectInternal and status changes
        /// through StatusChanged.
        /// </summary>
        public void ConnectToServer(string address, string clientId)
        {
            _netClient.ConnectToServer(address, clientId);
        }

        /// <summary>
        /// Runs each time a connection opens, reconnects included: it registers the server-push
        /// handlers on the protocol provider, then, when the net client is reconnecting, sends
        /// ClientReconnect and routes the reply into HandleReconnect. Afterwards it clears both
        /// reconnect flags, raises OnConnectFinished and starts the messenger.
        /// </summary>
        public override void OnConnectInternal()
        {
            IProtocolProvider protocolProvider = _netClient.Protocol;
            // A server soft stop goes through ConnectionError, so it counts toward the retry limit
            // like other connection failures.
            protocolProvider.Add(new Protocol.SoftStop((data) =>
            {
                OnSoftStop(data.MessagePackDeserialize<GameToClientProtocol.SoftStop>());
            }));

            protocolProvider.Add(new Protocol.ParamsDownload((data) =>
            {
                OnParamsDownload(data.MessagePackDeserialize<GameToClientProtocol.ParamsDownload>().ParamsInfos);
            }));

            // Reports and other notices part ways in OnNoticeReceived.
            protocolProvider.Add(new SA.Shared.Protocol.Protocol.SentNotice((data) =>
            {
                GameToClientProtocol.SendNotice notice = data.MessagePackDeserialize<GameToClientProtocol.SendNotice>();
                OnNoticeReceived(notice.Notice);
            }));

            // Timeline completion and creation confirmations from the server are applied to the
            // same LocalTimelines wrapper.
            protocolProvider.Add(new Protocol.CompleteTimelineProcessCommand((data) =>
            {
                LocalTimelines.OnRemoteTimelineProcessComplete(data
                    .MessagePackDeserialize<GameToClientProtocol.CompleteTimelineProcessCommand>());
            }));

            protocolProvider.Add(new Protocol.ConfirmTimelineProcessCreation((data) =>
            {
                var parsed = data.MessagePackDeserialize<GameToClientProtocol.ConfirmTimelineProcessCreation>();
                LocalTimelines.OnRemoteTimelineProcessAdded(parsed.TimelineId);
            }));

            protocolProvider.Add(new Protocol.SendContactId((data) =>
            {
                GameToClientProtocol.SendContactId sendContactIdData = data.MessagePackDeserialize<GameToClientProtocol.SendContactId>();
                this.ClientMessenger.OnUserContactIdReceivedHandler(sendContactIdData.ContactId);
            }));
            
            // The method group is bound to the ClientMessenger instance existing now; that is the
            // one CreateWrappers made in the constructor.
            protocolProvider.Add(new Protocol.ReattachMessenger(this.ClientMessenger.OnReattachMessengerHandler));
            
            protocolProvider.Add(new Protocol.SendQuestsCommand((data) =>
            {
                GameToClientProtocol.SendQuestsCommand parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendQuestsCommand>();
                LocalQuests.AddQuests(parsedData.UserQuestContainers);
            }));

            protocolProvider.Add(new Protocol.SendQuestCompleted((data) =>
            {
                GameToClientProtocol.SendQuestCompleted parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendQuestCompleted>();
                LocalQuests.OnQuestCompletedRemote(parsedData.QuestId);
            }));

            // The server can replace the tutorial sequence at any time through TutorialHelper.
            protocolProvider.Add(new Protocol.SetTutorialCommand(((data) =>
            {
                GameToClientProtocol.SetTutorialCommand parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SetTutorialCommand>();
                TutorialHelper.SetSequence(parsedData);
            })));

            // NPC removals and additions both pass through NpcsEventsReceiver.
            protocolProvider.Add(new Protocol.SendNpcRemoved((data) =>
            {
                GameToClientProtocol.SendNpcRemoved sendNpcRemovedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendNpcRemoved>();
                NpcsEventsReceiver.NpcRemovalSignal(sendNpcRemovedData.NpcIds);
            }));

            protocolProvider.Add(new Protocol.SendNpcAdded((data) =>
            {
                GameToClientProtocol.SendNpcAdded parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendNpcAdded>();
                NpcsEventsReceiver.NpcAddedSignal(parsedData.Npcs);
            }));

            // Reports gathered while the user was offline go to the report store in one batch.
            protocolProvider.Add(new Protocol.OfflineReportsCommand(((data) =>
            {
                GameToClientProtocol.OfflineReportsCommand parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.OfflineReportsCommand>();
                ReportStore.OnOfflineReportsCommand(parsedData.Reports);
            })));

            // Four flight message kinds, single or batched, foreign or corporation, each map to
            // their own FlightsReceiver method.
            protocolProvider.Add(new Protocol.SendForeignFlights((data) =>
            {
                GameToClientProtocol.SendForeignFlights parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendForeignFlights>();
                FlightsReceiver.OnForeignFlights(parsedData.Flights);
            }));

            protocolProvider.Add(new Protocol.SendForeignFlight((data) =>
            {
                GameToClientProtocol.SendForeignFlight parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendForeignFlight>();
                FlightsReceiver.OnForeignFlight(parsedData.Flight);
            }));

            protocolProvider.Add(new Protocol.SendCorporationFlight((data) =>
            {
                GameToClientProtocol.SendCorporationFlight parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendCorporationFlight>();
                FlightsReceiver.OnCorporationFlight(parsedData.Flight);
            }));
            
            protocolProvider.Add(new Protocol.SendCorporationForeignFlight((data) =>
            {
                GameToClientProtocol.SendCorporationForeignFlight parsedData =
                    data.MessagePackDeserialize<GameToClientProtocol.SendCorporationForeignFlight>();
                FlightsReceiver.OnCorporationForeignFlight(parsedData.Flight);
            }));

            // Session state switches to connecting before deciding whether this is a reconnect.
            SessionStateController.OnConnecting();
            if (_netClient.IsReconnecting)
            {
                // A reconnect can only be checked for sync if a User was built earlier; otherwise
                // it is handled as an unsync error.
                if (User != null)
                {
                    ConnectionData connectionData = GameSessionStateController.GetConnectionData();
                    // Taken just before sending so HandleReconnect can pair it with the server's
                    // UTC in SharedTime.SetOffset.
                    DateTime requestSystemTime = DateTime.UtcNow;
                    protocolProvider.Get<Protocol.ClientReconnect>().Invoke(new ClientToGameProtocol.ClientReconnect()
                    {
                        ConnectionData = connectionData
                    }.MessagePackSerialize(), ((data) => { HandleReconnect(requestSystemTime, data.MessagePackDeserializeDataResult<StartSessionData>()); }));
                }
                else
                {
                    ConnectionError(ConnectionErrorType.UnSync, "Client disconnected before getting UserInfo.");
                }
            }

            // Both flags clear here whichever branch ran, so a new ForceReconnect or ForceResync
            // can pass its guards again after this connect.
            _netClient.IsReconnecting = false;
            _netClient.IsForceReconnecting = false;

            OnConnectFinished.NullCheckInvoke(new ConnectFinishedEventArgs(true));
            
            // Started after the game connection is up, and again on every reconnect.
            ConnectToMessenger();
        }

        /// <summary>
        /// Runs StartAsync on the thread pool without awaiting it; a failure is only logged and
        /// never reaches the caller, and there is no way to cancel it.
        /// </summary>
        private void ConnectToMessenger()
        {
            Task.Run(async () =>
            {
                try
                {
                    await _messengerClientManager.StartAsync(System.Threading.CancellationToken.None);
                } 
                catch(Exception exception)
                {
                    SharedLogs.Instance.LogError(exception.ToString());
                }
            });
        }

        /// <summary>
        /// Null data or null UserInfo reports a reloadable error and returns before any commander
        /// exists. Otherwise it sets the server time offset, creates and opens a new Commander and
        /// CorporationCommander on the current protocol, and raises OnClientReady with the data.
        /// </summary>
        public void OnStartData(DateTime? requestSystemTime, StartSessionData data)
        {
            if (data == null || data.UserInfo == null)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.GameClientErr, "UserInfoFailed", "Null Received"));
                return;
            }

            uLogger.Log("OnUserInfo: succeed", uLogLevel.Log, "Login");

            SharedTime.Instance.SetOffset(requestSystemTime, data.ServerUtc);

            Commander = new Commander(_netClient.Protocol, _status);
            Commander.Open();

            _corporationCommander = new CorporationCommander(_netClient.Protocol);
            _corporationCommander.Open();

            OnClientReady.NullCheckInvoke(new GameServerConnectFinishedEventArgs(true, data));
        }

        /// <summary>
        /// In tutorial mode it first resets the game client and soft-reloads, then still runs the
        /// checks below. A forced reconnect needs a stable connection and no reconnect already
        /// running, and a valid client; an invalid one only shows the connection problem notice.
        /// Otherwise it sets the flag, shortens the response timeout and drops the connection.
        /// </summary>
        public void ForceReconnect(bool isTutorialMode = false)
        {
            if (TutorialHelper.IsInTutorialMode || isTutorialMode)
            {
                GameClient.Instance.Reset();
                MainApplication.Instance.PreloaderManager.ReloadSoft();
            }

            if (!CanForceReconnect)
            {
                uLogger.Log("Skip force reconnecting event cause of unstable server connection!");
                return;
            }

            if (_netClient.IsForceReconnecting)
            {
                uLogger.Log("Skip reconnecting event because IsForceReconnecting is already true");
                return;
            }

            if (!_netClient.ClientValid)
            {
                MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.ConnectionProblem, true);
                return;
            }

            _netClient.IsForceReconnecting = true;
            _netClient.SetResponseTimeout(25);
            // Requests queued before the reconnect are sent now, ahead of the close that
            // Disconnect schedules; the next FixedUpdate would put them after it.
            Commander.FixedUpdate();
            // The reconnect that follows arrives through OnConnectInternal, which clears
            // IsForceReconnecting again.
            _netClient.Disconnect();
        }

        /// <summary>
        /// Resyncs over the live connection instead of dropping it: it passes the same guards as
        /// ForceReconnect, sends ClientResync with a 10 timeout and feeds the reply to
        /// HandleReconnect. customAction runs after HandleReconnect even when that returned early,
        /// and may be null.
        /// </summary>
        public void ForceResync(Action customAction = null)
        {
            if (!CanForceReconnect)
            {
                return;
            }

            if (_netClient?.Protocol == null)
            {
                uLogger.Log("Skip reconnecting event because net client is not initialized", uLogLevel.Warning);
                return;
            }

            if (_netClient.IsForceReconnecting)
            {
                uLogger.Log("Skip reconnecting event because IsForceReconnecting is already true");
                return;
            }

            if (!_netClient.ClientValid)
            {
                // Unlike ForceReconnect, an invalid client here is reported as a no-internet
                // connection error.
                ConnectionFailedException.ReportError(ConnectionErrorType.NoInternet, null);
                return;
            }

            IsLoadGame = false;
            uLogger.Log("Requesting resync", uLogLevel.Debug);
            _netClient.SetResponseTimeout(10);

            DateTime requestSystemTime = DateTime.UtcNow;
            
            IProtocolProvider protocolProvider = _netClient.Protocol;
            
            protocolProvider?.Get<Protocol.ClientResync>().Invoke(
                (data) =>
                {
                    HandleReconnect(requestSystemTime, data.MessagePackDeserialize<StartSessionData>());
                    customAction.NullCheckInvoke();
                });
        }

        /// <summary>
        /// Decides between keeping and rebuilding client state after a reconnect or resync.
        /// Tutorial mode forces a full reconnect, a server version mismatch soft-reloads, and a
        /// failed result reports a login error. Otherwise UserInfoSyncHelper compares the current
        /// User with the new data: when synced, the commander is reopened and state kept; when not,
        /// the game mode, tweens, navigation, time offset and audio are reset and ApplyGameState
        /// rebuilds everything before listeners are told.
        /// </summary>
        private void HandleReconnect(DateTime? requestSystemTime, DataResult<StartSessionData> sessionDataResult)
        {
            if (TutorialHelper.IsInTutorialMode)
            {
                ForceReconnect(false);
                return;
            }

            if (sessionDataResult.ErrorCode == SA.Shared.Logic.Commands.Results.ErrorCode.ServerVersionMissmatch)
            {
                MainApplication.Instance.PreloaderManager.ReloadSoft();
                return;
            }
            
            // UI is brought back to a neutral state before the result is checked, so even the
            // failure path below leaves the main screen shown.
            IsLoadGame = false;
            MainApplication.Instance.OnlineChecker.Stop();
            MainApplication.Instance.NotificationSystem.HideNotifications();
            QUATELORSystem.Instance.BackToMainScreen();
            
            if (sessionDataResult.Failure)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.LoginErr, 
                    sessionDataResult.ErrorCode.ToString(), sessionDataResult.ToString()));
                return;
            }

            SessionStateController.OnReconnecting();
            
            // Clears the shorter timeout that ForceReconnect or ForceResync set.
            _netClient.ClearResponseTimeout();
            
            uLogger.Log("Client sync check", uLogLevel.Debug);

            if (TutorialHelper.IsInTutorialMode)
            {
                GameClient.Instance.Reset();
                MainApplication.Instance.PreloaderManager.SwitchScene(PreloaderManager.LoginSceneName);
                return;
            }
            FleetLineController.IsDirty = true;
            StartSessionData newUserInfo = sessionDataResult.Data;
            bool synced = false;
            // Any exception from the comparison leaves synced false, so a broken comparison leads
            // to a full rebuild rather than keeping old state.
            try
            {
                synced = UserInfoSyncHelper.CheckIfSynced(User, newUserInfo);
            }
            catch (Exception e)
            {
                uLogger.Log("Error checking user for sync so assuming we have unsync case. Exception: " + e,
                    uLogLevel.Error);
            }

            // The commander is uninitialised in both branches and reopened in each, so queued
            // commands are not sent across the state switch.
            Commander?.Uninit();

            // The synced path keeps the existing User and time offset and does not notify
            // listeners or publish UpdateAfterReconnectEvent.
            if (synced)
            {
                SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.Reconnect);

                Commander?.InitAndOpen();
                
                if (User.CustomNameEntered)
                {
                    ClientMessenger.AttachToServer();
                }
                
                SessionStateController.InvokeClientUserReady(true);

                return;
            }

            if (HelperBehaviour != null)
            {
                GameClientHelperBehaviour.ClearAllDelayedActions(); 
            }

            GlobalMapGameMode globalMap = MainApplication.Instance.GetGameMode<GlobalMapGameMode>();
            if (globalMap != null)
            {
                // With no active game mode the whole global map resets; with one running, only its
                // providers reset and its mode controller reconnects in place.
                if (GameSceneManager.CurrentGameMode == null || !GameSceneManager.CurrentGameMode.Active)
                {
                    globalMap.Reset(false);
                }
                else
                {
                    globalMap.ProvidersController.Reset();
                    globalMap.ModeController.Reconnect();
                }
            }

            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.ReconnectWithUnsync);

            uLogger.Log("Resetting game state.", uLogLevel.Error, "ClientServer");

            // Passing false to DOTween.KillAll stops every running tween without jumping it to its
            // end state.
            DOTween.KillAll(false);

            QUATELORSystem.Instance.NavigationSystem.Uninit();

            // The offset is reset before the state is rebuilt, using the time taken when the
            // request was sent.
            SharedTime.Instance.SetOffset(requestSystemTime, newUserInfo.ServerUtc);

            MainApplication.Instance.AudioSystem.GameStateUninit();

            Commander?.InitAndOpen();

            ApplyGameState(newUserInfo);

            // A missing planet reports a reloadable error, but the method still goes on to finish
            // the reconnect steps.
            if (newUserInfo.UserInfo.PlanetsModule == null ||
                newUserInfo.UserInfo.PlanetsModule.Planet == null)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.ErrInit, "NullPlanet", "No planet after reconnect", "Probably your account has been deleted"));
            }

            MainApplication.Instance.AudioSystem.GameStateInit();

            if (User.CustomNameEntered)
            {
                ClientMessenger.AttachToServer();
            }
            
            SessionStateController.InvokeClientUserReady(true);

            // reset listeners
            List<IGameClientListener> listeners = new List<IGameClientListener>(_listeners);
            uLogger.Log("GameClient listeners: " + listeners.Count);
            // The loop walks a copy so invalid listeners can be taken out of _listeners inside it.
            // A valid listener gets Reconnect; an invalid one has ClearEvent called, with any
            // exception only logged, and is removed either way.
            foreach (IGameClientListener listener in listeners)
            {
                if (listener.ListenerValid)
                {
                    listener.Reconnect();
                }
                else
                {
                    uLogger.Log("Listener: " + listener.ListenerName + " is not valid. Removing it.");
                    try
                    {
                        listener.ClearEvent();
                    }
                    catch (Exception ex)
                    {
                        uLogger.Log("Failed releasing: " + listener.ListenerName + " with error " + ex);
                    }

                    _listeners.Remove(listener);
                }
            }

            // Published only after all listeners have handled Reconnect.
            MainApplication.Instance.UpdateAfterReconnectEvent.Publish(newUserInfo);
            
            QUATELORSystem.Instance.BackToMainScreen();
        }

        /// <summary>
        /// Tears down the previous state first (deferred events, the old User, wrapper inits), then
        /// builds the quest and tutorial systems, timelines, User, corporation system and notice
        /// handlers. It then inits the decorators, loads flights and reports, hooks statistics and
        /// fake lag, and restores deferred events. It uses LogicContext, UserGalaxy, NpcRemover and
        /// the commanders from OnStartData as they stand when called.
        /// </summary>
        public void ApplyGameState(StartSessionData sessionData)
        {
            MainApplication.Instance.NotificationSystem.HideNotifications();
            QUATELORSystem.Instance.ClientDeferredEvents.Uninit();
            UninitGameState();
            UninitWrappers();
            TutorialHelper.Initialize();

            UserInfo userInfo = sessionData.UserInfo;

            QuestSystem = new ClientQuestSystem();

            TutorialSystem = new ClientTutorialSystem(userInfo.TutorialModule);


            LogicContext.RadarRangeProvider.SetRadarInfo(sessionData.RadarInfo);
            // UserWarnings stay silent while the state is rebuilt and are turned back on near the
            // end, so building a user does not fire warnings.
            ClientUserWarnings clUserWarnings = LogicContext.UserWarnings as ClientUserWarnings;
            if (clUserWarnings != null)
            {
                clUserWarnings.Silent = true;
            }
            
            ClientTimelinesModule timelinesModule = new ClientTimelinesModule(userInfo.SystemModule,
                new ClientTimelineController(),
                new ClientTimelineEntryPool());
            // The user id comes from connection info, not from the session data.
            User = new User(MainApplication.Instance.ConnectionInfos.ReceivedUserId, userInfo, UserGalaxy, QuestSystem, TutorialSystem,
                sessionData.CorporationData, LogicContext, timelinesModule);
            User.UserLoadComplete();

            // Appending string.Empty turns the numeric id into a string for the logger.
            LogManager.SetUserID(User.Id + string.Empty, string.Empty);
            LogManager.SendCustomLogMessage("Coin", "Overall", "Free: " + User.PremiumModule.ForFreeOverall + " Pay: " + User.PremiumModule.ForPayOverall);

            CorporationSystem = new ClientCorporationSystem(sessionData.CorporationData, 60);

            // The factory gets the new corporation system, the NPC remover and galaxy, plus
            // lambdas that create the client-specific handlers; CreateMap binds the map to the new
            // User before it goes to LogicContext.Init.
            NoticeHandlerDispatcher handlerDispatcher = new NoticeHandlerDispatcher(new ClientUserNoticeHandlerMapFactory(CorporationSystem, NpcRemover,
                UserGalaxy, ((u, g) => new Helpers.UnityGalaxyNoticeHandler(u, g)), 
                ((u) => new Helpers.ClientWarningReportHandler(u)), ((u)=>new Helpers.ClientLeagueChangedReportHandler(u)),
                swtich => new Helpers.ClientDailyEventReportHandler(swtich), p => new Helpers.ClientPromoNoticeHandler(p),
                ((u) => new ClientUsernameNoticeHandler(u))).CreateMap(User));
            ClientUserNoticeHandler clientUserNoticeHandler = new ClientUserNoticeHandler(User, handlerDispatcher);
            LogicContext.Init(clientUserNoticeHandler);
            // Receives the commanders created in OnStartData; if that has not run, both are still
            // null here.
            CorporationSystem.Init(_corporationCommander, User, Commander);

            User.RecalculatePower();

            // Quests and tutorial are initialised after the notice handlers so they run against a
            // User with its handlers in place.
            User.Quests.Initialize(User, sessionData.QuestsModule.UserQuests, sessionData.QuestsModule.CompletedQuests);
            User.TutorialSystem.Initialize(User);

            // Both decorator sets were uninitialised at the start of this method and now bind to
            // the new User; the first-registration flag comes from connection info.
            foreach (var decorator in ClientDecorators)
            {
                decorator.Init(User, MainApplication.Instance.ConnectionInfos.IsFirstRegistration);
            }

            foreach (var decorator in ClientDecoratorsPersistent)
            {
                decorator.Init(User, MainApplication.Instance.ConnectionInfos.IsFirstRegistration);
            }

            ReportStore.ValidateLastReportNumber(sessionData.LastReportNumber);
            
            // Corporation and common foreign flights load separately, and each only when the
            // session data carries a list.
            if (sessionData.CorporationData.CorporationFlights != null)
            {
                FlightsStore.UpdateFlightsInfo(sessionData.CorporationData.CorporationFlights, ClientFlightsStore.FlightsType.Corporation);
            }
            if (sessionData.ForeignFlights != null)
            {
                FlightsStore.UpdateFlightsInfo(sessionData.ForeignFlights, ClientFlightsStore.FlightsType.Common);    
            }

            if (clUserWarnings != null)
            {
                clUserWarnings.Silent = false;
            }

            
            MainApplication.Instance.MainStatistics.InitForUser(User, sessionData.StatisticsSessionId);
            MainApplication.Instance.Analytics.LoggedInUser(User.Id, sessionData.StatisticsSessionId);
            MainApplication.Instance.AppsFlyerWrapper.LoggedInUser(User.Id);
            MainApplication.Instance.InAppSystem.UpdatePromos(sessionData.UserPromos);
            
            // Re-enabled only once the whole state is built, mirroring the Uninit at the top.
            QUATELORSystem.Instance.ClientDeferredEvents.Init();

            // In the editor both values are 0, so enabled is 0 > 0 && 0 > 0, which is false and
            // keeps fake lag off.
            if (ApplicationSettings.IsEditor)
            {
                float fakeLag = 0;
                float fakeLagMin = 0;
                bool enabled = fakeLagMin > 0 && fakeLag > fakeLagMin;
                SetSchedulerSettings(new SchedulerSettings(enabled, fakeLagMin, fakeLag));
            }
            else
            {
                MainApplication.Instance.MainHelpShift.Logout();
                MainApplication.Instance.MainHelpShift.Login();

                // Outside the editor the config's EnableFakeLag alone decides, without the min/max
                // check used in the editor branch.
                ApplicationSettings appSet = MainApplication.Instance.ApplicationSettings;
                TimeoutsConfig timeoutsConfig = appSet.TimeoutsConfig;
                var fakeLag = timeoutsConfig.FakeLagMaxS;
                var fakeLagMin = timeoutsConfig.FakeLagMinS;
                var enabled = timeoutsConfig.EnableFakeLag;
                SetSchedulerSettings(new SchedulerSettings(enabled, fakeLagMin, fakeLag));
            }
            // Any earlier handler is removed first, so each state rebuild keeps a single handler
            // for the event.
            PreloaderManager.AllTasksFinishedForSceneEvent -= OnAllPreloadingTasksFinished;
            PreloaderManager.AllTasksFinishedForSceneEvent += OnAllPreloadingTasksFinished;
        }

        /// <summary>
        /// Shows the merge-server popup only when no tutorial sequence is running and the user is
        /// merged but has not seen that news. The scene name is not used.
        /// </summary>
        private void OnAllPreloadingTasksFinished(string name)
        {
            if (User.TutorialSystem.CurrentSequence == null)
            {
                if (User.IsMerged && !User.MergeBreakingNewsSeen)
                {
                    QUATELORSystem.Instance.ShowScreen(ScreenType.PopUpMergeServer,
                        new MergeServerPopUpSubwindowScreenParameters { newsType = NewsType.Breaking });
                }
            }
        }

        public void SetSchedulerSettings(SchedulerSettings settings)
        {
            _netClient.SetSchedulerSettings(settings);
        }

        /// <summary>
        /// Records every status for CanForceReconnect. Connected hides the connection problem
        /// notice and resets the shared error counter that ConnectionError uses. Reconnecting or
        /// NoConnection clears the application queue, shows the notice, returns to the main screen
        /// unless on login, and sets a 20 response timeout. Other statuses are only recorded and
        /// logged.
        /// </summary>
        private void StatusChanged(NetClientStatus netClientStatus)
        {
            _currentNetClientStatus = netClientStatus;
            LogManager.SendCustomLogMessage("Network", "StatusChanged", netClientStatus.ToString());
            if (netClientStatus == NetClientStatus.Connected)
            {
                MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.ConnectionProblem);
                GameClient.networkerror = 0;
            }
            else if (netClientStatus == NetClientStatus.Reconnecting || netClientStatus == NetClientStatus.NoConnection)
            {
                MainApplication.Instance.Queue.ClearAll();
                MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.ConnectionProblem, true);
                if (QUATELORSystem.Instance.CurrentScreen.ScreenType != ScreenType.Login)
                {
                    QUATELORSystem.Instance.BackToMainScreen();
                }

                _netClient.SetResponseTimeout(20);
            }
        }

        /// <summary>
        /// Reports go to the report store with true; every other notice goes to LogicContext's
        /// notice handler.
        /// </summary>
        private void OnNoticeReceived(Notice notice)
        {
            Report report = notice as Report;
            if (report != null)
            {
                ReportStore.OnReport(report, true);
            }
            else
            {
                LogicContext.NoticeHandler.Apply(notice);
            }
        }

        private void OnParamsDownload(DownloadableParamsTransferInfo[] files)
        {
            OnDownloadedFiles?.Invoke(new FilesDownloadedEventArgs(files));
        }

        /// <summary>
        /// The timeout the server sends is only logged; handling does not depend on it.
        /// </summary>
        private void OnSoftStop(GameToClientProtocol.SoftStop softStop)
        {
            uLogger.Log("Server raised [SoftStop] with timespan:" + softStop.Timeout, uLogLevel.Error, "ClientServer");
            ConnectionError(ConnectionErrorType.ClosedByServer, "Soft Stop");
        }

        /// <summary>
        /// Does nothing before the first User exists. Otherwise it unsubscribes the User and
        /// uninitialises its quests and tutorial and the corporation system, which is nulled; User
        /// itself stays set until replaced.
        /// </summary>
        private void UninitGameState()
        {
            if (User == null)
            {
                return;
            }

            User.Unsubscribe();

            if (CorporationSystem != null)
            {
                CorporationSystem.Uninit();
                CorporationSystem = null;
            }

            User.Quests.UnInitialize();
            User.TutorialSystem.UnInitialize();
        }

        /// <summary>
        /// Each array entry both sets its property and stores the same instance, and array order is
        /// the order ApplyGameState inits them. ClientCorporationEventsReceiver has no property and
        /// is reached only through the array. The null guard keeps the persistent set if this runs
        /// again.
        /// </summary>
        private void CreateWrappers()
        {
            ClientDecorators = new ClientBase[]
            {
                ReportStore = new ClientReportStore(),
                NpcsEventsReceiver = new ClientNpcsEventsReceiver(),
                LocalTimelines = new ClientLocalTimelines(),
                LocalQuests = new ClientLocalQuests(),
                ReportInfoUpdater = new ClientReportInfoUpdater(),
                PlanetProvider = new ClientPlanetProvider(),
                UserProvider = new ClientUserProvider(),
                FlightsStore = new ClientFlightsStore(),
                FlightsSender = new ClientFlightsSender(),
                ClientMessenger = new ClientMessenger(this._eventManager),
                FlagProvider = new ClientFlagProvider(),
                ClientCorporationApplications = new ClientCorporationApplications(),
                MembersStore = new ClientCorporationMembersStore(),
                ConversationsStarter = new ClientConversationStarter(),
                BattlesStore = new ClientBattlesStore(),
                EventsStore = new ClientEventsStore(),
                LeagueStore = new ClientLeagueStore(),
                FlightsReceiver = new ClientFlightsReceiver(),
                BanFacade = new ClientBanFacade(),
                GalaxyLoader = new ClientGalaxyLoader(),
                new ClientCorporationEventsReceiver()
            };

            if (ClientDecoratorsPersistent == null)
            {
                ClientDecoratorsPersistent = new ClientPersistentBase[]
                {
                    DiscreteUpdateTimelinesSystem = new DiscreteUpdateSystem(1f),
                    DiscreteUpdateTimelineProgressSystem = new DiscreteUpdateSystem(0f),
                    DiscreteUpdateCommonUiSystem = new DiscreteUpdateSystem(0f),
                    DiscreteUpdateResourcesSystem = new DiscreteUpdateResourcesSystem(),
                    ClientQualityWrapper = new ClientQualityWrapper()
                };
            }
        }

        /// <summary>
        /// Uninitialises only wrappers that report IsInited, so calling it before any
        /// ApplyGameState or twice does nothing extra. The persistent loop sits inside the
        /// ClientDecorators check, and CreateWrappers sets both together.
        /// </summary>
        private void UninitWrappers()
        {
            if (ClientDecorators != null)
            {
                foreach (var decorator in ClientDecorators)
                {
                    if (decorator.IsInited)
                    {
                        decorator.Uninit();
                    }
                }
                foreach (var decorator in ClientDecoratorsPersistent)
                {
                    if (decorator.IsInited)
                    {
                        decorator.Uninit();
                    }
                }
            }
        }

        /// <summary>
        /// Only persistent wrappers are disposed. In Dispose this runs right after UninitWrappers,
        /// so it acts on those still reporting IsInited at that point.
        /// </summary>
        private void DisposeWrappers()
        {
            foreach (var decorator in ClientDecoratorsPersistent)
            {
                if (decorator.IsInited)
                {
                    decorator.Dispose();
                }
            }
        }

        /// <summary>
        /// Sent without a response callback, so nothing here waits for the server to acknowledge.
        /// </summary>
        public void ParamsReady(ParamsTransferInfo[] paramsInfos)
        {
            ClientToGameProtocol.ClientParamsReady message = new ClientToGameProtocol.ClientParamsReady
            {
                ParamsInfos = paramsInfos
            };
            _netClient.Protocol.Get<Protocol.ClientParamsReady>().Invoke(message.MessagePackSerialize());
        }

        /// <summary>
        /// Replaces the galaxy on each call; Map must already be set. GalaxyReady is set only after
        /// the quad trees exist, and the NPC remover is rebuilt for the new galaxy.
        /// </summary>
        public void InitGalaxy()
        {
            UserGalaxy = new SA.Shared.Client.UserGalaxy();
            Map.MakeQuadTrees();
            UserGalaxy.GalaxyReady = true;

            NpcRemover = new ClientNpcRemover(UserGalaxy);
        }

        /// <summary>
        /// A listener already present is not added again; the attempt is logged as an error.
        /// </summary>
        public void AddListener(IGameClientListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
            else
            {
                uLogger.Log("An attempt to add listener " + listener.ListenerName + " twice", uLogLevel.Error);
            }
        }

        public void RemoveListener(IGameClientListener listener)
        {
            _listeners.Remove(listener);
        }

        /// <summary>
        /// Same as Dispose(); after it the controller is disposed and later Dispose calls only
        /// clear IsLoadGame.
        /// </summary>
        public void Reset()
        {
            Dispose(true);
        }

        #region Network

        /// <summary>
        /// True only when a net client exists, no reconnect or forced reconnect is running, the
        /// last status was Connected and the game finished loading; for example a last status of
        /// Reconnecting makes it false.
        /// </summary>
        private bool CanForceReconnect
        {
            get
            {
                MainApplication mainApplication = MainApplication.Instance;
                return _netClient != null && !_netClient.IsForceReconnecting && !_netClient.IsReconnecting &&
                       _currentNetClientStatus == NetClientStatus.Connected && mainApplication.PreloaderManager.IsGameLoaded;
            }
        }

        public bool IsNetClientOk => CanForceReconnect;

        #endregion

        #region Diposable

        /// <summary>
        /// IsLoadGame clears before the disposed check, so even repeat calls clear it. The net
        /// client and messenger are torn down for both values of disposing; only true marks the
        /// object disposed, unhooks the static preload event, and runs the wrapper, state,
        /// listener, commander and behaviour teardown. Each step there goes through
        /// SafeInvokers.Safe on its own.
        /// </summary>
        public void Dispose(bool disposing)
        {
            IsLoadGame = false;
            if (_disposed)
            {
                return;
            }

            if (_netClient != null)
            {
                _netClient.StatusChanged -= StatusChanged;
                _netClient.Dispose(disposing);
            }
            
            if (_messengerClientManager != null)
            {
                _messengerClientManager.Stop();
                _messengerClientManager.Unsubscribe();
                _messengerClientManager.Dispose();    
            }

            if (disposing)
            {
                _disposed = true;
                // The event is static, so without this the controller stays referenced and its
                // handler keeps running after disposal.
                PreloaderManager.AllTasksFinishedForSceneEvent -= OnAllPreloadingTasksFinished;

                SafeInvokers.Safe(UninitWrappers);
                SafeInvokers.Safe(DisposeWrappers);
                SafeInvokers.Safe(UninitGameState);
                SafeInvokers.Safe(() =>
                {
                    if (_listeners != null)
                    {
                        _listeners.Clear();
                    }
                });
                SafeInvokers.Safe(() =>
                {
                    if (Commander != null)
                    {
                        Commander.Uninit();
                    }
                });
                SafeInvokers.Safe(() =>
                {
                    if (WrappersUpdateBehaviour != null)
                    {
                        WrappersUpdateBehaviour.Destroy();
                    }
                });
                SafeInvokers.Safe(() =>
                {
                    if (HelperBehaviour != null)
                    {
                        HelperBehaviour.Destroy();
                    }
                });
            }
        }

        public override void OnConnectionClose()
        {
            IsLoadGame = false;
            // Detaches the ping source from the debug widget while no connection exists.
            UI.NStandalones.DebugStandaloneWidget.SetPingGetter(null);
        }
        
        /// <summary>
        /// Notifications are hidden, then blocked, before the error is raised, so only the error
        /// path shows anything.
        /// </summary>
        public override void ServerUnavailable()
        {
            IsLoadGame = false;
            MainApplication.Instance.NotificationSystem.HideNotifications();

            MainApplication.Instance.NotificationSystem.Block();
            ConnectionError(ConnectionErrorType.TimeoutWithServer, NLocaleSystem.GetString("ServerUnavailable"));
        }
        /// <summary>
        /// Goes straight to the update dialog and does not count toward the retry limit in
        /// ConnectionError.
        /// </summary>
        public override void VersionMissmatch()
        {
            IsLoadGame = false;
            MainApplication.Instance.NotificationSystem.HideNotifications();
            MainApplication.Instance.NotificationSystem.Block();

            GameError.Silent(GameErrorType.LoginErr, "ProtocolMissmatch",
                "Protocol returned error WrongVersion");

            MainApplication.Instance.MainVersioning.ShowUpdateDialog();
        }
        public override void OnLogicUnsyncError()
        {
            IsLoadGame = false;
            ErrorHandler.Process(new ReloadableException(GameErrorType.GameClientErr, "Invalid Data", "Clent / Server logic is unsynchronized"));
        }
        /// <summary>
        /// Reports directly, skipping the soft-resync retries that ConnectionError would try first.
        /// </summary>
        public override void ClosedByServer()
        {
            IsLoadGame = false;
            ConnectionFailedException.ReportError(ConnectionErrorType.ClosedByServer, "Connection closed by server");
        }

        /// <summary>
        /// In tutorial mode it always does a full reload and leaves the counter alone. Otherwise,
        /// while GameClient.networkerror is at most 3 it soft-resyncs and increments it; counts 0,
        /// 1, 2 and 3 give four soft resyncs, and at 4 the error goes to ErrorHandler. A Connected
        /// status in StatusChanged resets the counter to 0.
        /// </summary>
        protected static void ConnectionError(ConnectionErrorType connectionErrorType, string message)
        {
            LogManager.SendCustomLogMessage("Network", "ConnectionError", connectionErrorType.ToString() + " " + message);
            if (TutorialHelper.IsInTutorialMode)
            {
                MainApplication.Instance.PreloaderManager.Reload();
            }
            else if (GameClient.networkerror <= 3)
            {
                if (MainApplication.Instance != null && MainApplication.Instance.PreloaderManager != null)
                {
                    MainApplication.Instance.PreloaderManager.ResyncSoft();
                }

                GameClient.networkerror++;
            }
            else
            {
                ErrorHandler.Process(new ConnectionFailedException(connectionErrorType, message));
            }
        }


        public void Dispose() 
        {
            Dispose(true);
        }
        #endregion

        #region Info

        /// <summary>
        /// Returns the protocol's ping, or a zero TimeSpan when the net client or its protocol is
        /// null.
        /// </summary>
        public TimeSpan GetLatency()
        {
            return _netClient?.Protocol?.Ping ?? default(TimeSpan);
        }

        #endregion
    }
}
