/*
 * Shows resource items the user can use to cover the gap between the required resources and the
 * planet's current resources, with one tab for each of three resource types. ActivateContents
 * resets the cached state and sets up the tabs. It then runs Refresh, which builds a red lack
 * widget for each resource type that is short, and calls Setup to fill the wrap list for the
 * selected tab. ScreenUpdate keeps calling Refresh until nothing is lacking. At that point Refresh
 * sets _hasAll and navigates back. A used item reports through OnItemUsedResult, which adjusts
 * counts and then repositions the table, refreshes, or rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using QUATELOR.Widgets.WrapContent;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NShopScreen;
using UnityEngine;
using QUATELOR.Common.Helpers.NConstants;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NResourcesContextUseScreen
{
	public class NResourcesContextUseScreen : QUATELORScreen
	{
		/// <summary>
		/// Shared by the three tabs; the same group name is used to switch the selection, read it,
		/// and subscribe to changes.
		/// </summary>
		private const string TabGroupName = "ContextRssTabGroup";

		[SerializeField]
		private UITable _lackResourcesWidgetTable;

		[SerializeField]
		private GameObject _lackOfResourcesWidget;

		[SerializeField]
		private NFixedWrapContent _listWrapper;

		[SerializeField]
		private UIScrollView _scrollView;

		[SerializeField]
		private NTable _itemsTable;

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private CommonIconWidget _icon;

		[SerializeField]
		private NAnimatedTab TabMetal;

		[SerializeField]
		private NAnimatedTab TabPoly;

		[SerializeField]
		private NAnimatedTab TabAm;

		private NResourcesContextUseScreenParameters _cachedScreenParameters;

		/// <summary>
		/// Planet resources as of the last full Refresh. Null forces the next Refresh to recompute
		/// instead of returning early.
		/// </summary>
		private Resources? _cachedUserResources;

		private Resources _requiredResources;

		/// <summary>
		/// Set once no resource is lacking. It stops ScreenUpdate from refreshing and keeps Refresh
		/// from calling Back a second time.
		/// </summary>
		private bool _hasAll;

		/// <summary>
		/// Holds at most one lack widget per resource type. Refresh adds and destroys entries so
		/// that it matches the types that are currently short.
		/// </summary>
		private readonly Dictionary<Resources.Type, NLackResourcesWidget> _lackResourcesWidgets = new Dictionary<Resources.Type, NLackResourcesWidget>();

		private List<ItemStack> _data = new List<ItemStack>();

		public override ScreenType ScreenType => ScreenType.ResourcesContext;

		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			base.ActivateContents(parameters);
			// Clearing the cache keeps Refresh from being skipped by an equality match left over
			// from an earlier showing of the screen.
			_cachedUserResources = null;
			_hasAll = false;
			ClearLackWidgets();
			_cachedScreenParameters = (NResourcesContextUseScreenParameters)parameters;
			_requiredResources = _cachedScreenParameters.RequiredResources;
			TabPoly.Id = (int)Resources.Type.Polymer;
			TabPoly.IconId = CommonUIHelpers.GetIconResource(Resources.Type.Polymer, CommonUIHelpers.SizeChart.M);
			TabMetal.Id = (int)Resources.Type.Metal;
			TabMetal.IconId = CommonUIHelpers.GetIconResource(Resources.Type.Metal, CommonUIHelpers.SizeChart.M);
			TabAm.Id = (int)Resources.Type.AM;
			TabAm.IconId = CommonUIHelpers.GetIconResource(Resources.Type.AM, CommonUIHelpers.SizeChart.M);
			// With no requested type, Refresh(true) selects the first lacking type. Otherwise the
			// requested tab is selected after the lack widgets are built.
			if (!_cachedScreenParameters.RequiredResourceType.HasValue)
			{
				Refresh(true);
			}
			else
			{
				Refresh(false);
				NAnimatedTab.SwitchGroupTabToId(TabGroupName, (int)_cachedScreenParameters.RequiredResourceType.Value, true);
			}
			// Reads the tab selection only after either branch has switched it, so the list
			// matches the visible tab.
			Setup((Resources.Type)NAnimatedTab.GetSelectedIdInGroup(TabGroupName));
			_icon.SetupFromAtlas(_cachedScreenParameters.SpriteName);
		}

		/// <summary>
		/// The id can be cast directly because ActivateContents sets each tab Id to its
		/// Resources.Type value.
		/// </summary>
		private void OnTabChanged(int id, bool isSelected)
		{
			Setup((Resources.Type)id);
		}

		public void Setup(Resources.Type resourceType)
		{
			_data.Clear();
			_title.text = _cachedScreenParameters.Title;
			// Required minus current, so a positive value is a shortage and a negative value is a
			// surplus.
			Resources reqResources = _requiredResources - GameClient.Instance.PlanetProvider.UserPlanet.Resources;
			List<ItemStack> items = InventoryHelper.GetResourceItemsOfType(new List<Resources.Type> { resourceType }, InventoryHelper.ItemsFrom.All, false);
			// Keeps items whose single-use amount exceeds the gap, plus any the user owns.
			// Example: need 500 metal and have 200, so the gap is 300; an item giving 400 is kept
			// at count 0, while one giving 100 is kept only if owned.
			_data = items
				.Where(itemStack => itemStack.Params.Resources.GetValue(resourceType) > Math.Abs(reqResources.GetValue(resourceType)) || itemStack.Count > 0)
				.ToList();
			// When no item passes the filter, the largest one is shown so the list is not empty.
			// If there are no items of this type at all, the list stays empty.
			if (_data.Count <= 0)
			{
				ItemStack biggest = items.OrderByDescending(itemStack => itemStack.Params.Resources.GetValue(resourceType)).FirstOrDefault();
				if (biggest != null)
				{
					_data.Add(biggest);
				}
			}
			// Clamped to 0 for an empty list. OnRenderItem hides rows outside _data, so index 0
			// then shows nothing.
			int maxIndex = Math.Max(_data.Count - 1, 0);
			// Removing before adding leaves exactly one subscription however often Setup runs.
			_listWrapper.onInitializeItem -= OnRenderItem;
			_listWrapper.onInitializeItem += OnRenderItem;
			_listWrapper.MaxIndex = maxIndex;
			_listWrapper.Init();
			_scrollView.ResetPosition();
		}

		protected override void ScreenUpdate()
		{
			base.ScreenUpdate();
			if (_hasAll)
			{
				return;
			}
			Refresh(false);
		}

		private void Refresh(bool setToggleToFirstReq = false)
		{
			// Skips all work while planet resources equal the last seen value.
			if (_cachedUserResources.HasValue && _cachedUserResources.Value.Equals(GameClient.Instance.PlanetProvider.UserPlanet.Resources))
			{
				return;
			}
			_cachedUserResources = GameClient.Instance.PlanetProvider.UserPlanet.Resources;
			bool lacksAny = false;
			Resources lack = _requiredResources - GameClient.Instance.PlanetProvider.UserPlanet.Resources;
			foreach (Resources.Type type in Enum.GetValues(typeof(Resources.Type)))
			{
				double value = lack.GetValue(type);
				// A type that is no longer short has its widget destroyed immediately, so the
				// Reposition below sees only the current children.
				if (value <= 0d)
				{
					if (_lackResourcesWidgets.ContainsKey(type))
					{
						GameObject widgetObject = _lackResourcesWidgets[type].gameObject;
						NGUITools.DestroyImmediate(widgetObject);
						_lackResourcesWidgets.Remove(type);
					}
					continue;
				}
				// Only the first lacking type in enum order gets the tab switch.
				if (setToggleToFirstReq && !lacksAny)
				{
					NAnimatedTab.SwitchGroupTabToId(TabGroupName, (int)type, false);
				}
				lacksAny = true;
				if (_lackResourcesWidgets.ContainsKey(type))
				{
					_lackResourcesWidgets[type].Setup(value, ColourCode.TextRed, true);
				}
				else
				{
					AddLackResourcesWidget(type, value);
				}
			}
			_lackResourcesWidgetTable.Reposition();
			// Still short, or already done: the screen stays open.
			if (lacksAny || _hasAll)
			{
				return;
			}
			if (setToggleToFirstReq)
			{
				NAnimatedTab.SwitchGroupTabToId(TabGroupName, (int)Resources.Type.Polymer, true);
			}
			// Every requirement is met. The flag is set before Back so later updates stop.
			_hasAll = true;
			_cachedUserResources = null;
			QUATELORSystem.Instance.Back();
		}

		protected override void ScreenShowStarted()
		{
			base.ScreenShowStarted();
			NAnimatedTab.SubscribeToStateChange(TabGroupName, OnTabChanged);
			_listWrapper.onInitializeItem -= OnRenderItem;
			_listWrapper.onInitializeItem += OnRenderItem;
		}

		protected override void ScreenHideStarted()
		{
			NAnimatedTab.UnsubscribeToStateChange(TabGroupName, OnTabChanged);
			_listWrapper.onInitializeItem -= OnRenderItem;
			base.ScreenHideStarted();
		}

		/// <summary>
		/// realIndex comes from the wrap content. Rows beyond _data are deactivated instead of
		/// bound.
		/// </summary>
		private void OnRenderItem(GameObject go, int wrapIndex, int realIndex)
		{
			bool isVisible = realIndex >= 0 && realIndex < _data.Count;
			go.SetActive(isVisible);
			if (!isVisible)
			{
				return;
			}
			NContextUseListItem listItem = go.GetComponent<NContextUseListItem>();
			listItem.Init(_data[realIndex], realIndex == _data.Count - 1, OnItemUsed, realIndex);
		}

		private void OnItemUsed(ItemStack data, NContextUseListItem item, bool fromInvetory)
		{
			// Uses the item against the Target from the screen parameters. The result arrives
			// through the callback.
			InventoryHelper.UseItem(data.Params, result => OnItemUsedResult(result, data, item, fromInvetory), _cachedScreenParameters.Target);
		}

		private void OnItemUsedResult(bool isSuccess, ItemStack itemStack, NContextUseListItem item, bool fromInventory)
		{
			if (!isSuccess)
			{
				return;
			}
			// Only the selected tab's resource type is checked for a surplus.
			Resources.Type selectedType = (Resources.Type)NAnimatedTab.GetSelectedIdInGroup(TabGroupName);
			double current = GameClient.Instance.PlanetProvider.UserPlanet.Resources.GetValue(selectedType);
			// Example: required 500 metal, current 650, so surplus is 150 and the branch below
			// calls Refresh(true).
			double surplus = current - _requiredResources.GetValue(selectedType);
			// Lowers the local count so the row redraws without waiting for a full reload.
			itemStack.Count--;
			item.CallUpdateView();
			// For inventory items, an emptied stack is removed from the list. While any rows
			// remain, only the table is repositioned. MaxIndex can become -1 when the last row is
			// removed; that case falls through to the checks below.
			if (fromInventory)
			{
				if (itemStack.Count <= 0)
				{
					int index = _data.IndexOf(itemStack);
					if (index >= 0)
					{
						_data.RemoveAt(index);
					}
					_listWrapper.MaxIndex = _data.Count - 1;
				}
				if (_data.Count > 0)
				{
					_itemsTable.Reposition();
					return;
				}
			}
			// Refresh(true) may close the screen when nothing is lacking; otherwise the list is
			// rebuilt for the same tab.
			if (surplus > 0d)
			{
				Refresh(true);
			}
			else
			{
				Setup(selectedType);
			}
		}

		/// <summary>
		/// Destroys every child of the table, including any not tracked in the dictionary, then
		/// empties the dictionary.
		/// </summary>
		private void ClearLackWidgets()
		{
			while (_lackResourcesWidgetTable.transform.childCount > 0)
			{
				NGUITools.Destroy(_lackResourcesWidgetTable.transform.GetChild(0).gameObject);
			}
			_lackResourcesWidgets.Clear();
		}

		/// <summary>
		/// Instantiates the prefab under the table and registers it before setting it up, so
		/// Refresh can later update or destroy it by type.
		/// </summary>
		private void AddLackResourcesWidget(Resources.Type resourceType, double value)
		{
			GameObject widgetObject = NGUITools.AddChild(_lackResourcesWidgetTable.gameObject, _lackOfResourcesWidget);
			NLackResourcesWidget widget = widgetObject.GetComponent<NLackResourcesWidget>();
			_lackResourcesWidgets.Add(resourceType, widget);
			widget.Setup(resourceType, value, ColourCode.TextRed, true);
		}
	}

	/// <summary>
	/// Inputs for the screen. RequiredResourceType preselects a tab, and Target is passed on to
	/// item use.
	/// </summary>
	public class NResourcesContextUseScreenParameters : BaseScreenParameters
	{
		public Resources.Type? RequiredResourceType;

		public Resources RequiredResources;

		public readonly string Title;

		public readonly string SpriteName;

		public readonly ItemTarget Target;

		public NResourcesContextUseScreenParameters(Resources requiredResources, string title, string spriteName, ItemTarget target, Resources.Type? requiredResourceType = null)
		{
			RequiredResources = requiredResources;
			Title = title;
			SpriteName = spriteName;
			RequiredResourceType = requiredResourceType;
			Target = target;
		}
	}
}
