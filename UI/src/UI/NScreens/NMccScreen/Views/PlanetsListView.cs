/*
 * Shows the user's planet as an item inside a scroll view and passes on bunker clicks and planet
 * selection. ShowFor resets the scroll, destroys existing items, creates an item for the client's
 * current planet and refreshes the highlight against UserPlanet. Items are chained by anchors: the
 * first to the drag widget, each later one to the item before it. The drag widget's right edge
 * follows the newest item.
 */
using System;
using System.Collections.Generic;
using Client.Monitors;
using Core.Utilities.GameObject;
using QUATELOR.Common.Deprecated;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using UI.NScreens.NMccScreen.Items;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Views
{
	public class PlanetsListView : GameEventsMonoBehaviourMonitor
	{
		/// <summary>
		/// Has no default and is called without a null check in PlanetSelectedHandler, so it must
		/// be assigned before any item is selected.
		/// </summary>
		public Action OnPlanetSelected;
		/// <summary>
		/// Defaults to a no-op and is handed to each item as it is created.
		/// </summary>
		public Action<UserPlanet> OnBunkerClicked = planet => { };

		[SerializeField] private UIScrollView _scroll;
		[SerializeField] private UIWidget _widgetToDrag;

		private Transform _transformWidgetToDrag;
		private readonly List<PlanetItem> _planetItems = new List<PlanetItem>();

		public void Reinit()
		{
			Init();
		}

		/// <summary>
		/// Reapplies the drag widget's top anchor and caches its transform, which AddPlanetItem
		/// uses to anchor the first item.
		/// </summary>
		protected void Init()
		{
			NAnchorsSeterUtil.SetTopAnchor(_widgetToDrag, null, 1f);
			_transformWidgetToDrag = _widgetToDrag.transform;
		}

		public void ShowFor()
		{
			Init();

			_scroll.SetDragAmount(0f, 0f, false);
			ClearPlanetItems();
			UpdateView();
			UpdatePlanetSelecting();
		}

		private void Update()
		{
			// Runs on every frame the property is set, and builds the item only while none exists.
			if (UserPlanet != null && _planetItems.Count == 0)
			{
				UpdateView();
			}
		}

		private void ClearPlanetItems()
		{
			foreach (PlanetItem planetItem in _planetItems)
			{
				UnityEngine.Object.Destroy(planetItem.gameObject);
			}
			// Emptying the list right away makes the next item anchor to the drag widget, even
			// though Unity destroys the objects later.
			_planetItems.Clear();
		}

		private void UpdateView()
		{
			AddPlanetItem(GameClient.Instance.User.Planets.Planet);
		}

		private void AddPlanetItem(UserPlanet userPlanet)
		{
			string widgetNamePath = "QUATELORScreens/MccScreen/WidgetPlanetItem";
			PlanetItem planetItem = GameObjectUtilities.Create<PlanetItem>(widgetNamePath, _widgetToDrag.gameObject);
			planetItem.OnBunkerClicked = OnBunkerClicked;
			planetItem.OnPlanetSelected = PlanetSelectedHandler;
			// The second argument marks the item as selected when its planet is UserPlanet.
			planetItem.Init(userPlanet, userPlanet == UserPlanet);

			// The first item anchors to the drag widget with offset 0; each later one anchors to
			// the previous item's widget with offset 1.
			NAnchorsSeterUtil.SetLeftAnchor(planetItem.WidgetOwn, _planetItems.Count == 0 ? _transformWidgetToDrag : _planetItems[_planetItems.Count - 1].TransformWidgetOwn,
				_planetItems.Count == 0 ? 0 : 1);
			// Moving the drag widget's right edge to the newest item makes the scrollable width
			// cover all items.
			NAnchorsSeterUtil.SetRightAnchor(_widgetToDrag, planetItem.transform);

			_planetItems.Add(planetItem);
		}

		private void UpdatePlanetSelecting()
		{
			foreach (PlanetItem planetItem in _planetItems)
			{
				planetItem.UpdateSelection(planetItem.UserPlanet == UserPlanet);
			}
		}

		private void PlanetSelectedHandler(UserPlanet userPlanet)
		{
			// The highlight is worked out again from UserPlanet for every item before listeners
			// are notified.
			Init();
			UpdatePlanetSelecting();
			OnPlanetSelected();
		}
	}
}
