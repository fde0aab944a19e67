/*
 * Calls OnContentRefreshed on the NScrollView beside it on its third LateUpdate, then destroys
 * itself on the fourth.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
    public class NScrollViewStartResetPositionWorkaround : MonoBehaviour
    {
        private int _scrollViewPositionResetWorkaround = 2;

        private void LateUpdate()
        {
            if (_scrollViewPositionResetWorkaround < 0)
            {
                Destroy(this);
                return;
            }

            if (_scrollViewPositionResetWorkaround == 0)
            {
                GetComponent<NScrollView>().OnContentRefreshed();
            }

            _scrollViewPositionResetWorkaround--;
        }
    }
}
