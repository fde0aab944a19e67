/*
 * Loads the list of screen source entries from the embedded ScreenSettings file on Awake. Each
 * entry gives a screen's name and type, its visibility, its load-on-start setting and whether it
 * is destroyed on close.
 */
using System.Collections.Generic;
using GameSettings;
using UnityEngine;

namespace QUATELOR.Screens
{
	public class QUATELORSettings : MonoBehaviour
	{
		public enum ScreenVisibilityType
		{
			FullScreen = 0,
			TransparentBackground = 1,
			Partial = 2,
		}

		public enum LoadOnStartType
		{
			None = -1,
			Vl = 0,
			L = 1,
			N = 2,
			G = 3,
		}

		[System.Serializable]
		public class ScreenSource
		{
			public string Name;
			public bool DestroyOnClose;
			public LoadOnStartType LoadOnStart;
			public ScreenVisibilityType Visibility;
			public ScreenType Type;
		}

		public List<ScreenSource> Screens { get; private set; }

		private void Awake()
		{
			// Screens stays null until Awake has run, so readers must wait until after this
			// component has awoken.
			Screens = SettingsLoader.Load<List<ScreenSource>>("EmbeddedSettings/QUATELOR/ScreenSettings");
		}
	}
}
