/*
 * Scene component pairing a wrap content with its scroll view, read by NWrapContentBridge.
 */
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent
{
    public class NWrapContentContext : MonoBehaviour
    {
        public NWrapContent WrapContent;
        public NScrollView ScrollView;
    }
}
