namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Marks a tutorial step that waits for a game event (a building started or finished, a
    /// research, a quest reward, a training) handled by a milestone step processor; playing a
    /// sequence from a step resumes at the next milestone.
    /// </summary>
    public interface IMilestoneTutorialStep
    {
    }
}
