namespace Client.Base.Validation
{
    /// <summary>
    /// Matches timelines completed locally with the server's confirmation that they completed.
    /// </summary>
    public class TimelineCompletionValidator : TimelineValidator
    {
        protected override string Type
        {
            get { return "completion"; }
        }
    }
}
