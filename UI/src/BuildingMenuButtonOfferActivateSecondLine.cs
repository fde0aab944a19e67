/*
 * Sets up a second-line offer button for a building specialization. It first loads the buff icon
 * that CommonUIHelpers names for that specialization. It then puts the localized description for
 * the specialization into the label.
 */
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;

public class BuildingMenuButtonOfferActivateSecondLine : MonoBehaviour
{
    [SerializeField] 
    private NWidgetTextureLoader _nWidgetTextureLoader;
    
    [SerializeField] 
    private QUATELOR.Widgets.Labels.NLabel _labelDiscription;

    public void Setup(BuildingParams.SpecializationType specialization)
    {
        _nWidgetTextureLoader.LoadTexture(CommonUIHelpers.GetBuffIconNameBySpecializationBuilding(specialization));
        
        // Only Defense, Fleet and Research have a text key. For any other specialization the icon
        // still loads, but the label keeps whatever text it already had.
        switch (specialization)
        {
            case BuildingParams.SpecializationType.Defense:
                _labelDiscription.text = QUATELOR.Localization.NLocaleSystem.GetString("second_line_offer_button_defense");
                break;
            case BuildingParams.SpecializationType.Fleet:
                _labelDiscription.text = QUATELOR.Localization.NLocaleSystem.GetString("second_line_offer_button_fleet");
                break;
            case BuildingParams.SpecializationType.Research:
            _labelDiscription.text = QUATELOR.Localization.NLocaleSystem.GetString("second_line_offer_button_research");
            break;
        }
    }
}
