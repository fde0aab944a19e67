/*
 * Base for lists that build items from prefab paths, recycle them through a per-path pool and keep
 * them in creation order. CreateItem takes a pooled instance for the path or creates a new one. It
 * parents the item into the container (UIGrid, UITable or plain transform), names it by a running
 * index and anchors it left-right to SidesAnchor. Clear calls Release on every live item, moves
 * each into the pool under the path it came from, resets the index and calls the subclass's
 * OnClear.
 */
using System.Collections.Generic;
using Core;
using Core.Resources.Dynamic;
using SA.Common;
using QUATELOR.Common;
using QUATELOR.Common.Deprecated;
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
	public abstract class NBaseAutoResizableVerticalList : MonoBehaviour
	{
		public Transform SidesAnchor;
		
		/// <summary>
		/// Idle items per prefab path; filled only by Clear and drained by CreateItem.
		/// </summary>
		private readonly Dictionary<string, List<NBaseListItem>> _pool = new Dictionary<string, List<NBaseListItem>>();
		/// <summary>
		/// Live items mapped to the prefab path they were created from, so Clear can return each to
		/// the right pool list.
		/// </summary>
		private readonly Dictionary<NBaseListItem, string> _items = new Dictionary<NBaseListItem, string>();
		private UIWidgetContainer _container;

		protected UIWidgetContainer Container
		{
			// Cached once found; on first access a UIGrid or UITable is switched to alphabetic
			// sorting, which the index-based item names rely on. If no container component exists,
			// the cache stays null and the lookup repeats on every access.
			get
			{
				if (_container != null)
				{
					return _container;
				}

				_container = GetComponent<UIWidgetContainer>();
				var grid = _container as UIGrid;
				if (grid != null)
				{
					grid.sorting = UIGrid.Sorting.Alphabetic;
					return _container;
				}
				
				var table = _container as UITable;
				if (table != null)
				{
					table.sorting = UITable.Sorting.Alphabetic;
					return _container;
				}
				
				return _container;
			}
		}

		/// <summary>
		/// Running counter used for item names; reset only by Clear.
		/// </summary>
		private int _index;
		public void Clear()
		{
			_index = 0;
			foreach (var pair in _items)
			{
				var item = pair.Key;
				// Whatever state Release leaves the item in, CreateItem calls SetActive(true) on
				// it when reusing it.
				item.Release();
				
				List<NBaseListItem> pooled;
				if (_pool.TryGetValue(pair.Value, out pooled))
				{
					pooled.Add(item);
					continue;
				}
				
				var newPooled = new List<NBaseListItem> {item};
				_pool.Add(pair.Value, newPooled);
			}
			// Emptied after the loop because the dictionary cannot change while it is being
			// enumerated.
			_items.Clear();
			OnClear();
		}

		protected NBaseListItem CreateItem(string pathToPrefab)
		{
			Transform newItem = null;
			// Get from pool
			if (_pool.Count > 0)
			{
				// Takes the first idle instance pooled under this exact path; items pooled under
				// other paths are never used for it.
				var pooled = _pool.GetValueOrDefault(pathToPrefab);
				if (pooled != null && pooled.Count > 0)
				{
					newItem = pooled[0].transform;
					pooled.RemoveAt(0);
				}
			}
			
			// Create New
			if (newItem == null)
			{
				GameObject go = MainApplication.Instance.MainResources.GetAndCreate(pathToPrefab).Instance;
				newItem = go.GetComponent<Transform>();
			}
			
			newItem.gameObject.SetActive(true);
			// reorder item
			var grid = Container as UIGrid;
			if (grid != null)
			{
				// Grids add the child themselves; a table gets the child and a reposition request
				// for its next update.
				grid.AddChild(newItem);
			}
			else
			{
				var table = Container as UITable;
				if (table != null)
				{
					newItem.SetParent(table.transform);
					table.repositionNow = true;
				}
				else
				{
					newItem.SetParent(Container.transform);
				}
			}
			// SetParent keeps world scale by default, so local scale is reset to the prefab's unit
			// scale.
			newItem.localScale = Vector3.one;

			var result = newItem.GetComponent<NBaseListItem>();
			_items.Add(result, pathToPrefab);

			// The name is the running index, which gives the alphabetic order. It resets only in
			// Clear, and is zero-padded to the full width of an int so the text order matches the
			// numeric one.
			newItem.name = _index.ToString("D10") + "_item";
			_index++;
			
			// Without SidesAnchor, the list's own transform becomes the anchor if it has a
			// UIWidget, and that choice is stored; otherwise the item is returned unanchored with
			// a warning.
			if (SidesAnchor == null)
			{
				if (transform.GetComponent<UIWidget>() == null)
				{
					uLogger.Log("NBaseAutoResizableList does not have an anchoring item. Name: " + transform.name, uLogLevel.Warning);
					return result;
				}
				SidesAnchor = transform;
			}
			NAnchorsSeterUtil.SetLeftRightAnchor(newItem.GetComponent<UIRect>(), SidesAnchor);
			return result;
		}
		/// <summary>
		/// Called at the end of Clear, after items are pooled and the index reset.
		/// </summary>
		protected abstract void OnClear();
	}
}
