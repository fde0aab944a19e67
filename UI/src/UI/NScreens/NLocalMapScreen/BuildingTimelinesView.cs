/*
 * Shows a building's running process timelines as rows of a table, and sometimes adds an offer
 * button to the same table. Row views are pooled in a list: they are created the first time they
 * are needed, hidden between refreshes rather than destroyed, and deinitialized only when this
 * view is. On activation the view rebuilds its rows from the view model. It then triggers the view
 * model's free action for each timeline whose remaining time can be skipped at no cost, and
 * decides whether the offer button should show. After that, view model events rebuild the rows or
 * toggle the button.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
    public class BuildingTimelinesView : ViewBase<BuildingTimelinesViewModel, BuildingTimelinesViewParams>
    {
        [SerializeField] private GameObject _timelineViewPrefab;
        [SerializeField] private NTableWrapper _tableWrapper;
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private GameObject _buttonGoOffer;
        /// <summary>
        /// Pool of row views; entry i showed timeline i on the last refresh, and entries past the
        /// current timeline count stay inactive and hidden.
        /// </summary>
        private readonly List<BuildingTimelineView> _timelineViews = new List<BuildingTimelineView>();
        /// <summary>
        /// Holds the single offer button instance; the null checks in ShowOfferButton and
        /// HideOfferButton keep a second one from being added.
        /// </summary>
        private GameObject _buttonOffer;

        #region ViewBase<BaseViewModel, BaseViewParams> implementation

        protected override void OnInitialized()
        {
        }

        protected override void OnDeinitialized()
        {
            // Every pooled row is deinitialized, including rows that are currently hidden.
            this._timelineViews.ForEach(delegate(BuildingTimelineView view) { view.Deinitialize(); });
        }

        protected override void OnActivated(bool instantly)
        {
            // Rows are rebuilt before the free actions run. Refresh may hide the whole view, but
            // the loop below still runs whenever Timelines is not null.
            this.Refresh();
            if (this.ViewModel.Timelines != null)
            {
                for (int index = 0; index < this.ViewModel.Timelines.Count; index++)
                {
                    // Free timelines are completed without the player pressing anything.
                    if (this.AvailableForFree(index))
                    {
                        this.ViewModel.OnFreeButtonClick(index);
                    }
                }

                // The offer appears only when exactly one process runs, it is neither production
                // nor construction, and the building is one whose offer click acts: a unit factory
                // or the tech developer.
                if (this.ViewModel.Timelines.Count == 1
                    && this.ViewModel.Timelines[0].ProcessType !=
                    BuildingUIHelper.ProcessType.UnitProduction
                    && this.ViewModel.Timelines[0].ProcessType != BuildingUIHelper.ProcessType.Construction
                    && this.ViewModel.Timelines[0].ProcessType != BuildingUIHelper.ProcessType.Idle
                    && (this.ViewModel.ViewParams.Specialization == GameParameters.BuildingParams.SpecializationType.UnitsFactory
                        || this.ViewModel.ViewParams.Specialization == GameParameters.BuildingParams.SpecializationType.CrateUnitsFactory
                        || this.ViewModel.ViewParams.Specialization == GameParameters.BuildingParams.SpecializationType
                            .TechDeveloper))
                {
                    this.ShowOfferButton();
                }
                else
                {
                    this.HideOfferButton();
                }
            }
        }

        /// <summary>
        /// Only construction, checked against the Buildings category, and research, checked against
        /// the Tech category, can be free; any other process type returns false. Remaining time is
        /// rounded up to whole seconds, so 12.3 s is passed as 13.
        /// </summary>
        private bool AvailableForFree(int indexTimeLine)
        {
            if (this.ViewModel.Timelines[indexTimeLine].ProcessType == BuildingUIHelper.ProcessType.Construction)
            {
                if (GameParameters.GameParams.Instance.SpeedUpParams.CanTimeCostFree(
                        GameParameters.SpeedUpParams.Sufs.Buildings.ToString(),
                        (int) Math.Ceiling(this.ViewModel.Timelines[indexTimeLine].ActionEntity.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            if (this.ViewModel.Timelines[indexTimeLine].ProcessType == BuildingUIHelper.ProcessType.Research)
            {
                if (GameParameters.GameParams.Instance.SpeedUpParams.CanTimeCostFree(
                        GameParameters.SpeedUpParams.Sufs.Tech.ToString(),
                        (int) Math.Ceiling(this.ViewModel.Timelines[indexTimeLine].ActionEntity.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rows are deactivated but their GameObjects are left active; the next Refresh hides the
        /// ones it does not reuse.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            this.HideOfferButton();
            this._timelineViews.ForEach(delegate(BuildingTimelineView view) { view.Deactivate(true); });
        }

        /// <summary>
        /// Unsubscribe must remove exactly these three handlers, or the view model keeps calling
        /// into this view after it is unbound.
        /// </summary>
        protected override void Subscribe()
        {
            this.ViewModel.OnTimelinesChanged += this.TimelinesChanged;
            this.ViewModel.OnShowOfferButton += this.ShowOfferButton;
            this.ViewModel.OnHideOfferButton += this.HideOfferButton;
        }

        protected override void Unsubscribe()
        {
            this.ViewModel.OnTimelinesChanged -= this.TimelinesChanged;
            this.ViewModel.OnShowOfferButton -= this.ShowOfferButton;
            this.ViewModel.OnHideOfferButton -= this.HideOfferButton;
        }

        #endregion

        private void Refresh()
        {
            // With nothing to show, the whole view is hidden and its rows deactivated, and no rows
            // are rebuilt.
            if (!this.ViewModel.HasActiveTimelinesOrProcessSlots)
            {
                this.Hide();
                return;
            }

            this.Show();

            // All pooled rows are reset first. If the building had three timelines and now has
            // two, the third row stays inactive and hidden.
            this._timelineViews.ForEach(
                delegate(BuildingTimelineView view)
                {
                    view.Deactivate(true);
                    view.gameObject.SetActive(false);
                });

            int index = 0;
            foreach (BuildingUIHelper.SpecializationTimelineInfo timeline in this.ViewModel.Timelines)
            {
                // Timeline i is always shown in pool entry i.
                BuildingTimelineView view = this.GetTimelineView(index);
                view.Activate(new BuildingTimelineViewParams(timeline), false);
                view.gameObject.SetActive(true);

                index++;
            }

            // The table is laid out again only after every row is active, and then the scroll view
            // is told its content changed so it can adjust.
            this._tableWrapper.RefreshWithTable();
            this._scrollView.OnContentRefreshed(null);
        }

        private void ShowOfferButton()
        {
            if (this._buttonOffer == null)
            {
                // The button is placed under the same table container as the rows, so the table
                // lays it out with them.
                this._buttonOffer = NGUITools.AddChild(this._tableWrapper.Container.gameObject, this._buttonGoOffer);
                this._buttonOffer.GetComponent<NBaseButton>().onClick.AddIfNotPresent(this.ViewModel.OnClickButtonOfferActivateSecondLine);
                // The building is looked up by id so the button can be set up with that building's
                // specialization.
                Building building = GameClient.Instance.PlanetProvider.UserPlanet.GetBuilding(this.ViewModel.ViewParams.BuildingId);
                this._buttonOffer.GetComponent<BuildingMenuButtonOfferActivateSecondLine>().Setup(building.Params.Specialization);
                this._tableWrapper.RefreshWithTable();
            }
        }

        private void HideOfferButton()
        {
            if (this._buttonOffer != null)
            {
                // The click listener is removed before the button is destroyed. The field is not
                // reset; after destruction, Unity's overloaded null comparison makes it read as
                // null, which lets ShowOfferButton create a new button.
                this._buttonOffer.GetComponent<NBaseButton>().onClick.RemoveIfPresent(this.ViewModel.OnClickButtonOfferActivateSecondLine);
                Destroy(this._buttonOffer);
                this._tableWrapper.RefreshWithTable();
            }
        }

        private void Show()
        {
            this.gameObject.SetActive(true);
        }

        private void Hide()
        {
            this.gameObject.SetActive(false);
            // Unlike OnDeactivated, this hides the whole view as well as deactivating the rows.
            this._timelineViews.ForEach(delegate(BuildingTimelineView view) { view.Deactivate(true); });
        }

        private void TimelinesChanged()
        {
            this.Refresh();
        }

        /// <summary>
        /// An existing entry is reused and initialized again if it was deinitialized. Otherwise the
        /// prefab is instantiated under the table container and appended to the pool. Because
        /// Refresh asks for indices 0 to n-1 in order, the pool grows one entry at a time, and each
        /// list position matches its index.
        /// </summary>
        private BuildingTimelineView GetTimelineView(int index)
        {
            if (this._timelineViews.Count > index)
            {
                BuildingTimelineView viewByIndex = this._timelineViews[index];

                if (!viewByIndex.IsInitialized)
                {
                    viewByIndex.Initialize();
                }

                return viewByIndex;
            }
            else
            {
                GameObject viewObject = NGUITools.AddChild(this._tableWrapper.Container.gameObject, this._timelineViewPrefab);
                BuildingTimelineView view = viewObject.GetComponent<BuildingTimelineView>();
                view.Initialize();
                this._timelineViews.Add(view);

                return view;
            }
        }
    }
}
