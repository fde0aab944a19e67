/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent
{
    public class WrapScrollBar : MonoBehaviour
    {
    }
}
