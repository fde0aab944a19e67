/*
 * Empty component with no behavior; it only marks a GameObject by being attached.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	public class EditSettingsForAnimationWidgetMarker : MonoBehaviour
	{
	    
	}
}
