/*
 * Fills an NColumnsByWidthGrid with one prefab instance per data item and removes them again.
 * PopulateItems loads the prefab by path and handles each source in turn. It creates an instance,
 * adds it to the grid, resets its scale, tracks its component and calls Activate with the source.
 * ClearItems destroys every tracked instance. Populating again without clearing appends to what is
 * already there.
 */
using Core;
using Core.Resources.Dynamic;
using Core.Utilities.GameObject;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
	/// <summary>
	/// Generic helper to link grid to interface of data items.
	/// Not using prefab resource reference because it will by spawned inside scene.
	/// </summary>
	/// <typeparam name="TSource">Data</typeparam>
	/// <typeparam name="TComponent">Controller/Manager</typeparam>
	public class NColumnsByWidthGridBridge<TSource, TComponent> where TComponent : Component, NWrapContentBridge.IListItem<TSource>
	{
		private readonly NColumnsByWidthGrid _grid;
		private readonly string _resourcePath;
		private readonly List<TComponent> _populated;

		public NColumnsByWidthGridBridge(NColumnsByWidthGrid grid, string resourcePath)
		{
			_populated = new List<TComponent>();
			_grid = grid;
			_resourcePath = resourcePath;
		}

		public void PopulateItems(List<TSource> sources)
		{
			MainApplication app = MainApplication.Instance;
			MainResources resources = app.MainResources;
			var prefab = MainResources.GetResourceDirectStatic<GameObject>(_resourcePath);

			foreach (TSource source in sources)
			{
				var go = GameObjectUtilities.Instantiate(prefab);
				_grid.AddChild(go.transform);
				// Only flags the grid, so layout happens once on its next update rather than once
				// per item.
				_grid.repositionNow = true;
				go.transform.localScale = Vector3.one;
				var element = go.GetComponent<TComponent>();
				_populated.Add(element);
				element.Activate(source);
			}
		}

		public void ClearItems()
		{
			// Destroy takes effect at the end of the frame, so the instances stay in the grid
			// until then; the list itself is emptied at once.
			while (_populated.Count > 0)
			{
				var instance = _populated[0].gameObject;
				_populated.RemoveAt(0);
				Object.Destroy(instance);
			}
		}
	}
}
