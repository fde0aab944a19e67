/*
 * Shows the flag of a galaxy entity in one of three ways: a player planet with its corporation
 * flag, an NPC station with its faction's resource sprite and colour, or nothing for an empty
 * spot. GalaxyEntityFlag chooses the case from either a live entity or a GalaxyEntityViewInfo. It
 * then passes a GalaxyEntityFlagParams bundle of its serialized widgets to a format handler.
 * Callers of the view-info overload may supply their own handlers. When they do not, the defaults
 * in GalaxyEntityFlagFormat are used. ReportPirate is an alternative pirate handler that shows the
 * station icon from the icons atlas instead.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using SA.ExtensionMethods;
using SA.Shared.Logic.Storable.Corporations;
using UI.Helpers;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class GalaxyEntityFlag : MonoBehaviour
    {
        [SerializeField] private GameObject _playerContent;
        [SerializeField] private GameObject _pirateContent;
        [SerializeField] private NCorpFlagWidget _corporationFlag;
        [SerializeField] private UISprite _flagBackground;
        [SerializeField] private UISprite _pirateResourceSprite;
        [SerializeField] private UITexture _backgroundStripes;

        /// <summary>
        /// Each read builds a new bundle from the current serialized references. Handlers share no
        /// state through it beyond those references.
        /// </summary>
        private GalaxyEntityFlagParams WidgetParams => new GalaxyEntityFlagParams()
        {
            BackgroundStripes = _backgroundStripes,
            CorporationFlag = _corporationFlag,
            FlagBackground = _flagBackground,
            PirateContent = _pirateContent,
            PirateResourceSprite = _pirateResourceSprite,
            PlayerContent = _playerContent,
        };

        public void Setup(SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity entity)
        {
            var planet = entity as SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyPlanet;
            var station = entity as SA.Shared.Logic.Modules.World.GalaxyLogic.NpcStation;
            // An empty planet, or an entity that is neither a planet nor an NPC station, falls
            // through to the empty case.
            if (planet != null && !planet.IsEmpty)
            {
                SetupUser(planet.IsInCorporation, planet.CorporationFlag);
            }
            else if (station != null)
            {
                SetupPirate(station.Faction);
            }
            else
            {
                SetupEmptyEntity();
            }
        }

        public void Setup(GalaxyEntityViewInfo entityInfo, System.Action<bool, CorporationFlag, GalaxyEntityFlagParams> userFormatHandler = null,
                          System.Action<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, GalaxyEntityFlagParams> pirateFormatHandler = null)
        {
            // Null info and empty info both hide the flag, and no handler runs.
            if (entityInfo == null || entityInfo.IsEmpty)
            {
                SetupEmptyEntity();
                return;
            }

            if (entityInfo.IsPirate)
            {
                SetupPirate(entityInfo.PirateFaction, pirateFormatHandler);
            }
            else
            {
                SetupUser(entityInfo.InCorporation, entityInfo.CorpFlag, userFormatHandler);
            }
        }

        public void SetupUser(bool inCorporation, CorporationFlag flag, System.Action<bool, CorporationFlag, GalaxyEntityFlagParams> formatHandler = null)
        {
            // With no handler supplied, the default player layout is used; SetupPirate does the
            // same with the default pirate layout.
            formatHandler = formatHandler ?? GalaxyEntityFlagFormat.DefaultUser;
            formatHandler(inCorporation, flag, WidgetParams);
        }

        private void SetupPirate(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction faction, System.Action<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, GalaxyEntityFlagParams> formatHandler = null)
        {
            formatHandler = formatHandler ?? GalaxyEntityFlagFormat.DefaultPirate;
            formatHandler(faction, WidgetParams);
        }

        private void SetupEmptyEntity()
        {
            _playerContent.gameObject.SetActive(false);
            _pirateContent.gameObject.SetActive(false);
            _flagBackground.gameObject.SetActive(false);
        }
    }

    public static class GalaxyEntityFlagFormat
    {
        /// <summary>
        /// Only these three factions have entries. The default handler indexes this map and the
        /// colour map directly, so any other faction throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, string> PirateResourceSprites = new Dictionary<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, string>()
        {
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Metal, "content_resource_metal_M"},
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Polymer, "content_resource_poly_M"},
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Antimatter, "content_resource_am_M"},
        };

        /// <summary>
        /// Hex colour strings, turned into colours by NColoursHelper.HexToColor in DefaultPirate.
        /// </summary>
        private static readonly Dictionary<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, string> PirateBackgroundColors = new Dictionary<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction, string>()
        {
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Metal, "e39a7c"},
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Polymer, "1f88ff"},
            { SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Antimatter, "00ff12"},
        };

        /// <summary>
        /// flag is read only when inCorporation is true, so outside a corporation it is not used by
        /// this handler.
        /// </summary>
        public static void DefaultUser(bool inCorporation, CorporationFlag flag, GalaxyEntityFlagParams flagParams)
        {
            flagParams.PlayerContent.gameObject.SetActive(true);
            flagParams.PirateContent.gameObject.SetActive(false);

            if (inCorporation)
            {
                flagParams.CorporationFlag.Setup(flag);
                flagParams.FlagBackground.gameObject.SetActive(true);
                // The background is tinted with the corporation's own colour, converted from the
                // shared colour type.
                flagParams.FlagBackground.color = Client.Helpers.SharedSpriteHelper.SharedToColor(flag.Color);
            }
            else
            {
                flagParams.CorporationFlag.SetupNonCorpPlayer();
                flagParams.FlagBackground.gameObject.SetActive(false);
            }
        }

        public static void DefaultPirate(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction faction, GalaxyEntityFlagParams flagParams)
        {
            flagParams.PlayerContent.gameObject.SetActive(false);
            flagParams.PirateContent.gameObject.SetActive(true);
            // The atlas is set before the sprite name so the name is looked up in the UI atlas.
            flagParams.PirateResourceSprite.atlas = Core.MainApplication.Instance.AtlasProvider.GetAtlas(Core.Resources.Atlases.AtlasProvider.Atlases.UIAtlas);
            flagParams.PirateResourceSprite.spriteName = PirateResourceSprites[faction];

            var backgroundColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.HexToColor(PirateBackgroundColors[faction]);
            // The background and stripes are optional here and skipped when unassigned. The player
            // and pirate content objects must be set.
            if (flagParams.FlagBackground != null)
            {
                flagParams.FlagBackground.gameObject.SetActive(true);
                flagParams.FlagBackground.color = backgroundColor;
            }
            if (flagParams.BackgroundStripes != null)
            {
                flagParams.BackgroundStripes.gameObject.SetActive(true);
                // The stripes get the same colour as the background.
                QUATELOR.Common.Helpers.QUATELORHelper.SetWidgetColor(flagParams.BackgroundStripes, backgroundColor, true);
            }
        }

        public static void ReportPirate(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction faction, GalaxyEntityFlagParams flagParams)
        {
            flagParams.PlayerContent.gameObject.SetActive(false);
            flagParams.PirateContent.gameObject.SetActive(true);

            // The icon comes from the view info's station sprite table for the faction, and is
            // drawn from the icons atlas rather than the UI atlas.
            var pirateIconName = GalaxyEntityViewInfo.PirateStationSprites[faction];
            flagParams.PirateResourceSprite.atlas = Core.MainApplication.Instance.AtlasProvider.GetAtlas(Core.Resources.Atlases.AtlasProvider.Atlases.IconsAtlas);

            // The sprite is sized through SetSpriteResizeToMaxSizeAndSnapByAspect with a limit of
            // 60.
            flagParams.PirateResourceSprite.SetSpriteResizeToMaxSizeAndSnapByAspect(pirateIconName, 60);

            // The stripes are hidden; the flag background is left as it was.
            if (flagParams.BackgroundStripes != null)
            {
                flagParams.BackgroundStripes.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A plain bundle of widget references handed to format handlers, so a handler can lay out a
    /// flag without access to the MonoBehaviour.
    /// </summary>
    public class GalaxyEntityFlagParams
    {
        public GameObject PlayerContent;
        public GameObject PirateContent;
        public NCorpFlagWidget CorporationFlag;
        public UISprite FlagBackground;
        public UISprite PirateResourceSprite;
        public UITexture BackgroundStripes;
    }
}
