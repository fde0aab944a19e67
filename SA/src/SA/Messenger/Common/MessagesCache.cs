/*
 * Keeps a capped, per-group list of messages, for groups registered by Guid, ordered newest first.
 * Every read or write of the shared dictionary happens under one lock, and messages for
 * unregistered groups are silently dropped. Add puts a message at the front without checks, while
 * AddWithCheck skips duplicates and places new messages by date. GetCorrespondence copies a page
 * of messages at or before a given time into a pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SA.Messenger.Common
{
	public sealed class MessagesCache
	{
		private readonly object _syncObject = new object();

		/// <summary>
		/// The checking adds keep each list in descending DateTime order, so index 0 is the newest
		/// message and trimming removes the last, oldest entry.
		/// </summary>
		private readonly Dictionary<Guid, List<global::SA.Messenger.Models.Message>> _sortedGroupsMessages = new Dictionary<Guid, List<global::SA.Messenger.Models.Message>>();

		public int Limit
		{
			get;
			private set;
		}

		public MessagesCache(int limit)
		{
			Limit = limit;
		}

		public void Register(Guid guid)
		{
			lock (_syncObject)
			{
				if (!_sortedGroupsMessages.ContainsKey(guid))
				{
					_sortedGroupsMessages.Add(guid, new List<global::SA.Messenger.Models.Message>());
				}
			}
		}

		public void Register(IEnumerable<Guid> guids)
		{
			lock (_syncObject)
			{
				foreach (Guid guid in guids)
				{
					// The lock is re-entered here, which C# allows on the same thread.
					Register(guid);
				}
			}
		}

		public void Unregister(Guid guid)
		{
			lock (_syncObject)
			{
				_sortedGroupsMessages.Remove(guid);
			}
		}

		public void Unregister(IEnumerable<Guid> guids)
		{
			foreach (Guid guid in guids)
			{
				Unregister(guid);
			}
		}

		public void Add(Guid guid, global::SA.Messenger.Models.Message message)
		{
			lock (_syncObject)
			{
				if (!_sortedGroupsMessages.TryGetValue(guid, out var groupMessages))
				{
					return;
				}
				// No ordering check is made here, so the caller must pass a message newer than
				// those held. With Limit 2 and list [b, a], adding c gives [c, b].
				groupMessages.Insert(0, message);
				if (groupMessages.Count > Limit)
				{
					groupMessages.RemoveAt(groupMessages.Count - 1);
				}
			}
		}

		public void AddWithCheck(Guid guid, global::SA.Messenger.Models.Message message)
		{
			if (message == null)
			{
				return;
			}
			lock (_syncObject)
			{
				if (!_sortedGroupsMessages.TryGetValue(guid, out var groupMessages))
				{
					return;
				}
				// A duplicate has an equal DateTime, the same sender ContactId and the same Text.
				if (groupMessages.Any((global::SA.Messenger.Models.Message m) => m.DateTime.CompareTo(message.DateTime) == 0 && m.Sender.ContactId == message.Sender.ContactId && m.Text == message.Text))
				{
					return;
				}
				for (int i = 0; i < groupMessages.Count; i++)
				{
					// The new message goes before the first message that is not newer, so it
					// precedes any with an equal time. For times [10, 5], a new 7 lands at index
					// 1.
					if (groupMessages[i].DateTime.CompareTo(message.DateTime) <= 0)
					{
						groupMessages.Insert(i, message);
						_sortedGroupsMessages[guid] = groupMessages;
						if (groupMessages.Count > Limit)
						{
							groupMessages.RemoveAt(groupMessages.Count - 1);
						}
						return;
					}
				}
				// The message is older than everything held, so it is appended and is itself
				// removed if the list is already at Limit.
				groupMessages.Insert(groupMessages.Count, message);
				_sortedGroupsMessages[guid] = groupMessages;
				if (groupMessages.Count > Limit)
				{
					groupMessages.RemoveAt(groupMessages.Count - 1);
				}
			}
		}

		public void AddWithCheck(Guid guid, IEnumerable<global::SA.Messenger.Models.Message> newPack)
		{
			if (newPack == null)
			{
				return;
			}
			lock (_syncObject)
			{
				if (!_sortedGroupsMessages.TryGetValue(guid, out var groupMessages))
				{
					return;
				}
				bool added = false;
				foreach (global::SA.Messenger.Models.Message msg in newPack)
				{
					// Earlier pack items are already in the list, so a duplicate inside the pack
					// is added only once.
					if (!groupMessages.Any((global::SA.Messenger.Models.Message m) => msg.DateTime.CompareTo(m.DateTime) == 0 && msg.Sender.ContactId == m.Sender.ContactId && msg.Text == m.Text))
					{
						added = true;
						groupMessages.Add(msg);
					}
				}
				if (!added)
				{
					return;
				}
				groupMessages = groupMessages.OrderByDescending((global::SA.Messenger.Models.Message m) => m.DateTime).Where((global::SA.Messenger.Models.Message m) => m != null).ToList();
				_sortedGroupsMessages[guid] = groupMessages;
				// A pack can push the count several past Limit, so trimming loops until it is
				// within Limit.
				while (groupMessages.Count > Limit && groupMessages.Count > 0)
				{
					groupMessages.RemoveAt(groupMessages.Count - 1);
				}
			}
		}

		public void Add(global::SA.Messenger.Models.CorrespondencePack pack)
		{
			AddWithCheck(pack.Guid, pack.Messages);
		}

		public global::SA.Messenger.Models.CorrespondencePack GetCorrespondence(Guid groupGuid, global::SA.Messenger.Models.FindMessagesOptions options)
		{
			if (options.Take == 0)
			{
				return null;
			}
			lock (_syncObject)
			{
				List<global::SA.Messenger.Models.Message> groupMessages;
				global::SA.Messenger.Models.Message[] messages;
				// Returns null for an unknown or empty group, or when nothing is at or before
				// From. Otherwise it takes the first Take messages at or before From.
				if (!_sortedGroupsMessages.TryGetValue(groupGuid, out groupMessages) || groupMessages.Count == 0 || (messages = groupMessages.Where((global::SA.Messenger.Models.Message m) => m.DateTime.CompareTo(options.From) <= 0).Take(options.Take).ToArray()).Length == 0)
				{
					return null;
				}
				return CreatePack(groupGuid, messages);
			}
		}

		private static global::SA.Messenger.Models.CorrespondencePack CreatePack(Guid guid, global::SA.Messenger.Models.Message[] messages)
		{
			DateTime updatedAt = DateTime.UtcNow;
			if (messages.Length > 0)
			{
				// The pack's DateTime is its newest message's time; UtcNow is used only for an
				// empty array.
				updatedAt = messages.Max((global::SA.Messenger.Models.Message m) => m.DateTime);
			}
			return new global::SA.Messenger.Models.CorrespondencePack
			{
				DateTime = updatedAt,
				Guid = guid,
				Messages = messages
			};
		}
	}
}
