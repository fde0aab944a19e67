namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    /// <summary>
    /// A click handler that the tutorial puts on a button in place of its own handlers, tagged
    /// with the id of the tutorial target (step TargetID) it stands for.
    /// </summary>
    public class EventDelegateCustom : EventDelegate
    {
        public readonly string TargetId;

        public EventDelegateCustom(Callback call, string targetId) : base(call)
        {
            TargetId = targetId;
        }
    }
}
