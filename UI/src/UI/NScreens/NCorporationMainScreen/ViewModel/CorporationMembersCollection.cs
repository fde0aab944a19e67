/*
 * Caches the player's corporation members as view models keyed by user id, filled by asynchronous
 * requests to the corporation system. Both load methods route each returned record through Update,
 * which reuses the existing model for a user or creates one, and then replaces its info.
 * LoadMembers also drops cached users who are missing from the new list. Because the same
 * dictionary is shared, FindByRank and Members show whatever the last completed load left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMainScreen.ViewModel
{
    /// <summary>
    /// The members of the player's corporation, loaded from the corporation system as view models. A failed load
    /// gives an empty list (LoadMembers) or null (LoadMember).
    /// </summary>
    public sealed class CorporationMembersCollection
    {
        private readonly Dictionary<int, CorporationMemberFullViewModel> _members = new Dictionary<int, CorporationMemberFullViewModel>();

        public IEnumerable<CorporationMemberFullViewModel> Members => _members.Values;

        public void LoadMembers(Action<List<CorporationMemberFullViewModel>> onLoaded)
        {
            GameClient.Instance.CorporationSystem.Actions.GetCorporationMembers(result =>
            {
                if (result.Success && result.Data != null)
                {
                    // Ids in the new list, used afterwards to remove members who are no longer
                    // returned.
                    var present = new HashSet<int>();
                    foreach (var info in result.Data)
                    {
                        present.Add(info.UserId);
                        Update(info);
                    }

                    // The stale ids are copied with ToList first, because removing from a
                    // dictionary while enumerating it throws.
                    foreach (var gone in _members.Keys.Where(id => !present.Contains(id)).ToList())
                    {
                        _members.Remove(gone);
                    }
                }

                // On a failed request the cache is left as it was, but the callback gets an empty
                // list. A success with null data returns the unchanged cache.
                onLoaded?.Invoke(result.Success ? _members.Values.ToList() : new List<CorporationMemberFullViewModel>());
            });
        }

        public void LoadMember(int userId, Action<CorporationMemberFullViewModel> onLoaded)
        {
            GameClient.Instance.CorporationSystem.Actions.GetCorporationMember(userId, result =>
            {
                // A successful reply also updates the cached model, so later FindByRank calls see
                // it.
                onLoaded?.Invoke(result.Success && result.Data != null ? Update(result.Data) : null);
            });
        }

        /// <summary>
        /// The model of the member with this rank loaded last, or null.
        /// </summary>
        public CorporationMemberFullViewModel FindByRank(SA.Shared.Logic.Storable.Corporations.CorporationRank rank)
        {
            // Returns the first match in the dictionary's enumeration and skips models that have
            // no info yet.
            return _members.Values.FirstOrDefault(m => m.Info != null && m.Info.Rank == rank);
        }

        private CorporationMemberFullViewModel Update(CorporationMemberInfo info)
        {
            CorporationMemberFullViewModel model;
            // An existing model is reused, so the same object stays tied to a user across loads.
            if (!_members.TryGetValue(info.UserId, out model))
            {
                model = new CorporationMemberFullViewModel();
                _members.Add(info.UserId, model);
            }

            model.Info = info;
            if (model.Name != info.UserName)
            {
                model.Name = info.UserName;
            }

            return model;
        }
    }
}
