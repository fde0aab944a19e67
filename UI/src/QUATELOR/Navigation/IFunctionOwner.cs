/*
 * Lets a view expose buttons keyed by function type. Because this is a Dictionary, each owner
 * holds at most one button per ButtonFunctionTypes value.
 */
using System.Collections.Generic;

namespace QUATELOR.Navigation
{
    public interface IFunctionOwner
    {
        Dictionary<ButtonFunctionTypes,UIButton> FunctionRouteButtons { get; }
    }

    /// <summary>
    /// The 19 members take implicit values 0 to 18 in declaration order, so inserting a member
    /// shifts every later value.
    /// </summary>
    public enum ButtonFunctionTypes
    {
        Build,
        Research,
        SpeedUp,
        UseAppropriateItem,
        QuestCompletedHTBuildSpaceport,
        QuestCompletedHTStartProductionLightFighter,
        QuestCompletedHTAttackPirates,
        QuestInProgress,
        FakePirateLabelButton,
        FakeAttackButton,
        Train,
        Activate,
        SendButton,
        GetPrediction,
        BattleReports,
        HideAllUnits,
        ReturnAllUnits,
        ShowClaim,
        BackButton
    }
}
