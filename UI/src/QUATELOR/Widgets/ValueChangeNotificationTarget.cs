/*
 * Holds a UIWidget reference set in the inspector.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
	public class ValueChangeNotificationTarget : MonoBehaviour
	{
		public UIWidget Target;
	}
}
