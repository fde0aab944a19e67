/*
 * Drives one button in a map-object popup menu. Init links the parent menu, and Setup binds an
 * action with optional unlock, cost and not-enough-resources callbacks, then sets the icon, label
 * and visual style. A press starts a coroutine that waits for the end of the frame and refreshes
 * the lock state. If the button is unlocked, it checks the cost against the player's planet
 * resources, then runs the bound action and reports the result to the parent. While the button's
 * alpha is not 1, Update re-checks the lock and cost state every few seconds. For Spy, Init must
 * come before Setup, because the refresh asks the parent menu for an espionage report.
 */
using DG.Tweening;
using QUATELOR.Common;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Storable.UserLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

public class MapObjectPopupContextMenuButton : MonoBehaviour
{
    public enum VisualState
    {
        Common = 0x0,
        Aggressive = 0x14,
    }

    [SerializeField]
    private ViewStateControllerMapObjectPopupButton _viewStateController;

    [SerializeField]
    private UISprite _iconSprite;

    [SerializeField]
    private NLocalizedButton _button;

    [SerializeField]
    private UILabel _costLabel;

    [SerializeField]
    private GameObject _lockSign;

    [SerializeField]
    private GameObject _reportSign;

    private MapObjectPopupContextMenuButton.ButtonAction _buttonAction;

    private MapObjectPopupContextMenuMenu _superController;

    private Func<bool> _onPressedFunc;

    private Func<bool> _isUnlockedFunc;

    private Func<Resources> _actionCostFunc;

    private Action _notEnoughResFunc;

    private const float RefreshStateInterval = 3f;

    /// <summary>
    /// Time.time of the last refresh, reset by Setup and by every RefreshButtonState call; Update
    /// compares it with RefreshStateInterval.
    /// </summary>
    private float _lastRefreshTimer;

    private bool _isUnlocked;

    /// <summary>
    /// Prefix for the localization id, and the sprite name used for actions missing from
    /// _actionSpritesMap; for example Recall gives "MapObjectPopup_Recall".
    /// </summary>
    private readonly string DefaultActionPrefix = "MapObjectPopup_";

    /// <summary>
    /// Actions not listed here take their icon from DefaultActionPrefix plus the action name.
    /// </summary>
    private readonly Dictionary<MapObjectPopupContextMenuButton.ButtonAction, string> _actionSpritesMap = new Dictionary<MapObjectPopupContextMenuButton.ButtonAction, string>
    {
        {
            MapObjectPopupContextMenuButton.ButtonAction.Share,
            "common_icon_Share_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Info,
            "common_icon_PiratProfile_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Profile,
            "common_icon_Profile_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Spy,
            "common_icon_spy_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Attack,
            "common_icon_Attack_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Buff,
            "common_icon_boosts_blue_m"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Chat,
            "common_icon_chat_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.EnterBase,
            "common_icon_ToBase_space"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.CreateRally,
            "common_icon_FlightFleets_rally_M"
        },
        {
            MapObjectPopupContextMenuButton.ButtonAction.Teleport,
            "common_icon_Profile_space"
        }
    };

    /// <summary>
    /// Created once and reused so that OnDisable removes the same instance that OnEnable added.
    /// </summary>
    private EventDelegate _buttonDelegate;

    private bool _isInited;

    private AnimatedAlpha _animatedAlpha;

    /// <summary>
    /// Holds the running press coroutine so ProcessButtonPress can stop its own handle.
    /// </summary>
    private Coroutine _cachedCoroutine;

    public enum ButtonAction
    {
        None = 0x0,
        Bookmark = 0x1,
        Share = 0x2,
        Teleport = 28,
        Profile = 0x3,
        Info = 0x4,
        Reinforce = 0x5,
        Recall = 0x6,
        Resources = 0x7,
        EnterBase = 0x8,
        Buff = 0x9,
        GoToTarget = 0xA,
        JoinReinforce = 0xB,
        Chat = 0xC,
        Spy = 0x15,
        Attack = 0x16,
        CreateRally = 27,
        JoinRally = 0x17,
        Intercept = 0x18,
        JoinAttack = 0x19,
        ReturnFleet = 0x1A,
    }

    /// <summary>
    /// Looked up with GetComponent on first access and cached; a null result is looked up again on
    /// the next access.
    /// </summary>
    private AnimatedAlpha AnimatedAlpha
    {
        get
        {
            return _animatedAlpha ?? (_animatedAlpha = GetComponent<AnimatedAlpha>());
        }
    }

    /// <summary>
    /// Only the first call takes effect, so a button stays bound to the first menu it was given.
    /// </summary>
    public void Init(MapObjectPopupContextMenuMenu menu)
    {
        if (!_isInited)
        {
            _superController = menu;
            _isInited = true;
        }
    }

    /// <summary>
    /// Any null optional callback means "always unlocked", "no cost" or "no shortfall handler".
    /// None hides the button and returns before any state, label or icon is set. The six combat
    /// actions get the Aggressive style and every other action gets Common.
    /// </summary>
    public void Setup(MapObjectPopupContextMenuButton.ButtonAction buttonAction, Func<bool> onPressedAction, Func<bool> isUnlockedFunc = null, Func<Resources> actionCostFunc = null, Action notEnoughResFunc = null)
    {
        _buttonAction = buttonAction;
        _onPressedFunc = onPressedAction;
        _isUnlockedFunc = isUnlockedFunc;
        _actionCostFunc = actionCostFunc;
        _notEnoughResFunc = notEnoughResFunc;
        _lastRefreshTimer = Time.time;
        switch (buttonAction)
        {
            case MapObjectPopupContextMenuButton.ButtonAction.None:
                base.gameObject.SetActive(false);
                return;

            default:
                SwitchState(VSM_Prefab_MapPopupButton.Managers.VSM_MapObjectPopupButton, VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButton.Common);
                break;

            case MapObjectPopupContextMenuButton.ButtonAction.Spy:
            case MapObjectPopupContextMenuButton.ButtonAction.Attack:
            case MapObjectPopupContextMenuButton.ButtonAction.JoinRally:
            case MapObjectPopupContextMenuButton.ButtonAction.Intercept:
            case MapObjectPopupContextMenuButton.ButtonAction.JoinAttack:
            case MapObjectPopupContextMenuButton.ButtonAction.CreateRally:
                SwitchState(VSM_Prefab_MapPopupButton.Managers.VSM_MapObjectPopupButton, VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButton.Aggressive);
                break;
        }
        // Forced so that the lock, cost and report visuals are set even when _isUnlocked has not
        // changed since an earlier binding.
        RefreshButtonState(true);
        _button.SetStringId(DefaultActionPrefix + buttonAction);
        if (_actionSpritesMap.ContainsKey(buttonAction))
        {
            _iconSprite.spriteName = _actionSpritesMap[buttonAction];
        }
        else
        {
            _iconSprite.spriteName = DefaultActionPrefix + buttonAction;
        }
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Without a bound action, a press only logs a warning and nothing reaches the parent menu.
    /// </summary>
    private void OnButtonPressed()
    {
        if (_onPressedFunc == null)
        {
            uLogger.Log("Button " + _buttonAction + " was not assigned an action!", uLogLevel.Warning);
        }
        else
        {
            _cachedCoroutine = StartCoroutine(ProcessButtonPress());
        }
    }

    /// <summary>
    /// The resource check runs only when the button is unlocked and both a cost function and a
    /// shortfall handler are set. On a shortfall, the handler runs, the menu is told true, and the
    /// action is skipped. A locked button skips the check but still runs _onPressedFunc, whose
    /// return value goes to the menu.
    /// </summary>
    private IEnumerator ProcessButtonPress()
    {
        yield return new WaitForEndOfFrame();
        StopCoroutine(_cachedCoroutine);
        bool skipAction = false;
        RefreshButtonState(false);

        bool isUnlocked = _isUnlocked;
        if (isUnlocked && _actionCostFunc != null && _notEnoughResFunc != null)
        {
            bool success = IsEnoughResources(_actionCostFunc());

            if (!success)
            {
                _notEnoughResFunc();
                _superController.OnAnyButtonPressed(true);
                skipAction = true;
            }
        }
        if (!skipAction)
        {
            bool actionDone = _onPressedFunc();
            _superController.OnAnyButtonPressed(actionDone);
        }
    }

    /// <summary>
    /// Not forced, the refresh returns early only when the button was locked and is still locked.
    /// For example, false then false returns, but true then true recomputes the cost, which can
    /// change with resources.
    /// </summary>
    private void RefreshButtonState(bool forced)
    {
        bool isUnlocked = _isUnlockedFunc == null || _isUnlockedFunc();
        _lastRefreshTimer = Time.time;
        if (!forced && isUnlocked == _isUnlocked && !isUnlocked)
        {
            return;
        }

        _isUnlocked = isUnlocked;
        VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButtonLock lockState = VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButtonLock.Normal;

        // With no cost function the lock state stays Normal. Otherwise it becomes Paid when the
        // planet can afford the cost and NotEnoughResources when it cannot, and the label shows
        // the cost's AM value.
        if (_actionCostFunc != null)
        {
            Resources resource = _actionCostFunc();
            bool success = IsEnoughResources(resource);
            _costLabel.text = ValueFormatHelper.ApplyFormatDouble(resource.AM, ValueFormatDouble.Default);

            if (success)
            {
                lockState = VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButtonLock.Paid;
            }
            else
            {
                lockState = VSM_Prefab_MapPopupButton.VSM_MapObjectPopupButtonLock.NotEnoughResources;
            }
        }
        SwitchState(VSM_Prefab_MapPopupButton.Managers.VSM_MapObjectPopupButtonLock, lockState);

        // The && short-circuits, so the parent menu is queried only for Spy buttons.
        _reportSign.SetActive(_buttonAction == MapObjectPopupContextMenuButton.ButtonAction.Spy && _superController.HasEspionageReport());

        _lockSign.SetActive(!isUnlocked);
    }

    /// <summary>
    /// Enough means the planet's resources are not less than the cost by IsLess with its second
    /// argument true.
    /// </summary>
    private bool IsEnoughResources(Resources cost)
    {
        SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet planet = GameClient.Instance.User.Planets.Planet;
        return !planet.Resources.IsLess(cost, true);
    }

    protected void Update()
    {
        // Periodic refreshes run only while the alpha differs from 1 by at least float.Epsilon, at
        // most once per RefreshStateInterval seconds.
        if (Mathf.Abs(AnimatedAlpha.Alpha - 1f) >= float.Epsilon)
        {
            if (Time.time >= _lastRefreshTimer + RefreshStateInterval)
            {
                RefreshButtonState(false);
            }
        }
    }

    protected void OnEnable()
    {
        if (_buttonDelegate == null)
        {
            _buttonDelegate = new SafeEventDelegate(OnButtonPressed);
        }
        // Runs on each enable; OnDisable's removal keeps repeated enable cycles from adding the
        // handler twice.
        _button.onClick.Add(_buttonDelegate);
    }

    protected void OnDisable()
    {
        if (_button.onClick.Contains(_buttonDelegate))
        {
            _button.onClick.Remove(_buttonDelegate);
        }
    }

    private void SwitchState(VSM_Prefab_MapPopupButton.Managers manager, Enum state)
    {
        // The manager and state are passed by their enum names, with a zero duration so the switch
        // takes effect at once.
        _viewStateController.SwitchIntoState(manager.ToString(), state.ToString(), 0f, Ease.Flash, false);
    }
}
