/*
 * Switches an optional flag object on or off.
 */
using UnityEngine;

namespace UI.NWidgets.NMisc
{
	public class PresetButton : MonoBehaviour
	{
		public GameObject Flag;

		public void SetFlagActive(bool isActive)
		{
			if (Flag != null) Flag.SetActive(isActive);
		}

	}
}
