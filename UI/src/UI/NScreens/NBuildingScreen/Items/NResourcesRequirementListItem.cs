/*
 * Shows how much of one resource the user has against a required amount, colouring the owned
 * amount red when it falls short. Pressing the button hands the resource type to a callback
 * supplied by the caller. Setup stores the type, amount and callback, picks the small icon sprite,
 * and returns the base Refresh result. RefreshRequirement reads the planet's current resources
 * each time it runs.
 */
using System;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;

namespace UI.NScreens.NBuildingScreen.Items
{
    public class NResourcesRequirementListItem : NBaseRequirementListItem
    {
        public UISprite ResourceIcon;

        private ResourceRequirementModel _model;
        private Action<Resources.Type> _lackOfResourcesCallback;

        public bool Setup(Resources.Type resourceType, double requiredValue, Action<Resources.Type> lackOfResourcesCallback)
        {
            _lackOfResourcesCallback = lackOfResourcesCallback;
            ControlButton.onClick.Add(new EventDelegate(OnAddBtnPressed));
            _model.ResourceType = resourceType;
            _model.ResourceValueRequired = requiredValue;
            // Only metal, AM and polymer get a sprite here; any other type keeps whatever sprite
            // name the icon already has.
            switch (resourceType)
            {
                case Resources.Type.Metal:
                    ResourceIcon.spriteName = "content_resource_metal_S";
                    break;
                case Resources.Type.AM:
                    ResourceIcon.spriteName = "content_resource_am_S";
                    break;
                case Resources.Type.Polymer:
                    ResourceIcon.spriteName = "content_resource_poly_S";
                    break;
            }
            // Sizes the widget to the atlas sprite's own dimensions.
            ResourceIcon.width = ResourceIcon.GetAtlasSprite().width;
            ResourceIcon.height = ResourceIcon.GetAtlasSprite().height;
            return Refresh();
        }

        protected override bool RefreshRequirement()
        {
            var userResources = GameClient.Instance.PlanetProvider.UserPlanet.Resources;
            // A resources value holding only the required type is compared with the user's
            // resources.
            Resources requiredResources = Resources.Create(_model.ResourceType, _model.ResourceValueRequired);
            bool isSucceed = !userResources.IsLess(requiredResources, true);

            // Owned amounts are floored and required amounts rounded before reduction, e.g. 1234.7
            // owned is shown as the reduction of 1234.
            string userResourceValue = Math.Floor(userResources.GetValue(_model.ResourceType)).ReductValue();
            string requiredResourceValue = Math.Round(_model.ResourceValueRequired).ReductValue();
            if (isSucceed)
            {
                TitleLable.text = NColoursHelper.ColourTag(ColourCode.TextBlue) + userResourceValue + " / " + requiredResourceValue;
            }
            else
            {
                // When short, the owned amount is red and closed, followed by the required amount
                // in blue.
                TitleLable.text = NColoursHelper.ColourTag(ColourCode.TextRed) + userResourceValue + "[-] / " + NColoursHelper.ColourTag(ColourCode.TextBlue) + requiredResourceValue;
            }


            return isSucceed;
        }

        private void OnAddBtnPressed()
        {
            // Nothing happens when no callback was given.
            _lackOfResourcesCallback?.Invoke(_model.ResourceType);
        }

        #region Classes

        private struct ResourceRequirementModel
        {
            public Resources.Type ResourceType;
            public double ResourceValueRequired;
        }

        #endregion
    }
}
