namespace Client.Base.Validation
{
    /// <summary>
    /// Matches timelines started locally with the server's confirmation that it started them.
    /// </summary>
    public class TimelineCreationValidator : TimelineValidator
    {
        protected override string Type
        {
            get { return "creation"; }
        }
    }
}
