/*
 * Lays out its children, then resizes the parent widget (the shell) to fit them and moves the grid
 * down by the top offset. Children are counted as the active ones when hideInactive is set,
 * otherwise all of them. Width is cell width times items per line. Height is both offsets plus
 * rows times cell height. Each shell dimension is set only when neither of its two anchors has a
 * target.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace QUATELOR.Widgets.Grids
{
	public class NGridWidget : UIGrid
	{
		[SerializeField] 
		private int topOffset = 20;

		[SerializeField] 
		private int botOffset = 20;

		[SerializeField]
		private bool _ignoreLimit;

		private UIWidget _shellWidget;

		private UIWidget ShellWidget
		{
			get
			{
				if (_shellWidget == null)
				{
					// Needs a parent with a UIWidget; cached after the first lookup.
					_shellWidget = transform.parent.GetComponent<UIWidget>();
				}
				return _shellWidget;
			}
		}

		[ContextMenu("Force Reposition")]
		public override void Reposition()
		{
			base.Reposition();

			int count;
			if (hideInactive)
			{
				count = 0;
				foreach (Transform child in transform)
				{
					if (child.gameObject.activeSelf)
						count++;
				}
			}
			else
			{
				count = transform.childCount;
			}

			// _ignoreLimit gives one item per line; otherwise maxPerLine, or all children on one
			// line when it is 0 (at least 1, so the row division never divides by zero). E.g. 7
			// children with maxPerLine 3 give 3 cells of width and 3 rows.
			var itemsOnLine = _ignoreLimit ? 1 : (maxPerLine > 0 ? maxPerLine : Mathf.Max(count, 1));

			// NOTE: рассчёт ширины грида 
			int gridWidth = (int)cellWidth * itemsOnLine;

			// NOTE: рассчёт высоты грида 
			int rows = Mathf.CeilToInt((float)count / itemsOnLine);
			// The height is the offsets plus rows times cell height, e.g. 20+20+3*50 gives 190.
			int gridHeight = topOffset + botOffset + ((int)cellHeight * rows);

			if (ShellWidget.leftAnchor.target == null && ShellWidget.rightAnchor.target == null)
				ShellWidget.width = gridWidth;
			if (ShellWidget.topAnchor.target == null && ShellWidget.bottomAnchor.target == null)
				ShellWidget.height = gridHeight;

			// NOTE: смещение по горизонтали
			float offset = pivot == UIWidget.Pivot.TopLeft && ShellWidget.pivot == UIWidget.Pivot.Top ? -gridWidth / 2f : 0;
			// NOTE: смещение по вертикали
			transform.localPosition = new Vector3(offset, -topOffset, 0f);
		}
	}
}
