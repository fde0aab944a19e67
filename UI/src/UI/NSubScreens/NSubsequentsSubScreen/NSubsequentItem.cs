/*
 * Shows one game entity as a list item with its name, an optional level suffix and an icon, and
 * sends its info button to the matching detail screen. Setup stores the entity and activates the
 * object, and activation fires OnEnable, which attaches the click handler; OnDisable clears it
 * again. Release detaches the item and destroys it.
 */
using System.Diagnostics.CodeAnalysis;
using UI.Helpers;
using UnityEngine;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NSubsequentsSubScreen
{
    public class NSubsequentItem : MonoBehaviour
    {
        public UISprite ItemIcon;
        public UIButton InfoButton;
        public UILabel TitleLabel;

        private GameParameters.EntityParams _model;

        public void Setup(GameParameters.EntityParams entity)
        {
            _model = entity;

            // The level number is appended only from level 2 up: level 3 gives "Name 3", level 1
            // gives just "Name".
            TitleLabel.text = CommonUIHelpers.GetEntityName(_model) +  (_model.Level >= 2 ? " " + _model.Level : string.Empty);
            

            var unitParams = _model as GameParameters.UnitParams;
            if (unitParams != null)
            {
                ItemIcon.spriteName = IconsHelper.GetUnitSpriteName(unitParams, IconsHelper.SpriteSizeType.Medium, IconsHelper.SpriteColorType.Default);
            }
            else
            {
                // Entities that are neither units nor buildings fall back to the default entity
                // sprite.
                var buildingParams = _model as GameParameters.BuildingParams;
                if (buildingParams != null)
                {
                    ItemIcon.spriteName = IconsHelper.GetBuildingSpriteName(buildingParams, IconsHelper.SpriteSizeType.Medium, IconsHelper.SpriteColorType.Default);
                }
                else
                {
                    ItemIcon.spriteName = IconsHelper.GetDefaultEntitySpriteName(_model);
                }
            }

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Release()
        {
            // Unity destroys objects at the end of the frame, so unparenting and deactivating
            // first takes the item out of the hierarchy at once.
            transform.SetParent(null);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        /// <summary>
        /// An entity of none of the three types, or a missing model, does nothing.
        /// </summary>
        private void OnInfoBtnPressed()
        {
            if (_model is GameParameters.BuildingParams)
            {
                ShowUIScreen.ShowBaseBuildingsScreen(_model.Id);
            }
            else if (_model is GameParameters.TechnologyParams)
            {
                ShowUIScreen.ShowTechnologiesScreen(_model.Id);
            }
            else if (_model is GameParameters.UnitParams)
            {
                ShowUIScreen.ShowFleetConstructionScreen(_model.Id, GameParameters.BuildingParams.SpecializationType.UnitManufacturer, null);
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnEnable()
        {
            InfoButton.onClick.Add(new EventDelegate(OnInfoBtnPressed));
        }
        
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnDisable()
        {
            // Clear drops every handler, so each enable adds exactly one again.
            InfoButton.onClick.Clear();
        }
    }
}
