/*
 * Hands each configured drag scroll view to the rally slot lists controller, so the controller can
 * set up dragging for each of them against the same vertical scroll view.
 */
using System.Collections.Generic;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    public class MultiDragController : MonoBehaviour
    {
        [SerializeField] private List<MultiDragScrollView> _draggers;

        public void Setup(RallySlotListsController listsController, NScrollView verticalScrollView)
        {
            _draggers.ForEach(d =>
            {
                listsController.SetupDragger(d, verticalScrollView);
            });
        }
    }
}
