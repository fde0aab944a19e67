/*
 * Builds three stacked unit sublists, combat, defense and civil, inside the scroll view's drag
 * widget, and refreshes them when shown. Reinit creates the sublists only the first time. ShowFor
 * uses the sublist fields, so Reinit must have run first. ShowFor resets the scroll to the top and
 * calls ShowFor on each sublist.
 */
using Client.Monitors;
using Core.Utilities.GameObject;
using QUATELOR.Common.Deprecated;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NMccScreen.Items;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Views
{
	public class ShipsListView : GameEventsMonoBehaviourMonitor
	{
		[SerializeField] private UIWidget _widgetToDrag;
		[SerializeField] private UIScrollView _scroll;

		private Transform _transformWidgetToDrag;
		private ShipsSublistItem _shipsSublistItemMilitary;
		private ShipsSublistItem _shipsSublistItemDefense;
		private ShipsSublistItem _shipsSublistItemCivil;
		/// <summary>
		/// Set after the first creation so later Reinit calls do not create duplicate sublists.
		/// </summary>
		private bool _isInitialized = false;

		public void Reinit()
		{
			Init();
			if (!_isInitialized)
			{
				NAnchorsSeterUtil.SetTopAnchor(_widgetToDrag, null, 1f);
				_transformWidgetToDrag = _widgetToDrag.transform;

				CreateSublists();
				_isInitialized = true;
			}
		}

		public void ShowFor()
		{
			_scroll.SetDragAmount(0f, 0f, false);

			_shipsSublistItemMilitary.ShowFor();
			_shipsSublistItemDefense.ShowFor();
			_shipsSublistItemCivil.ShowFor();
		}

		private void CreateSublists()
		{
			// ВОЕННЫЕ КОРАБЛИ
			_shipsSublistItemMilitary = CreateSublist(UnitParams.CategoryType.Combat);
			// Combat sits at the drag widget's top with no offset; defense and civil each hang
			// below the previous sublist's bottom with a 10-unit gap.
			NAnchorsSeterUtil.SetTopAnchor(_shipsSublistItemMilitary.WidgetOwn, _transformWidgetToDrag, 1f, 0);

			// ЩИТЫ И ОБОРОНА
			_shipsSublistItemDefense = CreateSublist(UnitParams.CategoryType.Defense);
			NAnchorsSeterUtil.SetTopAnchor(_shipsSublistItemDefense.WidgetOwn, _shipsSublistItemMilitary.TransformWidgetOwn, 0f, -10);

			// ГРАЖДАНСКИЕ КОРАБЛИ
			_shipsSublistItemCivil = CreateSublist(UnitParams.CategoryType.Civil);
			NAnchorsSeterUtil.SetTopAnchor(_shipsSublistItemCivil.WidgetOwn, _shipsSublistItemDefense.TransformWidgetOwn, 0f, -10);

			// The drag widget's bottom follows the civil sublist, 10 units lower, so the scroll
			// content height spans all three.
			NAnchorsSeterUtil.SetBottomAnchor(_widgetToDrag, _shipsSublistItemCivil.TransformWidgetOwn, 0f, -10);
		}

		private ShipsSublistItem CreateSublist(UnitParams.CategoryType unitType)
		{
			string widgetNamePath = "QUATELORScreens/MccScreen/WidgetShipsSublistItem";
			ShipsSublistItem shipsSublistItem = GameObjectUtilities.Create<ShipsSublistItem>(widgetNamePath, _widgetToDrag.gameObject);
			shipsSublistItem.Init(unitType);
			// Each sublist is stretched to the drag widget's left and right edges.
			NAnchorsSeterUtil.SetLeftRightAnchor(shipsSublistItem.WidgetOwn, _transformWidgetToDrag);

			return shipsSublistItem;
		}
	}
}
