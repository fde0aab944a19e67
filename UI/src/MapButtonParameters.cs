/*
 * Holds one popup context-menu button's action kind together with delegates for pressing it,
 * checking whether it is unlocked, getting its resource cost and reacting when resources fall
 * short.
 */
using System;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NGlobalMapScreen.Widgets;

public struct MapButtonParameters
{
    public MapObjectPopupContextMenuButton.ButtonAction ButtonAction { get; private set; }
    public Func<bool> OnPressedAction { get; private set; }
    public Func<bool> IsUnlockedFunc { get; private set; }
    public Func<Resources> ActionCostFunc { get; private set; }
    public Action NotEnoughResFunc { get; private set; }

    /// <summary>
    /// Only buttonAction and onPressedAction are required, and the other three stay null when
    /// omitted; because this is a struct, calling Setup on a copy changes only that copy.
    /// </summary>
    public void Setup(MapObjectPopupContextMenuButton.ButtonAction buttonAction, Func<bool> onPressedAction,
        Func<bool> isUnlockedFunc = null, Func<Resources> actionCostFunc = null, Action notEnoughResFunc = null)
    {
        ButtonAction = buttonAction;
        OnPressedAction = onPressedAction;
        IsUnlockedFunc = isUnlockedFunc;
        ActionCostFunc = actionCostFunc;
        NotEnoughResFunc = notEnoughResFunc;
    }
}
