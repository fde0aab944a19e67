/*
 * Each time the table repositions, the scroll view is told its content was refreshed so its bounds
 * follow the new layout.
 */
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens
{
	public class RefreshOnReposition : MonoBehaviour
	{
		[SerializeField]
		UITable _table;
		[SerializeField]
		NScrollView _scrollView;

		private void OnTableReposition()
		{
			_scrollView.OnContentRefreshed();
		}

		private void Start()
		{
			_table.onReposition += OnTableReposition;
		}
	}
}
