/*
 * Shows one building or technology level prerequisite as a title coloured blue when it is met and
 * red when it is not, and opens the matching screen when its button is pressed. Setup records the
 * prerequisite, looks up its entity class and returns the base Refresh result. RefreshRequirement
 * compares the user's current level with the required level. The button handler starts a coroutine
 * that waits for the end of the frame before opening the building, technology or fleet
 * construction screen.
 */
using System.Collections;
using QUATELOR;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;
using EntityType = SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType;

namespace UI.NScreens.NBuildingScreen.Items
{
    public class NRequirementListItem : NBaseRequirementListItem
    {
        private RequirementModel _model;
        private Coroutine _cachedCoroutine;

        public bool Setup(PrerequisitesParams.Entity pEntity)
        {
            // Registers OnDetailsBtnPressed on the shared ControlButton.
            ControlButton.onClick.Add(new EventDelegate(OnDetailsBtnPressed));
            _model.EntityParams = pEntity;
            // The class comes from the game parameters for this id and level, and it decides which
            // level source, name and screen are used.
            var entity = GameParams.Instance.GetEntity(_model.EntityParams.Id, _model.EntityParams.Level);
            _model.EntityClass = entity.Class;

            return Refresh();
        }

        protected override bool RefreshRequirement()
        {
            // Classes other than building and technology keep level 0, so such a requirement
            // counts as met only when its level is 0 or less.
            int currentLevel = 0;
            switch (_model.EntityClass)
            {
                case EntityType.Building:
                    currentLevel = GameClient.Instance.PlanetProvider.UserPlanet.BuildingsModule.GetBuildingLevel(_model.EntityParams.Id);
                    break;
                case EntityType.Technology:
                    currentLevel = GameClient.Instance.User.Technologies.GetTechnologyLevel(_model.EntityParams.Id);
                    break;
            }

            bool isSucceed = currentLevel >= _model.EntityParams.Level;
            string titleText = string.Empty;
            switch (_model.EntityClass)
            {
                case EntityType.Building:
                    titleText = _model.EntityParams.Id.GetBuildingName();
                    break;
                case EntityType.Technology:
                    titleText = _model.EntityParams.Id.GetTechName();
                    break;
            }

            // E.g. a level 3 building requirement reads its name, ": ", the localized level word
            // and " 3".
            titleText += ": " + NLocaleSystem.GetString("Common_Lvl") + " " + _model.EntityParams.Level;
            var colorCode = isSucceed ? ColourCode.TextBlue : ColourCode.TextRed;
            titleText = NColoursHelper.ColourTag(colorCode) + titleText + "[-]";
            TitleLable.text = titleText;

            return isSucceed;
        }

        private IEnumerator TryOpenScreen()
        {
            // The screen change waits until the end of the frame.
            yield return new WaitForEndOfFrame();

            switch (_model.EntityClass)
            {
                case EntityType.Building:
                    QUATELORSystem.Instance.ShowScreen(ScreenType.Building,
                        new NEntityScreenParameters("Building", _model.EntityParams.Id));
                    break;
                case EntityType.Technology:
                    ShowUIScreen.ShowTechnologiesScreen(_model.EntityParams.Id);
                    break;
                case EntityType.Unit:
                    ShowUIScreen.ShowFleetConstructionScreen(_model.EntityParams.Id, BuildingParams.SpecializationType.UnitManufacturer, null);
                    break;
            }

            // Stops the coroutine through its stored handle once the screen call is made; any
            // class other than the three listed opens nothing.
            StopCoroutine(_cachedCoroutine);
        }

        private void OnDetailsBtnPressed()
        {
            // The handle is kept so TryOpenScreen can stop itself.
            _cachedCoroutine = StartCoroutine(TryOpenScreen());
        }
        
        #region Classes

        /// <summary>
        /// Value-type model; Setup assigns its fields in place on _model.
        /// </summary>
        private struct RequirementModel
        {
            public PrerequisitesParams.Entity EntityParams;
            public EntityType EntityClass;
        }

        #endregion
    }
}
