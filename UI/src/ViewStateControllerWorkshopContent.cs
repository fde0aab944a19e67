/*
 * Declares nothing new; state switches requested before Init are cached and replayed by the base.
 */
using VSM.Scripts;
using Nordanor.VSM;
using UnityEngine;

public class ViewStateControllerWorkshopContent : ViewStateControllerWithPresetup
{
    
}
