/*
 * Plain value holder pairing a title, a variant of the title with a reason, and a description; the
 * constructor sets all three fields.
 */
namespace UI.Helpers
{
    public struct TitleAndDescription
    {
        public string Title;
        public string TitleWithReason;
        public string Description;

        public TitleAndDescription(string title, string titleWithReason, string description)
        {
            Title = title;
            TitleWithReason = titleWithReason;
            Description = description;
        }
    }
}
