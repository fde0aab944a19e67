/*
 * Routes client requests to the game server through protocol handles and several request queues.
 * Init builds four RequestsQueue instances plus a UnityCommandsQueueSystem. Open resolves one
 * typed handle per server call from Protocol, and FixedUpdate pumps the four RequestsQueue
 * instances each tick. Game commands go through EnqueueCommand into the main queue, which reaches
 * ExecuteCommand through a facade over the special queue; the other public methods serialize a
 * MessagePack request, queue it on the requests, commands or galaxy queue, and deserialize the
 * reply for the caller. Requests must come after Open, and Uninit tears down all queues so that
 * guarded methods then return silently.
 */
using System.Collections.Generic;
using QUATELOR.Notifications;
using SA.Messenger.Models;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Protocol;
using static SA.Shared.Protocol.Protocol;
using Core;
using Core.ErrorHandling;
using Client.Base.CommandsProcessor;
using Client.Base.Utils;
using static Client.Base.CommandsProcessor.UnityCommandsQueueSystem;

namespace Client.Base
{
    /// <summary>
    /// Also serves as ICommandsProcessor. The busy flag and the loading notification it drives are
    /// shared by every EnqueueCommand call.
    /// </summary>
    public sealed class Commander : ClientCommanderBase, ICommandsProcessor
    {
        /// <summary>
        /// Runs game commands. It is built last in Init because its constructor takes the special
        /// queue through the facade.
        /// </summary>
        private UnityCommandsQueueSystem _commandsMainQueue;
        /// <summary>
        /// Only reached through the CommandExecuteFacade; no public method here queues on it
        /// directly.
        /// </summary>
        private RequestsQueue _specialCommandsQueue;
        /// <summary>
        /// Carries state-changing calls such as purchases, bans, renames, avatar changes and pings.
        /// </summary>
        private RequestsQueue _commandsQueue;
        /// <summary>
        /// Carries reads such as league, event and user lookups, plus the timeline and quest
        /// confirmations.
        /// </summary>
        private RequestsQueue _requestsQueue;
        /// <summary>
        /// Carries galaxy map calls: zoom, quad loading and listening, planet info, NPC checks and
        /// foreign flights.
        /// </summary>
        private RequestsQueue _galaxyRequestsQueue;

        /// <summary>
        /// Protocol handles, each null until Open assigns it from Protocol.Get. Open must therefore
        /// run before any queued request executes, or the queued lambda would invoke a null
        /// delegate.
        /// </summary>
        private ExecuteCommand _executeCommand;
        private RequestSystemAction _requestSystemAction;
        private RequestUserNameChange _requestUserNameChange;
        private GetUsers _getUsers;
        private AddMessengerFriend _addMessengerFriend;
        private GetZoom _getZoom;
        private LoadDataForQuads _loadDataForQuads;
        private GetPlanetInfoCommand _getPlanetInfoCommand;
        private ListenToQuadChanges _listenToQuadChanges;
        private BuyPromo _buyPromo;
        private CheckNpcFree _checkNpcFree;
        private ConfirmTimelineProcessStarted _confirmTimelineProcessStarted;
        private ConfirmTimelineProcessCompleted _confirmTimelineProcessCompleted;
        private ConfirmQuestCompleted _confirmQuestCompleted;
        private BanUser _banUser;
        private GetForeignFlights _getForeignFlights;
        private GetPlanetIdByContactId _getPlanetIdByContactId;
        private GetLeagueUsers _getLeagueUsers;
        private GetLeagueCorporations _getLeagueCorporations;
        private GetLeagueUser _getLeagueUser;
        private GetLeagueCorporation _getLeagueCorporation;
        private GetCurrentEvents _getCurrentEvents;
        private GetNextEvents _getNextEvents;
        private GetCorporateEventTop _getCorporateEventTop;
        private GetPersonalEventTop _getPersonalEventTop;
        private GetCorporationPersonalEventTop _getCorporationPersonalEventTop;
        private TeleportBase _teleportBase;
        private EmptyPing _emptyPing;
        /// <summary>
        /// Public so that other code can call the server-time handle directly. Like the private
        /// handles, it is null until Open.
        /// </summary>
        public GetServerTime GetServerTime;
        private SetAvatarUrl _setAvatarUrl;
        private ApplyNicknameToken _applyNicknameToken;
        private ValidateName _validateName;

        /// <summary>
        /// Connection status handed to every RequestsQueue that Init creates.
        /// </summary>
        private GameClientConnectionStatus _status;

        /// <summary>
        /// Receives the new value on every IsBusy assignment, even when the value has not changed.
        /// </summary>
        public EventTrigger<bool> OnCommanderBusy = new EventTrigger<bool>();
        /// <summary>
        /// A plain bool, not a counter: each EnqueueCommand sets it and each command result clears
        /// it.
        /// </summary>
        private bool _isBusy = false;

        /// <summary>
        /// Init runs here but Open does not. The queues exist from this point, but the protocol
        /// handles stay null until Open or InitAndOpen is called.
        /// </summary>
        public Commander(IProtocolProvider protocol, GameClientConnectionStatus status) : base(protocol)
        {
            _status = status;
            Init();
        }

        /// <summary>
        /// Checks only the main, requests and special queues. Init creates all five queues together
        /// and Uninit clears all five together, so checking three is enough for the states those
        /// two methods produce.
        /// </summary>
        private bool IsInitialized => _commandsMainQueue != null && _requestsQueue != null && _specialCommandsQueue != null;

        /// <summary>
        /// Setting it first stores the value, then publishes it on OnCommanderBusy, then shows the
        /// loading notification on true or hides it on false. Subscribers therefore run before the
        /// notification changes.
        /// </summary>
        private bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnCommanderBusy.Publish(_isBusy);

                if (_isBusy)
                {
                    MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
                }
                else
                {
                    MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                }
            }
        }

        /// <summary>
        /// Read-only view of the busy flag with no side effects, unlike the private setter.
        /// </summary>
        public bool isBusyStatus => _isBusy;

        /// <summary>
        /// Creates fresh queues with Init and resolves handles with Open, which gives a usable
        /// commander again after Uninit.
        /// </summary>
        public void InitAndOpen()
        {
            Init();
            Open();
        }

        /// <summary>
        /// Each queue gets the same connection status and is initialised right after construction.
        /// </summary>
        private void Init()
        {
            var gameClient = GameClient.Instance;

            // The main queue receives this predicate, which reads whether the timeline completion
            // validator still has unconfirmed entries each time it is evaluated.
            var waitForTimelineListAwaiter = new PredicateAsyncAwaiter(()=> gameClient.LocalTimelines.TimelineCompletionValidator.HasUnconfirmed);

            _requestsQueue = new RequestsQueue(_status);
            _requestsQueue.Init();

            _commandsQueue = new RequestsQueue(_status);
            _commandsQueue.Init();

            _specialCommandsQueue = new RequestsQueue(_status);
            _specialCommandsQueue.Init();

            _galaxyRequestsQueue = new RequestsQueue(_status);
            _galaxyRequestsQueue.Init();
            
            // The facade gets a lambda rather than the value of _executeCommand because Init runs
            // in the constructor, before Open assigns the handle; reading the field late picks up
            // whatever Open stored. The user is also read through a lambda, so it is fetched from
            // GameClient when needed rather than at construction.
            _commandsMainQueue = new UnityCommandsQueueSystem(
                gameClient.HelperBehaviour,
                new CommandExecuteFacade(
                    _specialCommandsQueue, 
                    () => _executeCommand),
                () => gameClient.User,
                waitForTimelineListAwaiter);            
        }

        /// <summary>
        /// Pumps the four RequestsQueue instances each call. The main command queue is not updated
        /// here; it is given gameClient.HelperBehaviour instead. Nothing is pumped after Uninit.
        /// </summary>
        public void FixedUpdate()
        {
            if(!IsInitialized)
                return;

            // Order is requests, galaxy, special, then commands, so within one tick the earlier
            // queues are updated first.
            _requestsQueue.Update();
            _galaxyRequestsQueue.Update();
            _specialCommandsQueue.Update();
            _commandsQueue.Update();
        }

        /// <summary>
        /// Each queue is released and nulled only if present, so a second call does nothing extra.
        /// Afterwards IsInitialized is false, and guarded methods return without queuing.
        /// </summary>
        public void Uninit()
        {
            if (_requestsQueue != null)
            {
                _requestsQueue.Uninit();
                _requestsQueue = null;
            }

            if (_galaxyRequestsQueue != null)
            {
                _galaxyRequestsQueue.Uninit();
                _galaxyRequestsQueue = null;
            }

            if (_commandsQueue != null)
            {
                _commandsQueue.Uninit();
                _commandsQueue = null;
            }
            if (_specialCommandsQueue != null)
            {
                _specialCommandsQueue.Uninit();
                _specialCommandsQueue = null;
            }

            // The main queue is released last, after the special queue that its facade wraps.
            if (_commandsMainQueue != null)
            {
                _commandsMainQueue.Uninit();
                _commandsMainQueue = null;
            }
        }

        /// <summary>
        /// Overrides the base Open to fetch every typed handle from Protocol. It keeps no reference
        /// to earlier handles, so calling it again simply replaces them.
        /// </summary>
        public override void Open()
        {
            // This is the handle the main queue reaches through the facade lambda, so commands
            // cannot execute until this line has run.
            _executeCommand = Protocol.Get<ExecuteCommand>();
            _requestSystemAction = Protocol.Get<RequestSystemAction>();
            _requestUserNameChange = Protocol.Get<RequestUserNameChange>();
            _getUsers = Protocol.Get<GetUsers>();
            _addMessengerFriend = Protocol.Get<AddMessengerFriend>();
            _getZoom = Protocol.Get<GetZoom>();
            _loadDataForQuads = Protocol.Get<LoadDataForQuads>();
            _getPlanetInfoCommand = Protocol.Get<GetPlanetInfoCommand>();
            _listenToQuadChanges = Protocol.Get<ListenToQuadChanges>();
            _confirmTimelineProcessStarted = Protocol.Get<ConfirmTimelineProcessStarted>();
            _confirmTimelineProcessCompleted = Protocol.Get<ConfirmTimelineProcessCompleted>();
            _confirmQuestCompleted = Protocol.Get<ConfirmQuestCompleted>();
            _buyPromo = Protocol.Get<BuyPromo>();
            _banUser = Protocol.Get<BanUser>();
            _checkNpcFree = Protocol.Get<CheckNpcFree>();
            _getForeignFlights = Protocol.Get<GetForeignFlights>();
            _getPlanetIdByContactId = Protocol.Get<GetPlanetIdByContactId>();
            _getLeagueUsers = Protocol.Get<GetLeagueUsers>();
            _getLeagueUser = Protocol.Get<GetLeagueUser>();
            _getLeagueCorporations = Protocol.Get<GetLeagueCorporations>();
            _getLeagueCorporation = Protocol.Get<GetLeagueCorporation>();
            _getCurrentEvents = Protocol.Get<GetCurrentEvents>();
            _getNextEvents = Protocol.Get<GetNextEvents>();
            _getCorporateEventTop = Protocol.Get<GetCorporateEventTop>();
            _getPersonalEventTop = Protocol.Get<GetPersonalEventTop>();
            _getCorporationPersonalEventTop = Protocol.Get<GetCorporationPersonalEventTop>();
            _teleportBase = Protocol.Get<TeleportBase>();
            _emptyPing = Protocol.Get<EmptyPing>();
            // The public GetServerTime field is filled here along with the private handles.
            GetServerTime = Protocol.Get<GetServerTime>();
            _setAvatarUrl = Protocol.Get<SetAvatarUrl>();
            _applyNicknameToken = Protocol.Get<ApplyNicknameToken>();
            _validateName = Protocol.Get<ValidateName>();
        }

        /// <summary>
        /// Sends with the command's own ExecutionType and the default fail behaviour (ReloadOnAny).
        /// </summary>
        public void EnqueueCommand(ICommand cmd, System.Action<VoidResult> callback = null)
        {
            EnqueueCommand(cmd, CommandFailBehaviour.ReloadOnAny, callback);
        }

        /// <summary>
        /// Follows the same steps as the explicit-type overload but takes the execution type from
        /// cmd.ExecutionType. Both check, report, mark busy and queue in the same order.
        /// </summary>
        public void EnqueueCommand(ICommand cmd, CommandFailBehaviour failType,
            System.Action<VoidResult> onResult = null, IFakeProvider fakeProvider = null)
        {
            if (!IsInitialized)
                return;


            // The check compares the exact runtime type, so the exception fires only for instances
            // whose type is Cheat_EntityBaseCmd itself. It fires before reporting or marking busy,
            // so the busy flag is left untouched.
            bool cheatsAllowed = false;
            if (!cheatsAllowed && cmd.GetType() == typeof(Cheat_EntityBaseCmd)) // Unauthorized access to cheats commands
                throw new System.Exception("Unauthorized access to cheats commands");

            // Reports the command with the same execution type that is passed to the main queue.
            ClientActionsReporter.ReportCommandEnqueue(cmd, cmd.ExecutionType);

            // Set before enqueueing, so if the main queue delivers a result synchronously, the
            // wrapper's reset to false still comes after this assignment.
            IsBusy = true;
            _commandsMainQueue.EnqueueCommand(cmd, result =>
                {
                    // The caller's handler runs before the busy flag is cleared, so code inside it
                    // still sees isBusyStatus as true.
                    onResult?.Invoke(result);

                    IsBusy = false;
                }, cmd.ExecutionType,
                failType, fakeProvider);
        }

        /// <summary>
        /// Lets the caller choose the execution type. The fail behaviour and the fake provider are
        /// passed on to the main queue unchanged.
        /// </summary>
        public void EnqueueCommand(ICommand cmd,
            CommandExecutionType type, CommandFailBehaviour failType,
            System.Action<VoidResult> onResult = null, IFakeProvider fakeProvider = null)
        {
            if (!IsInitialized)
                return;


            bool cheatsAllowed = false;
            if (!cheatsAllowed && cmd.GetType() == typeof(Cheat_EntityBaseCmd)) // Unauthorized access to cheats commands
                throw new System.Exception("Unauthorized access to cheats commands");

            // The reported type here is the explicit argument, which may differ from
            // cmd.ExecutionType.
            ClientActionsReporter.ReportCommandEnqueue(cmd, type);

            IsBusy = true;
            _commandsMainQueue.EnqueueCommand(cmd, result =>
                {
                    onResult?.Invoke(result);

                    IsBusy = false;
                }, type,
                failType, fakeProvider);
        }

        /// <summary>
        /// Fire-and-forget. The request is queued as an immediate request with no reply handler and
        /// labelled with the action type's name, so nothing tells the caller when or whether it was
        /// answered.
        /// </summary>
        public void RequestSystemAction(SystemActionType type)
        {
            if (!IsInitialized)
                return;

            _commandsQueue.AddImmediateRequest(() =>
            {
                _requestSystemAction(
                    MessagePackUtil.MessagePackSerialize(
                        new SA.Shared.Protocol.ClientToGameProtocol.RequestSystemAction() { Type = type }));
            }, type.ToString());
        }

        /// <summary>
        /// Sends the new name on the commands queue and passes only the Result field of the
        /// server's response to the caller.
        /// </summary>
        public void RequestUserNameChange(string newName,
            System.Action<NicknameChangeResult> parentCallback)
        {
            if (!IsInitialized)
                return;

            _commandsQueue.AddDefaultRequest(callback =>
            {
                _requestUserNameChange(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChange>(new SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChange
                    {
                        NewName = newName
                    }),
                    (result) =>
                    {
                        // The queue's completion callback is invoked before the caller's handler,
                        // so the queue is signalled even if that handler throws. Most request
                        // methods below use the same order.
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse>(result).Result);
                    });
            }, "UserNameChange");
        }

        /// <summary>
        /// Paged read of one league's users. The loading notification is shown when the request is
        /// queued and hidden in the reply handler after the caller's handler returns.
        /// </summary>
        public void GetLeagueUsers(int id, PageInfo page, System.Action<IList<LeagueUser>> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getLeagueUsers(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers
                    {
                        LeagueId = id,
                        Page = page,
                    }),
                    result =>
                    {
                        callback();
                        // Hands over only the LeagueUsers list from the response wrapper.
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsersResponse>(result).LeagueUsers);
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetLeagueUsers");
        }
        
        /// <summary>
        /// Same flow as GetLeagueUsers, but for corporations; the caller gets the
        /// LeagueCorporations list.
        /// </summary>
        public void GetLeagueCorporations(int id, PageInfo page, System.Action<IList<LeagueCorporation>> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getLeagueCorporations(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporations
                    {
                        LeagueId = id,
                        Page = page,
                    }),
                    result =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporationsResponse>(result).LeagueCorporations);
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetLeagueCorporations");
        }

        /// <summary>
        /// Single-user lookup. Unlike the paged calls, the reply is deserialized straight into
        /// LeagueUser with no response wrapper.
        /// </summary>
        public void GetLeagueUser(int id, System.Action<LeagueUser> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getLeagueUser(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUser
                    {
                        UserId = id
                    }),
                    result =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<LeagueUser>(result));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetLeagueUser");
        }

        /// <summary>
        /// Mirrors GetLeagueUser for a corporation id and deserializes the reply directly into
        /// LeagueCorporation.
        /// </summary>
        public void GetLeagueCorporation(int id, System.Action<LeagueCorporation> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getLeagueCorporation(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporation
                    {
                        CorporationId = id
                    }),
                    result =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<LeagueCorporation>(result));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetLeagueCorporation");
        }
        
        /// <summary>
        /// Shows no loading notification, unlike the league calls.
        /// </summary>
        public void GetCurrentEvents(System.Action<IList<PersonalDailyEventTransferable>> parentCallback)
        {
            if (!IsInitialized)
                return;
            
            _requestsQueue.AddDefaultRequest(callback =>
            {
                // The handle takes only a reply callback; no request body is serialized.
                _getCurrentEvents((result) =>
                {
                    callback();
                    parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetCurrentEventsResponse>(result).CurrentEvents);
                });
            }, nameof(GetCurrentEvents));
        }
        
        /// <summary>
        /// Asks for the next count events. The count is sent as given, with no local check.
        /// </summary>
        public void GetNextEvents(int count, System.Action<IList<DailyEventTransferable>> parentCallback)
        {
            if (!IsInitialized)
                return;
            
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getNextEvents(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetNextEvents
                    {
                        Count = count
                    }),
                    (result) =>
                {
                    callback();
                    parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetNextEventsResponse>(result).NextEvents);
                });
            }, nameof(GetNextEvents));
        }
        
        /// <summary>
        /// Paged top list of users for one event. The caller gets the Users field of the response.
        /// </summary>
        public void GetPersonalEventTop(System.Guid eventId, PageInfo page, System.Action<IList<DailyEventUser>> parentCallback)
        {
            if (!IsInitialized)
                return;
            
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getPersonalEventTop(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetPersonalEventTop
                    {
                        EventId = eventId,
                        Page = page,
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetPersonalEventTopResponse>(result).Users);
                    });
            }, nameof(GetPersonalEventTop));
        }

        /// <summary>
        /// Same as GetPersonalEventTop, but narrowed to one corporation by corporationId.
        /// </summary>
        public void GetCorporationPersonalEventTop(System.Guid eventId, int corporationId, PageInfo page, System.Action<IList<DailyEventUser>> parentCallback)
        {
            if (!IsInitialized)
                return;
            
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getCorporationPersonalEventTop(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetCorporationPersonalEventTop
                    {
                        EventId = eventId,
                        CorporationId = corporationId,
                        Page = page,
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetCorporationPersonalEventTopResponse>(result).Users);
                    });
            }, nameof(GetCorporationPersonalEventTop));
        }
        
        /// <summary>
        /// Returns a page of corporations rather than users for the given event.
        /// </summary>
        public void GetCorporateEventTop(System.Guid eventId, PageInfo page, System.Action<IList<DailyEventCorporation>> parentCallback)
        {
            if (!IsInitialized)
                return;
            
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getCorporateEventTop(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetCorporateEventTop
                    {
                        EventId = eventId,
                        Page = page,
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetCorporateEventTopResponse>(result).Corporations);
                    });
            }, nameof(GetCorporateEventTop));
        }
        
        /// <summary>
        /// Sends the receipt and promo id on the commands queue. The reply is deserialized as a
        /// VoidResult and passed on, and the loading notification is hidden last.
        /// </summary>
        public void BuyPromo(string receipt, string promoId, System.Action<VoidResult> parentCallback)
        {
            if (!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _commandsQueue.AddDefaultRequest(callback =>
            {
                _buyPromo(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.BuyPromo()
                    {
                        PromoId = promoId,
                        Receipt = receipt,
                    }),
                    (code) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(code));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "BuyPromo");
        }

        /// <summary>
        /// Sends the contact id and a ban length in minutes. The reply goes through the DataResult
        /// helper, so the caller gets the contact details wrapped in a result.
        /// </summary>
        public void BanUser(long contactId, int forMinutes, System.Action<DataResult<ContactDetails>> parentCallback)
        {
            if (!IsInitialized)
                return;

            _commandsQueue.AddDefaultRequest(callback =>
            {
                _banUser(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.BanUser
                    {
                        ContactId = contactId,
                        Minutes = forMinutes,
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserializeDataResult<ContactDetails>(result));
                    });
            }, "BanUser");
        }

        /// <summary>
        /// Like the other galaxy calls, this one returns without doing anything once Uninit has
        /// run.
        /// </summary>
        public void LoadDataForQuads(LoadQuadsCmdInfo info,
            System.Action<LoadQuadsInfo> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            // Uses the galaxy queue's retriable variant, as do the other galaxy calls except
            // ListenToQuadChanges.
            _galaxyRequestsQueue.AddDefaultRetriableRequest(callback =>
            {
                _loadDataForQuads(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.LoadDataForQuads>(new SA.Shared.Protocol.ClientToGameProtocol.LoadDataForQuads()
                    {
                        Data = info
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<LoadQuadsInfo>(result));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    }
                );
            }, "LoadQuads");
        }

        /// <summary>
        /// Fire-and-forget subscription. It takes the same LoadQuadsCmdInfo as LoadDataForQuads and
        /// is queued as an immediate request with no reply handler.
        /// </summary>
        public void ListenToQuadChanges(LoadQuadsCmdInfo info)
        {
            if(!IsInitialized)
                return;

            _galaxyRequestsQueue.AddImmediateRequest(() =>
            {
                _listenToQuadChanges(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.ListenToQuadChanges>(new SA.Shared.Protocol.ClientToGameProtocol.ListenToQuadChanges()
                    {
                        Data = info
                    }));
            }, "ListenToQuadChanges");
        }

        /// <summary>
        /// Batch lookup by an array of ids, using the retriable variant on the requests queue. Only
        /// the Users array of the response reaches the caller.
        /// </summary>
        public void GetUsers(int[] ids, System.Action<ShortUserInfo[]> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _requestsQueue.AddDefaultRetriableRequest(callback =>
            {
                _getUsers(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.GetUsers { UserIds = ids }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.GetUsersResponse>(result).Users);
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetUsers");
        }

        public void AddMessengerFriend(int userId,
            System.Action<long> parentCallback)
        {
            if (!IsInitialized)
                return;

            _commandsQueue.AddDefaultRequest(callback =>
            {
                _addMessengerFriend(
                    MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.AddMessengerFriend { UserId = userId }),
                    (result) =>
                    {
                        callback();
                        // The reply is a bare long, deserialized directly with no response
                        // wrapper.
                        parentCallback(MessagePackUtil.MessagePackDeserialize<long>(result));
                    });
            }, "AddMessengerFriend");
        }
        /// <summary>
        /// Galaxy zoom read. The request wraps the info in a Data field, and the reply is
        /// deserialized straight into ZoomInfo.
        /// </summary>
        public void GetZoom(ZoomCmdInfo info,
            System.Action<ZoomInfo> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _galaxyRequestsQueue.AddDefaultRetriableRequest(callback =>
            {
                _getZoom(MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.GetZoom>(new SA.Shared.Protocol.ClientToGameProtocol.GetZoom()
                {
                    Data = info
                }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<ZoomInfo>(result));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetZoom");
        }

        /// <summary>
        /// Wraps the planet id in a request body and returns that planet's DynamicInfo, with the
        /// loading notification shown until the reply arrives.
        /// </summary>
        public void GetPlanetInfoCommand(PlanetId planetId, System.Action<DynamicInfo> parentCallback)
        {
            if(!IsInitialized)
                return;

            MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            _galaxyRequestsQueue.AddDefaultRetriableRequest(callback =>
            {
                _getPlanetInfoCommand(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand>(new SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand()
                    {
                        PlanetId = planetId
                    }),
                    (bytes) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<DynamicInfo>(bytes));
                        MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                    });
            }, "GetPlanetInfo");
        }

        /// <summary>
        /// Retriable confirmation on the requests queue. The caller receives the server's
        /// VoidResult.
        /// </summary>
        public void ConfirmTimelineProcessStarted(int timelineId, System.Action<VoidResult> parentCallback)
        {
            if(!IsInitialized)
                return;

            _requestsQueue.AddDefaultRetriableRequest(
                callback =>
                {
                    _confirmTimelineProcessStarted(
                        MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.ConfirmTimelineProcessStarted()
                        {
                            TimelineId = timelineId
                        }),
                        (result) =>
                        {
                            callback();
                            parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(result));
                        });
                }, "ConfirmTimelineProcessStarted");
        }

        /// <summary>
        /// Completion counterpart of ConfirmTimelineProcessStarted, with the same queue, retry
        /// variant and reply handling.
        /// </summary>
        public void ConfirmTimelineProcessCompleted(int timelineId, System.Action<VoidResult> parentCallback)
        {
            if (!IsInitialized)
                return;

            _requestsQueue.AddDefaultRetriableRequest(
                callback =>
                {
                    _confirmTimelineProcessCompleted(
                        MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.ConfirmTimelineProcessCompleted()
                        {
                            TimelineId = timelineId
                        }),
                        (result) =>
                        {
                            callback();
                            parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(result));
                        });
                }, "ConfirmTimelineProcessCompleted");
        }

        /// <summary>
        /// The reply is deserialized as a bare bool and handed to the caller.
        /// </summary>
        public void ConfirmQuestCompleted(int questId, System.Action<bool> parentCallback)
        {
            if (!IsInitialized)
                return;

            _requestsQueue.AddDefaultRetriableRequest(
                callback =>
                {
                    _confirmQuestCompleted
                    (
                        MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.ConfirmQuestCompleted()
                        {
                            QuestId = questId
                        }),
                        (result) =>
                        {
                            callback();
                            parentCallback(MessagePackUtil.MessagePackDeserialize<bool>(result));
                        }
                    );
                }, "ConfirmQuestCompleted");
        }

        /// <summary>
        /// Shows no loading notification, and the reply handler only forwards the bool.
        /// </summary>
        public void CheckNpcFree(PlanetId id, System.Action<bool> parentCallback)
        {
            if(!IsInitialized)
                return;

            _galaxyRequestsQueue.AddDefaultRetriableRequest(callback =>
            {
                // The queue's completion callback runs before the request is sent, not in the
                // reply handler as elsewhere, so the queue is signalled before the server answers.
                callback();
                _checkNpcFree(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.CheckNpcFree>(new SA.Shared.Protocol.ClientToGameProtocol.CheckNpcFree()
                    {
                        PlanetId = id
                    }),
                    (bytes) =>
                    {
                        parentCallback(MessagePackUtil.MessagePackDeserialize<bool>(bytes));
                    });
            }, "CheckNpcFree");
        }

        /// <summary>
        /// Takes no input. The handle is called with only a reply callback, and the result is a
        /// FlightPublicInfo array.
        /// </summary>
        public void GetForeignFlights(System.Action<FlightPublicInfo[]> parentCallback)
        {
            if(!IsInitialized)
                return;

            _galaxyRequestsQueue.AddDefaultRetriableRequest(callback =>
            {
                // As in CheckNpcFree, the queue is signalled before the request goes out rather
                // than on reply.
                callback();
                _getForeignFlights((bytes) =>
                {
                    parentCallback(MessagePackUtil.MessagePackDeserialize<FlightPublicInfo[]>(bytes));
                });
            }, "GetForeignFlights");
        }

        /// <summary>
        /// Callers must use this only between Init and Uninit, because it reads _requestsQueue
        /// without an IsInitialized check.
        /// </summary>
        public void GetPlanetIdByContactId(long contactId, System.Action<PlanetId> parentCallback)
        {
            _requestsQueue.AddDefaultRequest(callback =>
            {
                _getPlanetIdByContactId
                (
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.GetPlanetIdByContactId>(new SA.Shared.Protocol.ClientToGameProtocol.GetPlanetIdByContactId()
                        {
                            ContactId = contactId
                        }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<PlanetId>(result));
                    });
            }, "GetPlanetIdByContactId");
        }

        /// <summary>
        /// The same Init-to-Uninit precondition applies here for _commandsQueue. The target planet
        /// goes in the Target field, and the reply is a VoidResult.
        /// </summary>
        public void TeleportBase(PlanetId planetId, VoidResultCallback parentCallback)
        {
            _commandsQueue.AddDefaultRequest(callback =>
            {
                _teleportBase(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.TeleportBase>(new SA.Shared.Protocol.ClientToGameProtocol.TeleportBase
                    {
                        Target = planetId
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(result));
                    });
            }, "TeleportBase");
        }

        /// <summary>
        /// Sends no body; the VoidResult reply only confirms the round trip through the commands
        /// queue. Like TeleportBase, it has no IsInitialized check.
        /// </summary>
        public void EmptyPing(VoidResultCallback parentCallback)
        {
            _commandsQueue.AddDefaultRequest(callback =>
            {
                _emptyPing(
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(result));
                    });
            }, "EmptyPing");
        }

        /// <summary>
        /// The reply is a plain string, deserialized directly and passed to the caller.
        /// </summary>
        public void SetAvatarUrl(string avatarUrl, System.Action<string> parentCallback)
        {
            if (!IsInitialized)
                return;

            _commandsQueue.AddDefaultRequest(callback =>
            {
                _setAvatarUrl(
                MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.SetAvatarUrl>(new SA.Shared.Protocol.ClientToGameProtocol.SetAvatarUrl
                {
                    Url = avatarUrl,
                }),
                (result) =>
                {
                    callback();
                    parentCallback(MessagePackUtil.MessagePackDeserialize<string>(result));
                });
            }, "SetAvatarUrl");
        }

        /// <summary>
        /// Like RequestUserNameChange, it returns the response's Result, but it goes through its
        /// own handle and has no IsInitialized check.
        /// </summary>
        public void ApplyNicknameToken(string newName, System.Action<NicknameChangeResult> parentCallback)
        {
            _commandsQueue.AddDefaultRequest(callback =>
            {
                _applyNicknameToken(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.ApplyNicknameToken>(new SA.Shared.Protocol.ClientToGameProtocol.ApplyNicknameToken
                    {
                        NewName = newName
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.ApplyNicknameTokenResponse>(result).Result);
                    });
            }, "ApplyNicknameToken");
        }

        /// <summary>
        /// Uses the same request and response shape as ApplyNicknameToken, sent through the
        /// validation handle; only Result is returned.
        /// </summary>
        public void ValidateName(string newName, System.Action<NicknameChangeResult> parentCallback)
        {
            _commandsQueue.AddDefaultRequest(callback =>
            {
                _validateName(
                    MessagePackUtil.MessagePackSerialize<SA.Shared.Protocol.ClientToGameProtocol.ValidateName>(new SA.Shared.Protocol.ClientToGameProtocol.ValidateName
                    {
                        NewName = newName
                    }),
                    (result) =>
                    {
                        callback();
                        parentCallback(MessagePackUtil.MessagePackDeserialize<SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse>(result).Result);
                    });
            }, "ValidateName");
        }
    }
}
