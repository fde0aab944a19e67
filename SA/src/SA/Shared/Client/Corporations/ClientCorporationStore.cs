/*
 * Caches corporation data fetched through CorporationCommander and answers callback-style requests
 * from the cache while an entry is younger than the timeout given to the constructor. Three caches
 * are kept: other corporations by id, the user's own corporation info, and its member list, each a
 * SharedCachedEntry pairing a value with the time it was stored. A request with a fresh entry
 * calls back at once with a success result; otherwise it asks the commander and stores the data
 * only on success, so failures are never cached and the next call retries. InvalidateCache makes
 * the own-corporation entries stale without dropping their values.
 */
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Protocol;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SA.Shared.Client.Corporations
{
    public sealed partial class ClientCorporationStore
    {
        /// <summary>
        /// Maximum age of a cached entry before it is refetched, checked through HasTimedOut on
        /// each entry.
        /// </summary>
        private readonly TimeSpan _timeout;

        private readonly CorporationCommander _corporationCommander;

        /// <summary>
        /// Entries are added or replaced only on successful fetches and are removed only all at
        /// once by InvalidateCache(true).
        /// </summary>
        private readonly Dictionary<int, SharedCachedEntry<CorporationExtendedInfo>> _corporationById =
                    new Dictionary<int, SharedCachedEntry<CorporationExtendedInfo>>();

        /// <summary>
        /// Starts with the default time stamp and an empty list, so the first GetCorporationMembers
        /// call goes to the server while the synchronous member lookups see an empty list instead
        /// of null.
        /// </summary>
        private SharedCachedEntry<List<CorporationMemberInfo>> _corporationMembers =
            new SharedCachedEntry<List<CorporationMemberInfo>>(default(DateTime), new List<CorporationMemberInfo>());

        /// <summary>
        /// Starts stale with a null value, so the first GetOwnCorporationInfo call always fetches
        /// before any value is handed out.
        /// </summary>
        private SharedCachedEntry<OwnCorporationExtendedInfo> _corporationInfo =
          new SharedCachedEntry<OwnCorporationExtendedInfo>(default(DateTime), null);

        public ClientCorporationStore(CorporationCommander corporationCommander, TimeSpan timeout)
        {
            _corporationCommander = corporationCommander;
            _timeout = timeout;
        }

        public void InvalidateCache(bool includeOtherCorps = false)
        {
            // By default only the own-corporation caches are reset; cached info for other
            // corporations survives unless includeOtherCorps is true.
            Invlidate(ref _corporationMembers);
            Invlidate(ref _corporationInfo);
            if (includeOtherCorps)
            {
                _corporationById.Clear();
            }
        }

        public void GetCorporationInfo(int corpId, DataResultCallback<CorporationExtendedInfo> callback)
        {
            // Timed-out entries are not removed here; a failed refetch leaves the stale entry in
            // place and every later call retries the server.
            if (this._corporationById.TryGetValue(corpId, out var corpEntry)
                && !corpEntry.HasTimedOut(this._timeout))
            {
                // On a cache hit the callback runs before this method returns.
                callback?.Invoke(
                    DataResult<CorporationExtendedInfo>.CreateSuccessData(corpEntry.Value));
            }
            else
            {
                this._corporationCommander.GetCorporationInfo(corpId, result =>
                {
                    if (result.Success)
                    {
                        // Indexer assignment adds or replaces, so fetching the same id again only
                        // refreshes the stored time and value.
                        this._corporationById[corpId] =
                            new SharedCachedEntry<CorporationExtendedInfo>(SharedTime.Instance.Now, result.Data);
                    }
                    callback?.Invoke(result);
                });
            }

        }

        public void GetOwnCorporationInfo(DataResultCallback<OwnCorporationExtendedInfo> callback)
        {
            if (this._corporationInfo.HasTimedOut(this._timeout))
            {
                this._corporationCommander.GetOwnCorporationInfo(result =>
                {
                    if (result.Success)
                    {
                        this._corporationInfo = CreateEntry(result.Data);
                    }
                    callback?.Invoke(result);
                });
            }
            else if (callback != null)
            {
                // If the last successful fetch returned null data, that null is handed out here as
                // a success until the entry times out.
                callback.Invoke(DataResult<OwnCorporationExtendedInfo>.CreateSuccessData(this._corporationInfo.Value));
            }
        }

        public void GetCorporationMembers(DataResultCallback<ReadOnlyCollection<CorporationMemberInfo>> callback)
        {
            if (this._corporationMembers.HasTimedOut(this._timeout))
            {
                this._corporationCommander.GetCorporationMembers(membersResult =>
                {
                    DataResult<ReadOnlyCollection<CorporationMemberInfo>> result;
                    if (membersResult.Success)
                    {
                        // The server data is copied into a new list that the cache owns;
                        // GetCorporationMember later adds to and replaces items in this same list.
                        var members = new List<CorporationMemberInfo>(membersResult.Data);
                        this._corporationMembers = CreateEntry(members);
                        // AsReadOnly wraps the cached list without copying it, so callers also see
                        // members that GetCorporationMember adds later.
                        result = DataResult<ReadOnlyCollection<CorporationMemberInfo>>.CreateSuccessData(
                            members.AsReadOnly());
                    }
                    else
                    {
                        // On failure the cache stays as it was and only the error code is carried
                        // into the result type the callback expects.
                        result = (DataResult<ReadOnlyCollection<CorporationMemberInfo>>)membersResult.ErrorCode;
                    }
                    callback?.Invoke(result);
                });
            }
            else if (callback != null)
            {
				callback(DataResult<ReadOnlyCollection<CorporationMemberInfo>>.CreateSuccessData(this._corporationMembers.Value.AsReadOnly()));
            }
        }

        public CorporationMemberInfo GetCorporationMemberSyncObsolete(int userId)
        {
            // Reads the cached list regardless of its age and returns null when the member is not
            // in it; it never triggers a fetch.
            return this._corporationMembers.Value.FirstOrDefault(x => x.UserId == userId);
        }
        public void GetCorporationMember(int userId, DataResultCallback<CorporationMemberInfo> callback)
        {
            // The timeout is ignored here too: a member already in the list, however old, is
            // returned without asking the server.
            var member = this._corporationMembers.Value.FirstOrDefault(x => x.UserId == userId);
            if (member == null)
            {
                this._corporationCommander.GetCorporationMember(userId, memberResult =>
                {
                    var result = memberResult.Success
                        ? DataResult<CorporationMemberInfo>.CreateSuccessData(memberResult.Data)
                        : (DataResult<CorporationMemberInfo>)memberResult.ErrorCode;
                    // A successful result with null data still reaches the callback but is not
                    // cached.
                    if (result.Success && result.Data != null)
                    {
                        var oldMember = this._corporationMembers.Value.FirstOrDefault(x => x.UserId == result.Data.UserId);
                        if (oldMember != null)
                        {
                            var index = this._corporationMembers.Value.IndexOf(oldMember);
                            if (index >= 0)
                            {
                                // Replaces the member in place, keeping list order; the entry's
                                // time stamp is not refreshed.
                                this._corporationMembers.Value[index] = result.Data;
                            }
                        }
                        else
                        {
                            // Appending does not touch the time stamp, so the added member stays
                            // until the next full member fetch replaces the list.
                            this._corporationMembers.Value.Add(result.Data);
                        }
                    }
                    callback?.Invoke(result);
                });
            }
            else if (callback != null)
            {
                callback(DataResult<CorporationMemberInfo>.CreateSuccessData(member));
            }
        }

        /// <summary>
        /// Stamps the value with SharedTime's current time, which starts its timeout window.
        /// </summary>
        private static SharedCachedEntry<TValue> CreateEntry<TValue>(TValue value)
        {
            return new SharedCachedEntry<TValue>(SharedTime.Instance.Now, value);
        }

        /// <summary>
        /// Marks the entry timed out (the minimum time stamp), so the next request goes to the
        /// server; the value stays for the synchronous lookups until the answer replaces it.
        /// </summary>
        private static void Invlidate<TValue>(ref SharedCachedEntry<TValue> entry)
        {
            // The entry is replaced rather than changed, which is why it is passed by ref.
            entry = new SharedCachedEntry<TValue>(default(DateTime), entry.Value);
        }

    }
}
