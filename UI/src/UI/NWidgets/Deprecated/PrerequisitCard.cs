/*
 * Shows one prerequisite as a card with its name, a current/required level label and an icon
 * prefab, and opens the matching screen when asked. SetupCard must run before GoToPrerequisite,
 * which reads the entity and planet saved there. Buildings take their level from the planet's
 * buildings module; any other entity is treated as a technology and takes its level from the user.
 */
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NWidgets.Deprecated
{
	public class PrerequisitCard : MonoBehaviour 
	{
        #region Public fields

        public const string LEVEL_SEPARATOR = "/";

        public UILabel Name;
        public UILabel Level;
		public Transform IconParent;

        [HideInInspector]
        public GameObject Icon;
		
		#endregion

		#region Private fields

		private EntityParams _entity;
        private UserPlanet _userPlanet;

        #endregion

		#region Public methods

		public void SetupCard(PrerequisitesParams prerequisiteParams, UserPlanet planet)
		{
			_entity = prerequisiteParams;
		    _userPlanet = planet;

            CommonUIHelpers.SetLabel(Name, prerequisiteParams.GetEntityName());

		    // For example, a building at level 2 that must reach level 5 shows "2/5".
		    int currentLevel = 0;

            if (prerequisiteParams is BuildingParams)
                currentLevel = planet.BuildingsModule.GetBuildingLevel(prerequisiteParams.Id);
            else
			    currentLevel = GameClient.Instance.User.Technologies.GetTechnologyLevel(prerequisiteParams.Id);

            CommonUIHelpers.SetLabel(Level, currentLevel + LEVEL_SEPARATOR + prerequisiteParams.Level);

		    if (IconParent != null)
			{
			    string entityRt = prerequisiteParams.PrefabRt;
			    // The icon is rebuilt only when it is missing or its name differs from the prefab
			    // key, so repeated setups for the same entity keep the existing instance. The old
			    // icon is destroyed immediately before the new one is created under IconParent.
			    if (Icon == null || Icon.name != entityRt)
                {
                    if (Icon != null)
                        Object.DestroyImmediate(Icon);

                    Core.Resources.Dynamic.MainResources.CreatedResource resourceResult = Core.MainApplication.Instance.MainResources.GetAndCreate(IconParent, entityRt);

				    if (resourceResult.Success)
                        Icon = resourceResult.Instance;
				}
			}

            CommonUIHelpers.SetActive(gameObject, true);
		}

        public void GoToPrerequisite()
        {
            // An unbuilt building (level 0) opens its construction screen and a built one opens
            // its info screen; anything else opens the technology screen.
            if (_entity is BuildingParams)
            {
                if (_userPlanet.BuildingsModule.GetBuildingLevel(_entity.Id) == 0)
                {
                    ShowUIScreen.ShowBuildingConstructionScreen(_entity.Id);
                }
                else
                {
                    ShowUIScreen.ShowInfoScreen("Building", _entity.Id);
                }
            }
            else
            {
                ShowUIScreen.ShowTechnologyScreen(_entity.Id);
            }
        }

		#endregion

	}
}
