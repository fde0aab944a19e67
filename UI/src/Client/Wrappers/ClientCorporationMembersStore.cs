using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic;
using UnityEngine;

namespace Client.Wrappers
{
    /// <summary>
    /// Remembers which members of the player's corporation the player has seen, so the members
    /// list can show how many joined since. The seen ids are kept in PlayerPrefs per player; on
    /// the first load ever every current member counts as seen.
    /// </summary>
    public class ClientCorporationMembersStore : ClientBase
    {
        private const string PrefsKeyFormat = "CorporationMembersViewed_{0}";

        private readonly HashSet<int> _viewed = new HashSet<int>();
        private readonly List<int> _members = new List<int>();
        private bool _hasSaved;

        public override void Init(User user, bool newRegistration)
        {
            base.Init(user, newRegistration);
            Load();
        }

        public override void Uninit()
        {
            _viewed.Clear();
            _members.Clear();
            base.Uninit();
        }

        /// <summary>
        /// Takes the ids of the members just loaded.
        /// </summary>
        public void OnLoaded(List<int> memberIds)
        {
            _members.Clear();
            if (memberIds != null)
            {
                _members.AddRange(memberIds);
            }

            if (!_hasSaved)
            {
                MarkViewedAll();
            }
        }

        public int GetNewCount()
        {
            return _members.Count(id => !_viewed.Contains(id) && (User == null || id != User.Id));
        }

        public bool IsNew(int memberId)
        {
            return _members.Contains(memberId) && !_viewed.Contains(memberId);
        }

        public void MarkViewedAll()
        {
            foreach (var id in _members)
            {
                _viewed.Add(id);
            }

            Save();
        }

        private string PrefsKey
        {
            get { return string.Format(PrefsKeyFormat, User != null ? User.Id : 0); }
        }

        private void Load()
        {
            _viewed.Clear();
            _hasSaved = PlayerPrefs.HasKey(PrefsKey);
            if (!_hasSaved)
            {
                return;
            }

            foreach (var part in PlayerPrefs.GetString(PrefsKey, string.Empty).Split(','))
            {
                int id;
                if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    _viewed.Add(id);
                }
            }
        }

        private void Save()
        {
            PlayerPrefs.SetString(PrefsKey, string.Join(",", _viewed.Select(id => id.ToString(CultureInfo.InvariantCulture))));
            _hasSaved = true;
        }
    }
}
