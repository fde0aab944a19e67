// Stand-in for the game's messenger frontend: a DotNetty server with the shared part's own
// pipeline (DotNettyPeer's framing, FrameCodec with the MessengerCodec, MainReceiver and
// Processor), on 127.0.0.1 at the port of the settings' MessengerFrontend entry. Contacts, groups
// and messages are kept in memory; posts go to the attached clients they are meant for. A contact
// shows its game user's name and corporation (Describe, set by the host); the game server bans
// contacts and puts corporation members into their corporation's group.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using Microsoft.Extensions.Logging;
using SA.Messenger.Client;
using SA.Messenger.Common;
using SA.Messenger.Models;
using SA.Network;
using SA.Network.Abstract;
using SA.Network.Common;
using SA.Network.Framing;
using SA.Network.Receivers;
using SA.Network.Receivers.Abstract;
using SA.Network.Serialization;
using static SA.Shared.Protocol.ClientToFrontendProtocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        private MessengerFront _messenger;

        partial void StartMessenger()
        {
            var entry = _settings.MessengerServer;
            if (entry == null || !Log.IsLoopback(entry.HostName) || entry.PortNumber == 0)
            {
                Log.Write("main", "no messenger frontend on 127.0.0.1 in the settings");
                return;
            }
            _messenger = new MessengerFront(entry.PortNumber);
            _messenger.State.Describe = DescribeContact;
            _messenger.StartAsync().GetAwaiter().GetResult();
            Log.Write("main", "messenger frontend on 127.0.0.1:" + entry.PortNumber);
        }

        /// <summary>
        /// A contact as the game knows its user: name, avatar, and the tag and tier in the user's
        /// corporation.
        /// </summary>
        private void DescribeContact(string profileId, Contact contact)
        {
            if (_world == null || !_world.Accounts.TryGetValue(profileId, out var account))
                return;
            contact.Nickname = account.Name;
            contact.AvatarUrl = account.Info.SystemModule.AvatarUrl;
            var corporation = Corporations.OfUser(account.Id);
            contact.CorpTag = corporation?.Info.Tag;
            contact.CorpTier = corporation != null ? corporation.Members[account.Id].EfficiencyTier : 0;
        }

        partial void StopMessenger()
        {
            _messenger?.ShutdownAsync().Wait(TimeSpan.FromSeconds(5));
        }
    }

    public sealed class MessengerFront : DotNettyPeer<ServerBootstrap, IServerChannel>
    {
        private readonly int _port;
        private readonly MultithreadEventLoopGroup _bossGroup = new MultithreadEventLoopGroup(1);
        private IChannel _channel;

        public MessengerFront(int port) : this(port, new ConsoleLogger(), new MultithreadEventLoopGroup(2))
        {
        }

        private MessengerFront(int port, ILogger logger, MultithreadEventLoopGroup workerGroup)
            : base(new ServerBootstrap(), logger, workerGroup)
        {
            _port = port;
            var state = State = new MessengerState();
            var responseManager = new NetworkResponseManager(new SequentalInt64Generator());
            var mainReceiver = new MainReceiver(new ContextedReceiverProvider(new ReceiverFactory(state)), responseManager);
            var communicationIds = new SequentalInt32Generator();
            var communicationManager = new CommunicationManager(
                context => new Communication(communicationIds.GetId(), context.Channel, responseManager, logger),
                communication => communication.InactiveEvent += state.Detach);
            // One message at a time, so the in-memory state needs no more locking than MessengerState has.
            var processor = new Processor(mainReceiver, logger, new ConcurrencyConfig(1, TaskScheduler.Default, 1));
            var frameCodec = new FrameCodec(DataCodecFactory.Create(() => new MessengerCodec(), new GameClientProtocolContract()));

            Bootstrap
                .Group(_bossGroup, WorkerGroup)
                .Channel<TcpServerSocketChannel>()
                .ChildHandler(GetChannelInitializer(frameCodec, communicationManager, processor, logger));
        }

        public MessengerState State { get; }

        public async Task StartAsync()
        {
            _channel = await Bootstrap.BindAsync(IPAddress.Loopback, _port);
        }

        protected override async Task StopAsync()
        {
            if (_channel != null)
                await _channel.CloseAsync();
        }

        protected override async Task ShutdownWorkersAsync()
        {
            await Task.WhenAll(_bossGroup.ShutdownGracefullyAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1)),
                WorkerGroup.ShutdownGracefullyAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1)));
        }

        private sealed class ReceiverFactory : ReceiverFactoryBase
        {
            private readonly MessengerState _state;

            public ReceiverFactory(MessengerState state)
            {
                _state = state;
            }

            public override INetworkReceiver GetReceiver(Communication communication)
            {
                return new DispatchingReceiver(CreateContextedMap(new FrontendReceiver(_state, communication)));
            }
        }
    }

    /// <summary>
    /// Errors of the network pipeline to the console.
    /// </summary>
    public sealed class ConsoleLogger : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Warning;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (IsEnabled(logLevel))
                StandInServer.Log.Write("messenger", logLevel + ": " + formatter(state, exception));
        }
    }

    /// <summary>
    /// Contacts, groups and correspondence of the messenger, in memory.
    /// </summary>
    public sealed class MessengerState
    {
        public sealed class ContactState
        {
            public string ProfileId;
            public Contact Contact;
            public DateTime BannedTill;
            public readonly HashSet<long> Friends = new HashSet<long>();
            public Communication Communication;
        }

        public sealed class GroupState
        {
            public ContactGroup Group;
            public readonly HashSet<long> Members = new HashSet<long>();
        }

        public const long GeneralGroupId = 1;
        /// <summary>
        /// The unique id by which the client knows the world chat (ChatHelper.WorldGroupId).
        /// </summary>
        public const string WorldGroupUniqueId = "WORLD_GROUP";
        private readonly object _sync = new object();
        private readonly Dictionary<string, ContactState> _byProfile = new Dictionary<string, ContactState>();
        private readonly Dictionary<long, ContactState> _byId = new Dictionary<long, ContactState>();
        private readonly Dictionary<long, GroupState> _groups = new Dictionary<long, GroupState>();
        private readonly Dictionary<Guid, List<Message>> _correspondence = new Dictionary<Guid, List<Message>>();
        private long _lastContactId;
        private long _lastGroupId = GeneralGroupId;

        public MessengerState()
        {
            _groups[GeneralGroupId] = new GroupState
            {
                Group = new ContactGroup { GroupId = GeneralGroupId, UniqueId = WorldGroupUniqueId, Caption = "World", Private = false }
            };
        }

        public object Sync => _sync;

        /// <summary>
        /// Fills a contact from its profile's game user.
        /// </summary>
        public Action<string, Contact> Describe;

        /// <summary>
        /// The contact of a profile, made on its first attach. A numeric profile id is the contact id.
        /// </summary>
        public ContactState Attach(string profileId, Communication communication)
        {
            if (!_byProfile.TryGetValue(profileId, out var state))
            {
                var id = long.TryParse(profileId, out var number) && number > 0 && !_byId.ContainsKey(number) ? number : ++_lastContactId + 1000000;
                state = new ContactState { ProfileId = profileId, Contact = new Contact { ContactId = id, Nickname = "Player " + id } };
                _byProfile[profileId] = state;
                _byId[id] = state;
            }
            state.Communication = communication;
            Refresh(state);
            return state;
        }

        /// <summary>
        /// The contact with what its game user tells now.
        /// </summary>
        public ContactState Refresh(ContactState state)
        {
            if (state == null || Describe == null)
                return state;
            try
            {
                Describe(state.ProfileId, state.Contact);
            }
            catch (Exception e)
            {
                Log.Write("messenger", "contact " + state.Contact.ContactId + ": " + e.Message);
            }
            return state;
        }

        /// <summary>
        /// A ban until the given time (one in the past lifts it); the contact's client hears of it.
        /// </summary>
        public ContactDetails Ban(long contactId, DateTime till)
        {
            lock (_sync)
            {
                var state = Refresh(Find(contactId));
                if (state == null)
                    return null;
                state.BannedTill = till;
                Send(state, new OnBanned { DateTill = till });
                Log.Write("messenger", "contact " + contactId + " banned till " + till.ToString("u"));
                return new ContactDetails { ContactId = contactId, Nickname = state.Contact.Nickname, BannedTill = till, AvatarUrl = state.Contact.AvatarUrl, CorpTag = state.Contact.CorpTag };
            }
        }

        /// <summary>
        /// Puts a contact into a private group (a corporation's chat), made with the caption when
        /// groupId is 0; the contact's client and the other members hear of it. The answer is the
        /// group's id.
        /// </summary>
        public long JoinGroup(long groupId, string caption, long contactId)
        {
            lock (_sync)
            {
                var group = Group(groupId) ?? CreateGroup(caption, new long[0]);
                if (contactId == 0 || !group.Members.Add(contactId))
                    return group.Group.GroupId;
                var contact = Refresh(Find(contactId));
                foreach (var member in MembersOf(group).Where(m => m != contact))
                    if (contact != null)
                        Send(member, new OnGroupJoinedByContact { GroupId = group.Group.GroupId, Contact = contact.Contact });
                if (contact != null)
                    Send(contact, new OnGroupJoined { Group = WithContacts(group) });
                Log.Write("messenger", "contact " + contactId + " joined group " + group.Group.GroupId);
                return group.Group.GroupId;
            }
        }

        /// <summary>
        /// Takes a contact out of a private group; the contact's client and the others hear of it.
        /// </summary>
        public void LeaveGroup(long groupId, long contactId)
        {
            lock (_sync)
            {
                var group = Group(groupId);
                if (group == null || !group.Members.Remove(contactId))
                    return;
                var contact = Find(contactId);
                if (contact != null)
                    Send(contact, new OnGroupLeaved { GroupId = groupId });
                foreach (var member in MembersOf(group))
                    Send(member, new OnGroupLeavedByContact { GroupId = groupId, ContactId = contactId });
                Log.Write("messenger", "contact " + contactId + " left group " + groupId);
            }
        }

        /// <summary>
        /// The contact's client hears of the corporation tag that its user bears now.
        /// </summary>
        public void CorpTagChanged(long contactId)
        {
            lock (_sync)
            {
                var state = Refresh(Find(contactId));
                if (state != null)
                    Send(state, new OnCorpTagChanged { CorpTag = state.Contact.CorpTag });
            }
        }

        public ContactGroup WithContacts(GroupState group)
        {
            group.Group.Contacts = MembersOf(group).Select(m => m.Contact).ToArray();
            return group.Group;
        }

        public static void Send(ContactState to, SA.Network.Messages.INetworkMessage message)
        {
            var communication = to.Communication;
            if (communication != null)
                _ = communication.Send(message);
        }

        public void Detach(Communication communication)
        {
            lock (_sync)
            {
                foreach (var state in _byId.Values.Where(s => s.Communication == communication))
                {
                    state.Communication = null;
                    Log.Write("messenger", "contact " + state.Contact.ContactId + " detached");
                }
            }
        }

        public ContactState FindProfile(string profileId) => _byProfile.TryGetValue(profileId, out var state) ? state : null;

        public ContactState Find(long contactId) => _byId.TryGetValue(contactId, out var state) ? state : null;

        public ContactState Find(Communication communication) => _byId.Values.FirstOrDefault(s => s.Communication == communication);

        public IEnumerable<ContactState> Contacts => _byId.Values;

        public GroupState Group(long groupId) => _groups.TryGetValue(groupId, out var group) ? group : null;

        public IEnumerable<GroupState> Groups => _groups.Values;

        public GroupState CreateGroup(string caption, IEnumerable<long> members)
        {
            var id = ++_lastGroupId;
            var group = new GroupState
            {
                Group = new ContactGroup { GroupId = id, UniqueId = CorrespondenceId.Make(id).ToString(), Caption = caption, Private = true }
            };
            foreach (var member in members)
                group.Members.Add(member);
            _groups[id] = group;
            return group;
        }

        /// <summary>
        /// The members of a group: everyone for the public one.
        /// </summary>
        public IEnumerable<ContactState> MembersOf(GroupState group)
        {
            return group.Group.Private ? group.Members.Select(Find).Where(s => s != null) : _byId.Values;
        }

        public List<Message> Correspondence(Guid id)
        {
            if (!_correspondence.TryGetValue(id, out var messages))
                _correspondence[id] = messages = new List<Message>();
            return messages;
        }
    }

    /// <summary>
    /// The requests of one attached client.
    /// </summary>
    public sealed class FrontendReceiver : IReceiver,
        ISyncReceiverWithResponse<Attach, AttachResponse>,
        ISyncReceiverT<Detach>,
        ISyncReceiverT<ChangeNickname>,
        ISyncReceiverT<ChangeColor>,
        ISyncReceiverT<PostToGroup>,
        ISyncReceiverWithResponse<PostToContact, PostToContactResponse>,
        ISyncReceiverWithResponse<AddFriend, AddFriendResponse>,
        ISyncReceiverWithResponse<RemoveFriend, RemoveFriendResponse>,
        ISyncReceiverWithResponse<FindContact, FindContactResponse>,
        ISyncReceiverWithResponse<FindContactMask, FindContactMaskResponse>,
        ISyncReceiverWithResponse<FindContactFiltered, FindContactFilteredResponse>,
        ISyncReceiverWithResponse<CreateGroup, CreateGroupResponse>,
        ISyncReceiverWithResponse<LeaveGroup, LeaveGroupResponse>,
        ISyncReceiverWithResponse<InviteToGroup, InviteToGroupResponse>,
        ISyncReceiverWithResponse<FindGroup, FindGroupResponse>,
        ISyncReceiverWithResponse<FindGroupFiltered, FindGroupFilteredResponse>,
        ISyncReceiverWithResponse<GetCorrespondence, GetCorrespondenceResponse>
    {
        private const string NotAttached = "NotAttached";
        private const string NotFound = "NotFound";

        private readonly MessengerState _state;
        private readonly Communication _communication;

        public FrontendReceiver(MessengerState state, Communication communication)
        {
            _state = state;
            _communication = communication;
        }

        private const string Banned = "Banned";

        private MessengerState.ContactState Me => _state.Refresh(_state.Find(_communication));

        public AttachResponse Receive(Attach message)
        {
            lock (_state.Sync)
            {
                var me = _state.Attach(message.ProfileId ?? string.Empty, _communication);
                var contact = me.Contact;
                var groups = _state.Groups.Where(g => !g.Group.Private || g.Members.Contains(contact.ContactId)).ToList();
                Log.Write("messenger", "Attach " + message.ProfileId + " -> contact " + contact.ContactId);
                return new AttachResponse
                {
                    ContactDetailsWithStatus = new ContactDetailsWithStatus
                    {
                        Details = new ContactDetails
                        {
                            ContactId = contact.ContactId,
                            Nickname = contact.Nickname,
                            BannedTill = me.BannedTill,
                            PublicGroups = groups.Where(g => !g.Group.Private).Select(g => (Group)g.Group).ToList(),
                            PrivateGroups = groups.Where(g => g.Group.Private).Select(g => WithContacts(g)).ToList(),
                            Friends = me.Friends.Select(_state.Find).Where(f => f != null).Select(f => f.Contact).ToList(),
                            Ignores = new List<Contact>(),
                            TextColor = contact.TextColor,
                            AvatarUrl = contact.AvatarUrl,
                            CorpTag = contact.CorpTag,
                            CorpTier = contact.CorpTier,
                            League = contact.League,
                        },
                        FriendsOnlineStatus = me.Friends.ToDictionary(id => id, id => _state.Find(id)?.Communication != null),
                    }
                };
            }
        }

        public void Receive(Detach networkMessage)
        {
            _state.Detach(_communication);
        }

        public void Receive(ChangeNickname networkMessage)
        {
            lock (_state.Sync)
            {
                var me = Me;
                if (me == null)
                    return;
                me.Contact.Nickname = networkMessage.Nickname;
                Send(me, new OnNicknameChanged { Nickname = networkMessage.Nickname });
            }
        }

        public void Receive(ChangeColor networkMessage)
        {
            lock (_state.Sync)
            {
                var me = Me;
                if (me == null)
                    return;
                me.Contact.TextColor = networkMessage.Color;
                Send(me, new OnColorChanged { Color = networkMessage.Color });
            }
        }

        public void Receive(PostToGroup networkMessage)
        {
            lock (_state.Sync)
            {
                var me = Me;
                var group = _state.Group(networkMessage.GroupId);
                if (me == null || group == null || (group.Group.Private && !group.Members.Contains(me.Contact.ContactId)))
                    return;
                if (me.BannedTill > DateTime.UtcNow)
                {
                    Log.Write("messenger", "PostToGroup " + group.Group.GroupId + " from " + me.Contact.ContactId + " refused: banned");
                    return;
                }
                var message = new Message { DateTime = DateTime.UtcNow, Text = networkMessage.Text, Sender = me.Contact };
                _state.Correspondence(CorrespondenceId.Make(group.Group.GroupId)).Add(message);
                var members = _state.MembersOf(group).ToList();
                foreach (var member in members)
                    Send(member, new ReceiveGroupMessage { Message = message, GroupId = group.Group.GroupId });
                Log.Write("messenger", "PostToGroup " + group.Group.GroupId + " from " + me.Contact.ContactId + " to " + members.Count(m => m.Communication != null) + " attached");
            }
        }

        public PostToContactResponse Receive(PostToContact message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                var target = _state.Find(message.ContactId);
                if (me == null || target == null)
                    return new PostToContactResponse { ErrorCode = me == null ? NotAttached : NotFound };
                if (me.BannedTill > DateTime.UtcNow)
                    return new PostToContactResponse { ErrorCode = Banned };
                var now = DateTime.UtcNow;
                var posted = new Message { DateTime = now, Text = message.Text, Sender = me.Contact };
                _state.Correspondence(CorrespondenceId.Make(me.Contact.ContactId, target.Contact.ContactId)).Add(posted);
                Send(target, new ReceivePersonalMessage { Message = posted });
                Log.Write("messenger", "PostToContact " + me.Contact.ContactId + " -> " + target.Contact.ContactId + (target.Communication != null ? "" : " (offline)"));
                return new PostToContactResponse { MessagePostConfirmation = new MessagePostConfirmation(now) };
            }
        }

        public AddFriendResponse Receive(AddFriend message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                var friend = _state.Find(message.FriendId);
                if (me == null || friend == null)
                    return new AddFriendResponse { ErrorCode = me == null ? NotAttached : NotFound };
                // Friendship goes both ways: the friend's client takes the new friend too, and
                // from then on shows the private messages between the two.
                me.Friends.Add(friend.Contact.ContactId);
                if (friend.Friends.Add(me.Contact.ContactId))
                    Send(friend, new OnFriendAdded { Contact = me.Contact });
                Log.Write("messenger", "AddFriend " + me.Contact.ContactId + " <-> " + friend.Contact.ContactId);
                return new AddFriendResponse { Contact = friend.Contact };
            }
        }

        public RemoveFriendResponse Receive(RemoveFriend message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                if (me == null)
                    return new RemoveFriendResponse { ErrorCode = NotAttached };
                if (!me.Friends.Remove(message.FriendId))
                    return new RemoveFriendResponse { ErrorCode = NotFound };
                var friend = _state.Find(message.FriendId);
                if (friend != null && friend.Friends.Remove(me.Contact.ContactId))
                    Send(friend, new OnFriendRemoved { FriendId = me.Contact.ContactId });
                return new RemoveFriendResponse { ContactId = message.FriendId };
            }
        }

        public FindContactResponse Receive(FindContact message)
        {
            lock (_state.Sync)
            {
                var found = long.TryParse(message.UserId, out var id) ? _state.Find(id) : null;
                return found != null ? new FindContactResponse { Contact = found.Contact } : new FindContactResponse { ErrorCode = NotFound };
            }
        }

        public FindContactMaskResponse Receive(FindContactMask message)
        {
            lock (_state.Sync)
                return new FindContactMaskResponse { Contacts = FindContacts(message.Mask, message.FindOptions, 0) };
        }

        public FindContactFilteredResponse Receive(FindContactFiltered message)
        {
            lock (_state.Sync)
                return new FindContactFilteredResponse { Contacts = FindContacts(message.Mask, message.FindOptions, message.ContactId) };
        }

        public CreateGroupResponse Receive(CreateGroup message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                if (me == null)
                    return new CreateGroupResponse { ErrorCode = NotAttached };
                var members = (message.Contacts ?? new long[0]).Where(id => _state.Find(id) != null).Append(me.Contact.ContactId).Distinct();
                var group = _state.CreateGroup(message.Caption, members);
                var withContacts = WithContacts(group);
                foreach (var member in _state.MembersOf(group).Where(m => m != me))
                    Send(member, new OnGroupJoined { Group = withContacts });
                return new CreateGroupResponse { ContactGroup = withContacts };
            }
        }

        public LeaveGroupResponse Receive(LeaveGroup message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                var group = _state.Group(message.GroupId);
                if (me == null || group == null || !group.Group.Private || !group.Members.Remove(me.Contact.ContactId))
                    return new LeaveGroupResponse { ErrorCode = me == null ? NotAttached : NotFound };
                foreach (var member in _state.MembersOf(group))
                    Send(member, new OnGroupLeavedByContact { GroupId = message.GroupId, ContactId = me.Contact.ContactId });
                return new LeaveGroupResponse { GroupId = message.GroupId };
            }
        }

        public InviteToGroupResponse Receive(InviteToGroup message)
        {
            lock (_state.Sync)
            {
                var me = Me;
                var group = _state.Group(message.GroupId);
                var invited = _state.Find(message.ContactId);
                if (me == null || group == null || invited == null || !group.Group.Private || !group.Members.Contains(me.Contact.ContactId))
                    return new InviteToGroupResponse { ErrorCode = me == null ? NotAttached : NotFound };
                foreach (var member in _state.MembersOf(group))
                    Send(member, new OnGroupJoinedByContact { GroupId = message.GroupId, Contact = invited.Contact });
                group.Members.Add(invited.Contact.ContactId);
                Send(invited, new OnGroupJoined { Group = WithContacts(group) });
                return new InviteToGroupResponse { Contact = invited.Contact };
            }
        }

        public FindGroupResponse Receive(FindGroup message)
        {
            lock (_state.Sync)
                return new FindGroupResponse { Groups = FindGroups(message.Mask, message.FindOptions, 0) };
        }

        public FindGroupFilteredResponse Receive(FindGroupFiltered message)
        {
            lock (_state.Sync)
                return new FindGroupFilteredResponse { Groups = FindGroups(message.Mask, message.FindOptions, message.ContactId) };
        }

        public GetCorrespondenceResponse Receive(GetCorrespondence message)
        {
            lock (_state.Sync)
            {
                // The client pages back through the history: the latest messages before From (the
                // chat models' "older than"), at most Take of them, in the order asked.
                var options = message.FindMessagesOptions;
                IEnumerable<Message> messages = _state.Correspondence(message.GroupId).Where(m => m.DateTime < options.From).OrderByDescending(m => m.DateTime);
                if (options.Take > 0)
                    messages = messages.Take(options.Take);
                messages = options.Sort == SortEnum.Descending ? messages.OrderByDescending(m => m.DateTime) : messages.OrderBy(m => m.DateTime);
                return new GetCorrespondenceResponse
                {
                    CorrespondencePack = new CorrespondencePack { Guid = message.GroupId, DateTime = DateTime.UtcNow, Messages = messages.ToArray() }
                };
            }
        }

        private Contact[] FindContacts(string mask, FindOptions options, long excludedId)
        {
            var found = _state.Contacts
                .Where(c => c.Contact.ContactId != excludedId)
                .Select(c => _state.Refresh(c).Contact)
                .Where(c => string.IsNullOrEmpty(mask) || (c.Nickname ?? string.Empty).IndexOf(mask, StringComparison.OrdinalIgnoreCase) >= 0);
            found = options.Sort == SortEnum.Descending ? found.OrderByDescending(c => c.Nickname) : found.OrderBy(c => c.Nickname);
            return Page(found, options).ToArray();
        }

        private Group[] FindGroups(string mask, FindOptions options, long memberId)
        {
            var found = _state.Groups
                .Where(g => memberId == 0 || !g.Group.Private || g.Members.Contains(memberId))
                .Where(g => string.IsNullOrEmpty(mask) || (g.Group.Caption ?? string.Empty).IndexOf(mask, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(g => (Group)g.Group);
            found = options.Sort == SortEnum.Descending ? found.OrderByDescending(g => g.Caption) : found.OrderBy(g => g.Caption);
            return Page(found, options).ToArray();
        }

        private static IEnumerable<T> Page<T>(IEnumerable<T> items, FindOptions options)
        {
            items = items.Skip(Math.Max(0, options.Skip));
            return options.Limit > 0 ? items.Take(options.Limit) : items;
        }

        private ContactGroup WithContacts(MessengerState.GroupState group) => _state.WithContacts(group);

        private static void Send(MessengerState.ContactState to, SA.Network.Messages.INetworkMessage message) => MessengerState.Send(to, message);
    }
}
