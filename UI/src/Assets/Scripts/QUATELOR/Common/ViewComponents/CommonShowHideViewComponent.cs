/*
 * Concrete show/hide component that uses the base animation logic unchanged for any
 * IShowHideViewComponentMaster view.
 */
using QUATELOR.Common.BaseMVVM;
using UnityEngine;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public class CommonShowHideViewComponent : ShowHideViewComponentBase<IShowHideViewComponentMaster>
    {
    }
}
