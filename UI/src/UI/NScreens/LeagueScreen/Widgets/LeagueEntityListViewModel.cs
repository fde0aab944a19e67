/*
 * Exposes a league ranking list to LeagueEntityList through a LeagueEntityInfoProvider created on
 * each activation. It maps list positions to entity indices, skipping the three top entries when a
 * top league's data starts at rank zero. It loads either from the top or from a window ahead of
 * the user's own position. When the provider reports new ratings, it picks the index to center on
 * and raises EntityListUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueEntityListViewModel : ViewModelBase<LeagueEntityListParams>
    {
        private LeagueEntityInfoProvider _provider;

        /// <summary>
        /// Chooses between centering on the user's entry and centering on index 0 when ratings
        /// arrive.
        /// </summary>
        private bool _centeringOnEntity;

        public event Action EntityListUpdated = () => { };

        public bool LoadCompleted { get; private set; }
        public int CenteringIndex { get; private set; }

        public bool HasRatings => _provider.InfoCount > 0;
        /// <summary>
        /// More than three entries means rows exist beyond the top three.
        /// </summary>
        public bool HasListItems => _provider.InfoCount > 3;
        /// <summary>
        /// A first loaded entry with Rating 0 marks the data as starting from the top.
        /// </summary>
        public bool TopRatingsLoaded => HasRatings && _provider.GetEntityInfo(0).Rating == 0;

        public bool HasMyEntity => ViewParams.MyEntity != null;
        public bool MyEntityInCurrentLeague => HasMyEntity && ViewParams.MyEntity.LeagueId == ViewParams.League.Id;
        /// <summary>
        /// Positions 0 to 2 are the top three shown in the separate widget.
        /// </summary>
        public bool MyEntityInTop => HasMyEntity && MyEntityInCurrentLeague && ViewParams.MyEntity.LeaguePosition < 3;

        public bool IsTopLeague => LeagueSettings.TopLeagues.Contains((LeagueLevel)ViewParams.League.Id);

        // if league has top, skip 3 top league entities on WrapContent
        public int DisplayOffset => IsTopLeague && TopRatingsLoaded ? 3 : 0;

        /// <summary>
        /// Example: 10 entries with offset 3 gives 6, the last list position; no entries gives -1.
        /// </summary>
        public int MaxContentIndex => _provider.InfoCount - DisplayOffset - 1;
        /// <summary>
        /// Entries in the top three center on 0; otherwise the provider position is shifted by the
        /// offset and clamped at 0.
        /// </summary>
        public int MyEntityRealIndex => MyEntityInTop ? 0 : Math.Max(_provider.GetMyPosition() - DisplayOffset, 0);

        public List<LeagueEntityInfo> TopEntities => _provider.EntityInfos.Take(3).ToList();

        public bool MyEntityLoaded
        {
            get
            {
                // The top three are visible whenever top data is loaded, even if the provider
                // lacks the entry.
                if (MyEntityInTop && TopRatingsLoaded)
                {
                    return true;
                }
                return _provider.HasEntity(ViewParams.MyEntity);
            }
        }

        public void LoadTop()
        {
            LoadCompleted = false;
            _centeringOnEntity = false;
            _provider.LoadFrom(0);
        }

        /// <summary>
        /// Without an entry in this league, or with one in the top three, this behaves like
        /// LoadTop.
        /// </summary>
        public void LoadMyPosition()
        {
            if (!HasMyEntity || !MyEntityInCurrentLeague || MyEntityInTop)
            {
                LoadTop();
                return;
            }

            LoadCompleted = false;
            _centeringOnEntity = true;

            var entityPos = ViewParams.MyEntity.LeaguePosition;
            // Starts 250 ranks earlier, e.g. position 1000 loads from 750 and position 100 from 0.
            var loadFrom = Math.Max(entityPos - 250, 0);
            _provider.LoadFrom(loadFrom);
        }

        public LeagueEntityInfo GetEntityInfo(int realindex) => _provider.GetEntityInfo(realindex + DisplayOffset);

        protected override void OnActivated()
        {
            base.OnActivated();

            // A new provider per activation; the old one was cleared on deactivation.
            _provider = new LeagueEntityInfoProvider(ViewParams);
            _provider.RatingsUpdated += OnRatingsUpdated;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            LoadCompleted = false;
            _provider.Clear();
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            // Guarded because the provider exists only after the first activation.
            if (_provider != null)
            {
                _provider.RatingsUpdated -= OnRatingsUpdated;
            }
        }

        private void OnRatingsUpdated()
        {
            LoadCompleted = true;
            // Resets to 0 unless the last request was LoadMyPosition.
            CenteringIndex = 0;
            if (_centeringOnEntity)
            {
                CenteringIndex = MyEntityRealIndex;
            }
            EntityListUpdated.Invoke();
        }
    }
}
