/*
 * Empty component type, shown and hidden by RateUsSubScreenQuestionState.
 */
using UnityEngine;

namespace UI.NScreens
{
	public class RateUsSubScreenQuestionWidget : MonoBehaviour
	{

    }
}
