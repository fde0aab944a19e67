/*
 * Builds sprite names for looking up icons in the UI atlases: fixed action icons, technologies,
 * units and buildings. Most getters return a constant whatever the size and colour arguments. Unit
 * and building names use a suffix: Medium size adds "_M", any other size adds "_XL", and
 * BlackAndWhite adds "_bw". GetDefaultEntitySpriteName picks the builder from the runtime type of
 * the entity params.
 */
using UnityEngine;

using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

using Core.Resources.Atlases;
using Client.Wrappers;

namespace UI.Helpers
{
	public static class IconsHelper
	{
	    /// <summary>
	    /// Only BlackAndWhite changes a name, and only in the unit and building getters.
	    /// </summary>
	    public enum SpriteColorType
	    {
	        Default,
            BlackAndWhite,
            Yellow,
            Blue,
	        Color,
	        Gray,
	        Locked,
	    }

        /// <summary>
        /// Only Medium changes a name; every other value, Default included, gives the XL suffix.
        /// </summary>
        public enum SpriteSizeType
        {
            Default,
            XSmall,
            Small,
            Medium,
            Large,
            XLarge,
            ThreeHundred,
        }

		public static string GetAttackSpriteName()
		{
			return "content_ship_Bomber_XL";
		}

		public static string GetWarpSpriteName()
		{
			return "common_icon_restore";
		}

		public static string GetRepairSpriteName()
		{
			return "common_icon_poser_recover_S";
		}

		/// <summary>
		/// Returns one fixed name whatever the id, size or colour.
		/// </summary>
		public static string GetTechnologySpriteName(string technologyId, SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
		{
            return "content_tech_placeholder";
		}

		public static string GetResearchProcessSpriteName(SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
		{
            return "common_icon_indicator_research_center_m";
		}

		public static string GetUpgradeProcessSpriteName(SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
		{
			return "common_icon_upgrade_L";
		}

        public static string GetUnitSpriteName(string unitId, SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
        {
            // Looks up the params by id and delegates, so both overloads give the same name for
            // the same unit.
            var unitParams = GameParams.Instance.GetUnitParams(unitId);

            return GetUnitSpriteName(unitParams, size, color);
        }

        public static string GetUnitSpriteName(UnitParams unitParams, SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
        {
            var unitId = unitParams.Id;
            // Every unit with the DeathStar specialization shares one sprite under the id
            // Deathstar.
            if (unitParams.Specialization == UnitParams.SpecializationType.DeathStar)
            {
                unitId = "Deathstar";
            }

            // For unit Bomber, Medium with BlackAndWhite gives content_ship_Bomber_M_bw, and the
            // defaults give content_ship_Bomber_XL.
            return "content_ship_" + unitId + (size == SpriteSizeType.Medium ? "_M" : "_XL") + (color == SpriteColorType.BlackAndWhite ? "_bw" : string.Empty);
        }

        public static string GetBuildingSpriteName(BuildingParams buildingParams, SpriteSizeType size = SpriteSizeType.Default, SpriteColorType color = SpriteColorType.Default)
        {
            var buildingId = buildingParams.Id;

            return "content_building_" + buildingId + (size == SpriteSizeType.Medium ? "_M" : "_XL") + (color == SpriteColorType.BlackAndWhite ? "_bw" : string.Empty);
        }

        public static string GetDefaultEntitySpriteName(EntityParams entityParams)
        {
            // Types are checked as building, then technology, then unit. Technology names use the
            // Icon_Tech_ prefix with no suffix, and any other type returns null.
            if (entityParams is BuildingParams)
            {
                return GetBuildingSpriteName(entityParams as BuildingParams);
            }

            if (entityParams is TechnologyParams)
            {
                return "Icon_Tech_" + entityParams.Id;
            }

            if (entityParams is UnitParams)
            {
                return GetUnitSpriteName(entityParams as UnitParams);
            }

            return null;
        }
    }
}
