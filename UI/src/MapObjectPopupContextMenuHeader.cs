/*
 * Fills the popup header for a galaxy entity and hides the header for asteroids. For the Planet
 * category the name, power and avatar come from the logged-in user; otherwise they come from the
 * entity. Player entities must be ClientGalaxyPlanet and supply rank, corporation data and
 * bookmark state, while NPC entities are read as NpcStation and get a faction colour. The flag
 * tint, league button and nickname layout are applied last.
 */
using Client.Helpers;
using QUATELOR.Common.Helpers.NConstants;
using System.Collections.Generic;
using UI.Helpers;
using UI.NWidgets;
using UnityEngine;

public class MapObjectPopupContextMenuHeader : MonoBehaviour
{
    [SerializeField]
    private UILabel _corpTagLabel;

    [SerializeField]
    private UILabel _nicknameLabel;

    [SerializeField]
    private UILabel _powerValueLabel;

    [SerializeField]
    private NCorpFlagWidget _corpFlagWidget;

    [SerializeField]
    private UITable _nicknameTable;

    [SerializeField]
    private List<UIBasicSprite> _flagBackgroundWidgets;

    [SerializeField]
    private NRankWidget _rankWidget;

    [SerializeField]
    private Color _flagNeutralColor;

    [SerializeField]
    private NWidgetSocialAvatar _avatarWidget;

    [SerializeField]
    private GameObject _showLeagueButton;

    [SerializeField]
    private GameObject _addBookmarkButton;

    public void Setup(SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity galaxyEntity, bool animated)
    {
        bool isAsteroid = galaxyEntity.Category == SA.Shared.Logic.Modules.World.GalaxyLogic.EntityCategory.Asteroid;
        base.gameObject.SetActive(!isAsteroid);
        if (isAsteroid)
        {
            return;
        }

        bool isFrontEntity = galaxyEntity.Category == SA.Shared.Logic.Modules.World.GalaxyLogic.EntityCategory.Planet;
        var user = GameClient.Instance.User;
        string name = isFrontEntity ? user.Name : galaxyEntity.UserName;
        _nicknameLabel.text = name;

        var mainApp = Core.MainApplication.Instance;
        var debugProvider = mainApp.Debug;

        // With the debug provider's SeeFullEntitiesInfos flag set, the entity Id is prefixed to
        // the shown name.
        if (debugProvider != null && debugProvider.Provider != null && debugProvider.Provider.SeeFullEntitiesInfos)
        {
            _nicknameLabel.text = galaxyEntity.Id.ToStringEx() + name;
        }

        _powerValueLabel.text = CommonUIHelpers.PowerValueFormat(isFrontEntity ? user.Power : galaxyEntity.UserPower);
        // Stays neutral for players outside a corporation and for factions GetNpcColor does not
        // list.
        Color flagColor = _flagNeutralColor;

        bool theSameId = false;
        if (!galaxyEntity.IsNpc)
        {
            var planet = galaxyEntity as SA.Shared.Client.ClientGalaxyPlanet;
            // An unrecognised player entity logs an error and returns early, leaving the flag
            // tint, league button and table layout as they were.
            if (planet == null)
            {
                uLogger.Log("Error! Entity was not recognized and not handled properly: " + galaxyEntity.GetType(), uLogLevel.Error);
                return;
            }

            _rankWidget.SetRank(planet.MccLevel);
            _corpFlagWidget.Setup(planet);
            if (planet.IsInCorporation)
            {
                _corpTagLabel.gameObject.SetActive(true);
                // Shows the corporation name followed by its tag wrapped in braces by the helper.
                _corpTagLabel.text = planet.CorporationName + CorporationsUIHelper.PrepareTagWithBraces(planet.CorporationTag);
                var color = planet.CorporationFlag.Color;
                flagColor = SharedSpriteHelper.SharedToColor(color);
            }
            else
            {
                _corpTagLabel.gameObject.SetActive(false);
            }
            if (isFrontEntity)
            {
                _avatarWidget.SetTexture(user.AvatarUrl, 50, 50, false);
                _addBookmarkButton.SetActive(false);
            }
            else
            {
                _avatarWidget.SetTexture(planet.AvatarUrl, 50, 50, false);
                // Linear scan over the user's bookmark slots; the add-bookmark button shows only
                // when no slot holds this planet's Id.
                var curId = galaxyEntity.Id;
                bool contains = false;
                var userSlots = GameClient.Instance.User.Bookmarks.Slots;
                for (int i = 0; i < userSlots.Count; i++)
                {
                    if (curId == userSlots[i].PlanetId)
                    {
                        contains = true;
                    }
                }
                _addBookmarkButton.SetActive(!contains);
            }
            _avatarWidget.SetRank(SocialNetworksHelper.GetRank(planet.UserPower));
            _rankWidget.SetRank(planet.MccLevel);
            // The league button is shown only when this planet's Id matches the user's own planet.
            theSameId = GameClient.Instance.PlanetProvider.UserPlanet.Id == planet.Id;
        }
        else
        {
            // Every NPC entity is cast to NpcStation, whose level, faction and power fill the
            // header.
            var npcMcc = (SA.Shared.Logic.Modules.World.GalaxyLogic.NpcStation)galaxyEntity;
            _rankWidget.SetRank(npcMcc.Level);
            _corpFlagWidget.Setup(npcMcc);
            _corpTagLabel.gameObject.SetActive(false);
            flagColor = GetNpcColor(npcMcc.Faction);
            // Clears any avatar left from an earlier entity before resetting to the default image.
            _avatarWidget.SetTexture(string.Empty, 0, 0, true);
            _avatarWidget.ResetToDefault(true);
            _avatarWidget.SetRank(SocialNetworksHelper.GetRank(npcMcc.UserPower));
            _addBookmarkButton.SetActive(false);
        }
        // Every background sprite gets the same colour: the corporation flag, the NPC faction
        // colour or the neutral default.
        _flagBackgroundWidgets.ForEach(delegate (UIBasicSprite sprite)
        {
            sprite.color = flagColor;
        });

        _showLeagueButton.SetActive(theSameId);
        // Repositioned last because the name and corporation tag texts and the tag's visibility
        // may have changed.
        _nicknameTable.Reposition();
    }

    /// <summary>
    /// Factions other than Metal, Polymer and Antimatter fall back to _flagNeutralColor.
    /// </summary>
    private Color GetNpcColor(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction faction)
    {
        switch (faction)
        {
            case SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Metal:
                return NColoursHelper.Colour(ColourCode.NPCMetal);

            case SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Polymer:
                return NColoursHelper.Colour(ColourCode.NPCPolymer);

            case SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Antimatter:
                return NColoursHelper.Colour(ColourCode.NPCAntimatter);
        }
        return _flagNeutralColor;
    }
}
