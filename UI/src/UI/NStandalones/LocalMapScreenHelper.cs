/*
 * Finds the power icon pivot: the base screen's pivot first, then a scene object named
 * PowerIconContainer. It returns null when neither exists.
 */
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.NStandalones
{
	public static class LocalMapScreenHelper
	{
		public static Transform SearchPowerIcon()
		{
			Transform iconPivot = null;
			var baseScreen = QUATELORSystem.Instance.FindScreen(ScreenType.Base) as NScreens.NLocalMapScreen.BaseScreen;
			if (baseScreen != null)
			{
				iconPivot = baseScreen.PowerIconPivot;
			}
			if (iconPivot == null)
			{
				var container = GameObject.Find("PowerIconContainer");
				iconPivot = container != null ? container.transform : null;
			}
			return iconPivot;
		}
	}
}
