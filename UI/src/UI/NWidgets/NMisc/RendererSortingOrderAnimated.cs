/*
 * Applies a serialized sorting order to this object's `Renderer`, also in edit mode.
 */
using UnityEngine;

namespace UI.NWidgets.NMisc
	{
	[ExecuteInEditMode]
	[RequireComponent(typeof(Renderer))]
	public class RendererSortingOrderAnimated : MonoBehaviour
		{
		[SerializeField]
		private int _sortingOrder;
		private int _cachedSortingOrder;

		private Renderer _renderer;
		/// <summary>
		/// Looked up lazily and cached; the lookup is retried while it stays null.
		/// </summary>
		private Renderer Renderer
			{
			get
				{
				if(_renderer == null)
					_renderer = GetComponent<Renderer>();
				return _renderer;
				}
			}

		[SerializeField]
		private bool _oneShot = true;

		private void Start()
			{
			if(Renderer != null)
				Renderer.sortingOrder = _sortingOrder;
			_cachedSortingOrder = _sortingOrder;
			}

		private void Update()
			{
			if(_oneShot)
				return;

			// Only a changed value is written back to the renderer.
			if(_sortingOrder == _cachedSortingOrder)
				return;

			if(Renderer != null)
				Renderer.sortingOrder = _sortingOrder;
			_cachedSortingOrder = _sortingOrder;
			}
		}
	}
