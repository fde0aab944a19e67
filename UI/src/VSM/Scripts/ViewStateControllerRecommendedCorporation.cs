/*
 * Declares its own state controller type for the recommended-corporations screen, with all
 * behaviour inherited from ViewStateControllerWithPresetup.
 */
using UnityEngine;
using Core.Resources.Dynamic;
using Core.Resources;
using static VSM_RecommendedCorporationsVSM;
using Game.Common;
using Game.Common.Visual;


namespace VSM.Scripts
{
    public class ViewStateControllerRecommendedCorporation : ViewStateControllerWithPresetup
    {
    }
}
