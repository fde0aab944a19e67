/*
 * Fetches one page of league users or corporations from the game server and turns it into the row
 * list a league table shows. LoadFrom picks the request by the mode in the list params. The
 * asynchronous callback builds rows through ProcessEntities and CreateEntityInfo, replaces the
 * whole list, then raises RatingsUpdated. Rows are entity infos mixed with separator infos, so
 * list indexes are row indexes rather than league positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueEntityInfoProvider
    {
        private LeagueEntityListParams _leagueParams;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action RatingsUpdated = () => { };

        private List<LeagueEntityInfo> _entityInfos = new List<LeagueEntityInfo>();

        public LeagueEntityInfoProvider(LeagueEntityListParams leagueParams)
        {
            _leagueParams = leagueParams;
        }

        public List<LeagueEntityInfo> EntityInfos
        {
            get { return _entityInfos; }
        }

        public int InfoCount
        {
            get { return _entityInfos.Count; }
        }

        /// <summary>
        /// Each call requests a page of 500 starting at startIndex, and the response replaces the
        /// current rows instead of adding to them. A mode other than Users or Corporations sends no
        /// request.
        /// </summary>
        public void LoadFrom(int startIndex)
        {
            if (_leagueParams.Mode == LeagueType.Users)
            {
                LoadUsers(startIndex, 500);
            }
            else if (_leagueParams.Mode == LeagueType.Corporations)
            {
                LoadCorporations(startIndex, 500);
            }
        }

        public void Clear()
        {
            _entityInfos = new List<LeagueEntityInfo>();
        }

        public bool HasEntity(LeagueEntity entity)
        {
            return _entityInfos.Any(e => e.IsCurrent);
        }

        public LeagueEntityInfo GetEntityInfo(int ratingIndex)
        {
            return _entityInfos[ratingIndex];
        }

        /// <summary>
        /// Returns the row index of the first row marked current, with separator rows counted. It
        /// returns 0 when no row is current, which is the same value as the first row.
        /// </summary>
        public int GetMyPosition()
        {
            var entity = _entityInfos.FirstOrDefault(i => i.IsCurrent);
            if (entity != null)
            {
                return _entityInfos.IndexOf(entity);
            }

            return 0;
        }

        private void LoadUsers(int startIndex, int count)
        {
            GameClient.Instance.Commander.GetLeagueUsers(_leagueParams.League.Id, new PageInfo(startIndex, count), OnLeagueUsersLoaded);
        }

        private void LoadCorporations(int startIndex, int count)
        {
            GameClient.Instance.Commander.GetLeagueCorporations(_leagueParams.League.Id, new PageInfo(startIndex, count), OnLeagueCorporationsLoaded);
        }

        private void OnLeagueUsersLoaded(IList<LeagueUser> leagueUsers)
        {
            _entityInfos = ProcessEntities(leagueUsers.Cast<LeagueEntity>().ToList());
            RatingsUpdated();
        }

        private void OnLeagueCorporationsLoaded(IList<LeagueCorporation> leagueCorporations)
        {
            _entityInfos = ProcessEntities(leagueCorporations.Cast<LeagueEntity>().ToList());
            RatingsUpdated();
        }

        /// <summary>
        /// Walks the page in order, using the first entity's LeaguePosition as a counter and adding
        /// one after every entity. After an entity that brings the counter to 10 or to a multiple
        /// of 50, it inserts a separator row spanning counter+1 to the next multiple of 50. Example
        /// for a page starting at position 0: after the tenth entity the counter is 10, giving
        /// separator (11, 50); after the fiftieth, separator (51, 100).
        /// </summary>
        private List<LeagueEntityInfo> ProcessEntities(List<LeagueEntity> leagueEntities)
        {
            if (leagueEntities == null || leagueEntities.Count == 0)
            {
                return new List<LeagueEntityInfo>();
            }

            var entityInfoes = new List<LeagueEntityInfo>();

            var minIndex = leagueEntities[0].LeaguePosition;
            var index = minIndex;

            foreach (var leagueEntity in leagueEntities)
            {
                var entityInfo = CreateEntityInfo(leagueEntity);
                // An entity that is neither a user nor a corporation gets no row but still moves
                // the counter on.
                if (entityInfo != null)
                {
                    entityInfoes.Add(entityInfo);
                }

                // The break fires right after the last entity, so a page never ends with a
                // separator.
                index++;
                if (index == minIndex + leagueEntities.Count)
                {
                    break;
                }

                if (index == 10 || index % 50 == 0)
                {
                    var offset = (index / 50 + 1) * 50;
                    // Caps the separator's upper bound at the end of the loaded page. Example: for
                    // a 30-entry page from 0, the separator after 10 becomes (11, 30) instead of
                    // (11, 50).
                    offset = Mathf.Min(offset, minIndex + leagueEntities.Count);
                    var separatorInfo = new LeagueEntityInfo(index + 1, offset);
                    entityInfoes.Add(separatorInfo);
                }
            }

            return entityInfoes;
        }

        /// <summary>
        /// Picks the user or corporation constructor by runtime type; any other subtype yields
        /// null.
        /// </summary>
        private LeagueEntityInfo CreateEntityInfo(LeagueEntity source)
        {
            LeagueEntityInfo entityInfo = null;

            var user = source as LeagueUser;
            var corp = source as LeagueCorporation;

            if (user != null)
            {
                entityInfo = new LeagueEntityInfo(user, _leagueParams.MyEntity);
            }
            else if (corp != null)
            {
                entityInfo = new LeagueEntityInfo(corp, _leagueParams.MyEntity);
            }

            return entityInfo;
        }
    }
}
