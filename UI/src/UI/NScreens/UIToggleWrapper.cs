/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class UIToggleWrapper : MonoBehaviour
    {

    }
}
