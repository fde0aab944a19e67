/*
 * Fills a map object popup's context menu with buttons chosen by what the player tapped and how it
 * relates to the player. Init must run once first, because it creates the shared
 * MapObjectPopupHandlers that every Setup overload writes to. A public Setup overload for a
 * flight, NPC station or planet stores the target on itself and on the handler, then picks a
 * State. The private Setup(State) fills a fresh parameter array through one layout method, and
 * ApplyButtonParams pushes each slot to the button at the same index. Presses report back through
 * OnAnyButtonPressed, and spy buttons reach the resource purchase screen through GetSpyCostAction
 * and BuyRequiredResources.
 */
using System.Linq;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Modules.UserLogic.Items;
using UI.NScreens.NGlobalMapScreen.Widgets;
using UI.NScreens.NResourcesContextUseScreen;
using UnityEngine;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Localization;
using EntityType = SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

public class MapObjectPopupContextMenuMenu : MonoBehaviour
{
    #region State

    /// <summary>
    /// Each value names one button layout that private Setup(State) maps to a layout method; None
    /// and SpyFleetEnemyOrNeutral both leave every slot unfilled.
    /// </summary>
    public enum State
    {
        None = 0,

        EntityEmpty = 1,

        EntityNeutral = 2,

        EntityNeutralRally = 3,

        EntityEnemy = 4,

        EntityEnemyRally = 5,

        EntityNpc = 6,

        EntityPersonalNpc = 7,
        
        EntityNpcTutorial = 8,

        EntityCorpMember = 9,

        EntityCorpMemberReinforcing = 10,

        EntitySelf = 11,
        
        FleetSelf = 12,

        FleetNeutral = 13,

        FleetEnemy = 14,
        
        FleetEnemyToCorpMember = 15,
        
        FleetCorpMemberAggressive = 16,

        FleetCorpMemberReinforcing = 17,

        FleetCorpMemberSharingResources = 18,

        SpyFleetCorpMember = 19,

        SpyFleetEnemyToCorpMember = 20,

        SpyFleetEnemyOrNeutral = 21
    }

    #endregion

    /// <summary>
    /// Order matters: slot i of _buttons is applied to element i here. The rally layout writes
    /// index 4, so this array needs at least five entries for EntityNeutralRally to avoid an index
    /// error.
    /// </summary>
    [SerializeField]
    private MapObjectPopupContextMenuButton[] _mapObjectButtons;

    /// <summary>
    /// Passed to the resource purchase screen as the reason text key and the icon sprite name when
    /// the player lacks resources to spy.
    /// </summary>
    private const string EspionageLocaleKey = "mapobjectpopup_spy";
    private const string EspionageIconSprite = "SpyIcon";

    /// <summary>
    /// Set by the entity Setup overloads and read when the unlock predicates, spy cost lookup and
    /// HasEspionageReport run. Flight setup leaves it as it was.
    /// </summary>
    private GalaxyEntity _targetEntity;
    /// <summary>
    /// Reallocated on every private Setup call, so a new layout never inherits slots from the
    /// previous target.
    /// </summary>
    private MapButtonParameters[] _buttons;
    private MapObjectPopupContextMenu _parent;
    private MapObjectPopupHandlers _functionHandler;
    
    /// <summary>
    /// Makes Init idempotent, so repeated calls keep the first parent and handler instead of
    /// replacing them.
    /// </summary>
    private bool _isInited;
    
    /// <summary>
    /// Must run before any Setup overload, since they all dereference _functionHandler, which is
    /// only created here.
    /// </summary>
    public void Init(MapObjectPopupContextMenu superController)
    {
        if (_isInited)
        {
            return;
        }

        _parent = superController;
        _functionHandler = new MapObjectPopupHandlers();
        
        // Gives each serialized button a back reference to this menu so its press can reach
        // OnAnyButtonPressed.
        for (int i = 0; i < _mapObjectButtons.Length; i++)
        {
            _mapObjectButtons[i].Init(this);
        }

        _isInited = true;
    }

    /// <summary>
    /// The handler always receives the flight, but only the player's own non-colonization,
    /// non-demolish fleet can get a non-empty layout; every other flight gets State.None, which
    /// clears all buttons.
    /// </summary>
    public void Setup(IFlight flight)
    {
        _functionHandler.TargetFlight = flight;

        if (flight.Mission != FlightMissionType.Colonization && flight.Mission != FlightMissionType.Demolish 
            && flight.HomePlanetId == GameClient.Instance.User.HomePlanetId)
        {
            // Only a concrete Flight exposes ToHomeTP; any other IFlight implementation falls back
            // to no buttons.
            if (!(flight is Flight inspectedFlight))
            {
                Setup(State.None);
                return;
            }
            
            // While ToHomeTP is active the menu stays empty; otherwise it shows the return-fleet
            // layout.
            Setup(inspectedFlight.ToHomeTP.IsActive() ? State.None : State.FleetSelf);
        }
        else
        {
            Setup(State.None);
        }
    }

    public void Setup(NpcStation npcStation)
    {
        _targetEntity = npcStation;
        _functionHandler.TargetEntity = npcStation;

        // The fake station check comes first, so a tutorial station never reaches the NpcType test
        // below.
        if (npcStation is FakeNpcStation)
        {
            Setup(State.EntityNpcTutorial);
        }
        else
        {
            Setup(npcStation.NpcType == NpcType.LowlevelPersonalStorage 
                ? State.EntityPersonalNpc 
                : State.EntityNpc);
        }
    }
    
    public void Setup(GalaxyPlanet planet)
    {
        _targetEntity = planet;
        _functionHandler.TargetEntity = planet;

        // Emptiness is checked before ownership, so an empty planet gets only the teleport button
        // whatever its owner fields hold.
        if (planet.Category == EntityCategory.Empty)
        {
            Setup(State.EntityEmpty);
            return;
        }

        var user = GameClient.Instance.User;
        // Ownership is tested before alliance, so the player's own planet always gets the self
        // layout even if IsAlly would also return true.
        if (user.Id == planet.UserId)
        {
            Setup(State.EntitySelf);
        }
        else if (planet.IsAlly(user))
        {
            Setup(State.EntityCorpMember);
        }
        else
        {
            // A corporation member may also start a rally on the planet.
            Setup(user.Corporations.InCorporation ? State.EntityNeutralRally : State.EntityNeutral);
        }
    }
    
    /// <summary>
    /// Returns the third serialized button whatever the current layout is. In the tutorial NPC
    /// layout that slot holds Attack, while in the neutral and NPC layouts it holds Spy.
    /// </summary>
    public UIButton GetAttackButton()
    {
        return _mapObjectButtons[2].GetComponent<UIButton>();
    }

    /// <summary>
    /// Called by the buttons after a press. When actionDone is false the popup stays open; when
    /// true the parent is hidden, with its first argument true only while some screen besides the
    /// main one is open.
    /// </summary>
    public void OnAnyButtonPressed(bool actionDone)
    {
        var isOnlyMainScreenOpened = QUATELORSystem.Instance.IsOnlyMainScreenOpened();
        if (actionDone)
        {
            _parent.Hide(!isOnlyMainScreenOpened, true);
        }
    }

    /// <summary>
    /// Returns false before any target entity has been set.
    /// </summary>
    public bool HasEspionageReport()
    {
        if (_targetEntity == null)
        {
            return false;
        }

        var reports = GameClient.Instance.ReportStore.Reports;
        // First narrows the stored reports to espionage reports whose defender Id equals the
        // target's Id.
        var espionageReports = reports.OfType<EspionageReport>().Where(z => z.GetDefenderInfo().Id == _targetEntity.Id);

        // A match also needs the opponent's ReportEntityId to equal the target's. For example, two
        // reports with the right defender Id, only one of which has the matching ReportEntityId,
        // still give true; no espionage reports at all give false.
        bool hasEspionageReport = espionageReports.Any(z => z.OpponentParticipant.ReportEntityId == _targetEntity.ReportEntityId);
        return hasEspionageReport;
    }

    /// <summary>
    /// Dispatches to exactly one layout method, which writes only the slots it uses; the rest keep
    /// the array's default element.
    /// </summary>
    private void Setup(State _state)
    {
        _buttons = new MapButtonParameters[_mapObjectButtons.Length];
        
        switch (_state)
        {
            case State.None:
                break;

            case State.EntityEmpty:
                OnEntityEmpty();
                break;

            case State.EntityNeutral:
                OnEntityNeutral();
                break;

            case State.EntityNeutralRally:
                OnEntityNeutralRally();
                break;

            case State.EntityEnemy:
                OnEntityEnemy();
                break;

            case State.EntityNpcTutorial:
                OnEntityNpcTutorial();
                break;

            case State.EntityPersonalNpc:
                OnEntityPersonalNpc();
                break;

            case State.EntityNpc:
                OnEntityNpc();
                break;

            case State.EntityCorpMember:
                OnEntityCorpMember();
                break;

            case State.EntityCorpMemberReinforcing:
                OnEntityCorpMemberReinforcing();
                break;

            case State.EntitySelf:
                OnEntitySelf();
                break;
            
            case State.FleetSelf:
                OnFleetSelf();
                break;

            case State.FleetNeutral:
                OnFleetNeutral();
                break;

            case State.FleetEnemy:
                OnFleetEnemy();
                break;

            case State.FleetEnemyToCorpMember:
                OnFleetEnemyToCorpMember();
                break;

            case State.FleetCorpMemberAggressive:
                OnFleetCorpMemberAggressive();
                break;

            case State.FleetCorpMemberReinforcing:
                OnFleetCorpMemberReinforcing();
                break;

            case State.FleetCorpMemberSharingResources:
                OnFleetCorpMemberSharingResources();
                break;

            case State.SpyFleetCorpMember:
                OnSpyFleetCorpMember();
                break;

            case State.SpyFleetEnemyToCorpMember:
                OnSpyFleetEnemyToCorpMember();
                break;

            case State.SpyFleetEnemyOrNeutral:
                break;

            // Every declared State has a case, so only a value cast from outside the enum lands
            // here; it is logged and the empty layout is still applied.
            default:
                uLogger.Log("Map Object Popup state not implemented: " + _state);
                break;
        }
        // Runs for every state, including None, so a state with no layout resets every button with
        // unfilled slots.
        ApplyButtonParams();
    }

    /// <summary>
    /// Copies each slot's action, press handler, unlock predicate, cost function and shortfall
    /// handler onto the button at the same index.
    /// </summary>
    private void ApplyButtonParams()
    {
        // Skips applying when the parameter array is missing or sized differently from the
        // serialized buttons, leaving the buttons as they were.
        if (_buttons == null || _buttons.Length != _mapObjectButtons.Length)
        {
            return;
        }
        for (int i = 0; i < _mapObjectButtons.Length; i++)
        {
            var btnParams = _buttons[i];
            _mapObjectButtons[i].Setup(btnParams.ButtonAction, btnParams.OnPressedAction, btnParams.IsUnlockedFunc, btnParams.ActionCostFunc, btnParams.NotEnoughResFunc);
        }
    }

    private void OnEntityEmpty()
    {
        // An empty planet offers only teleport, with no unlock predicate or cost.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Teleport, _functionHandler.OnTeleportToEntityPressed);
    }

    private void OnEntityNeutral()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed);
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        // Spy is unlocked only while CanBeSpied returns Ok for the current user. Its cost comes
        // from GetSpyCostAction and a shortfall opens the purchase screen via
        // BuyRequiredResources.
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyEntityPressed, () => _targetEntity.CanBeSpied(GameClient.Instance.User) == GalaxyEntity.Result.Ok, GetSpyCostAction, BuyRequiredResources);
        // Attack is unlocked only while CanBeAttacked returns Ok; no cost function is given.
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Attack, _functionHandler.OnAttackEntityPressed, () => _targetEntity.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);
    }

    private void OnEntityNeutralRally()
    {
        // Reuses the neutral slots 0 to 3, then adds the rally button in slot 4 behind the same
        // CanBeAttacked check as Attack.
        OnEntityNeutral();
        _buttons[4].Setup(MapObjectPopupContextMenuButton.ButtonAction.CreateRally, _functionHandler.OnRallyPressed, () => _targetEntity.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);
    }

    private void OnEntityEnemy()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed);
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyEntityPressed, () => _targetEntity.CanBeSpied(GameClient.Instance.User) == GalaxyEntity.Result.Ok, GetSpyCostAction, BuyRequiredResources);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Attack, _functionHandler.OnAttackEntityPressed, () => _targetEntity.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);
    }

    private void OnEntityNpcTutorial()
    {
        // Slot 1 stays unfilled here. Attack uses the tutorial-specific handler and passes no
        // unlock predicate, unlike the Share and Info buttons, whose predicates return false.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Attack, _functionHandler.OnTutorialAttackNpcPressed);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Info, _functionHandler.OnNpcInfoPressed, () => false);
    }

    private void OnEntityPersonalNpc()
    {
        // Slots 0, 2 and 3 match the regular NPC layout except that Info replaces Share and slot 1
        // is left unfilled.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Info, _functionHandler.OnNpcInfoPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyEntityPressed, () => _targetEntity.CanBeSpied(GameClient.Instance.User) == GalaxyEntity.Result.Ok, GetSpyCostAction, BuyRequiredResources);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Attack, _functionHandler.OnAttackEntityPressed, () => _targetEntity.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);
    }

    private void OnEntityNpc()
    {
        // The only Share button whose unlock predicate is given explicitly and returns true.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed, () => true);
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.Info, _functionHandler.OnNpcInfoPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyEntityPressed, () => _targetEntity.CanBeSpied(GameClient.Instance.User) == GalaxyEntity.Result.Ok, GetSpyCostAction, BuyRequiredResources);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Attack, _functionHandler.OnAttackEntityPressed, () => _targetEntity.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);
    }

    private void OnEntityCorpMember()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed);
        // Both corporation-member actions pass unlock predicates that return false; Share and Chat
        // pass none.
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.Reinforce, _functionHandler.OnReinforceCorpMemberPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Resources, _functionHandler.OnSponsorCorpMemberWithResourcesPressed, () => false);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
    }

    private void OnEntityCorpMemberReinforcing()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed);
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.Recall, _functionHandler.OnRecallReinforcementsFromCorpMemberPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Resources, _functionHandler.OnSponsorCorpMemberWithResourcesPressed, () => false);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
    }

    private void OnEntitySelf()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareEntityPressed);
        // The player's own planet gets no spy, attack or chat buttons, only share, enter base and
        // buff.
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.EnterBase, _functionHandler.OnEnterBasePressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Buff, _functionHandler.OnBuffSelfPressed);
    }

    private void OnFleetSelf()
    {
        // Reached only from the flight Setup overload, for the player's own fleet while ToHomeTP
        // is inactive.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.ReturnFleet, _functionHandler.OnReturnFleetPressed);
    }
    
    private void OnFleetNeutral()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        // Unlike entity spying, this spy button has no unlock predicate, cost function or
        // shortfall handler.
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyAnotherPlayersFlightPressed);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Intercept, _functionHandler.OnInterceptFlightPressed, () => false);
    }

    private void OnFleetEnemy()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyAnotherPlayersFlightPressed);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Intercept, _functionHandler.OnInterceptFlightPressed, () => false);
    }

    private void OnFleetEnemyToCorpMember()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.Spy, _functionHandler.OnSpyAnotherPlayersFlightPressed);
        _buttons[3].Setup(MapObjectPopupContextMenuButton.ButtonAction.Intercept, _functionHandler.OnInterceptFlightPressed, () => false);
    }

    private void OnFleetCorpMemberAggressive()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        // Slot 1 lets the player join the corporation member's attack; slot 2 moves to the
        // flight's target.
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.JoinAttack, _functionHandler.OnJoinAttackPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.GoToTarget, _functionHandler.OnGoToFlightTargetPressed);
    }

    private void OnFleetCorpMemberReinforcing()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        _buttons[1].Setup(MapObjectPopupContextMenuButton.ButtonAction.JoinReinforce, _functionHandler.OnJoinReinforceCorpMemberPressed, () => false);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.GoToTarget, _functionHandler.OnGoToFlightTargetPressed);
    }

    private void OnFleetCorpMemberSharingResources()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Chat, _functionHandler.OnChatPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.GoToTarget, _functionHandler.OnGoToFlightTargetPressed);
    }

    private void OnSpyFleetCorpMember()
    {
        // Share goes through the flight share handler, while the enemy variant below uses the spy
        // flight share handler.
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareFlightPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.GoToTarget, _functionHandler.OnGoToFlightTargetPressed);
    }

    private void OnSpyFleetEnemyToCorpMember()
    {
        _buttons[0].Setup(MapObjectPopupContextMenuButton.ButtonAction.Share, _functionHandler.OnShareSpyFlightPressed);
        _buttons[2].Setup(MapObjectPopupContextMenuButton.ButtonAction.GoToTarget, _functionHandler.OnGoToFlightTargetPressed);
    }

    /// <summary>
    /// Asks the user's flight module for the espionage cost against the current target's Id each
    /// time it is called, so the cost follows target changes.
    /// </summary>
    private Resources GetSpyCostAction()
    {
        return GameClient.Instance.User.Flights.GetEspionageCost(_targetEntity.Id);
    }

    private void BuyRequiredResources()
    {
        // Recomputes the cost at press time rather than reusing a value captured when the layout
        // was built.
        var spyCostAction = GetSpyCostAction();
        var spyCost = spyCostAction;

        var reason = NLocaleSystem.GetString(EspionageLocaleKey);
        string spriteName = EspionageIconSprite;
        // The item target is not tied to a specific entity: its Id is left as an empty string and
        // its type is EntityType.Any.
        var itemTarget = new ItemTarget {Id = string.Empty, TargetType = EntityType.Any};
        
        NResourcesContextUseScreenParameters resourcesContextUseScreenParameters =
            new NResourcesContextUseScreenParameters(spyCost, reason, spriteName, itemTarget);

        // Opens the resources context screen with the spy cost, the localized reason and the icon,
        // so the player can cover the shortfall.
        QUATELORSystem.Instance.ShowScreen(ScreenType.ResourcesContext, resourcesContextUseScreenParameters);
    }
}
