/*
 * Makes the column count follow the screen: maxPerLine is Screen.width divided by the rounded cell
 * width, recalculated at Start and whenever the width changes, e.g. 1080 / 200 gives 5.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
	public class NColumnsByWidthGrid : UIGrid
	{
		private int _cachedScreenWidth = -1;
		
		#region Unity Methods

		protected override void Start()
		{
			CalculateMaxPerLine();
			base.Start();
		}

		protected override void Update()
		{
			if (Screen.width != _cachedScreenWidth) CalculateMaxPerLine();
			base.Update();
		}

		#endregion

		private void CalculateMaxPerLine()
		{
			_cachedScreenWidth = Screen.width;
			var cWidth = Mathf.RoundToInt(cellWidth);
			maxPerLine = _cachedScreenWidth / cWidth;
		}
	}
}
