/*
 * Switches the building menu's view state controller into the function state that matches a
 * building, or into None. The match is by name: the specialization's enum text is compared with
 * the name of each BuildingMenuFunctions member.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using DG.Tweening;

public class BuildingMenuButtonsVsmAdapter : MonoBehaviour
{
    [SerializeField]
    private VSM.Scripts.ViewStateControllerBuildingMenu _viewStateController;
    
    public void Setup(BuildingParams.SpecializationType specialization, bool isBuildingBuilt)
    {
        bool isFunctionalSpecialization = false;
        string specializationAsString = specialization.ToString();
        // This is a linear scan by string. For example, Fleet counts as functional only if
        // BuildingMenuFunctions has a member spelled exactly Fleet.
        foreach (var variable in Enum.GetValues(typeof(VSM_ContainerBuildingMenu.BuildingMenuFunctions)))
        {
            if (variable.ToString() == specializationAsString)
            {
                isFunctionalSpecialization = true;
                break;
            }
        }
        
        // A building that is not yet built gets None even when its specialization has function
        // buttons.
        if (!isBuildingBuilt || !isFunctionalSpecialization)
        {
            _viewStateController.SwitchIntoState(VSM_ContainerBuildingMenu.Managers.BuildingMenuFunctions.ToString(),
                VSM_ContainerBuildingMenu.BuildingMenuFunctions.None.ToString());
        }
        else
        {
            _viewStateController.SwitchIntoState(VSM_ContainerBuildingMenu.Managers.BuildingMenuFunctions.ToString(),
            specializationAsString);
        }
        
    }
}
