/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
	public class MerryGoRoundWaypointWidget : MonoBehaviour
	{
	}
}
