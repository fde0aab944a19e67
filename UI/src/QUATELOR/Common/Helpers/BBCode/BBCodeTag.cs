namespace QUATELOR.Common.Helpers.BBCode
{
    /// <summary>
    /// A plain NGUI markup tag: bold ("[b]".."[/b]") or clear colour ("[c]".."[/c]", the text keeps its own colour
    /// and ignores the label's tint).
    /// </summary>
    public class BBCodeTag : IBBCodeTag
    {
        public BBCodeTag(BBCode tagCode)
        {
            TagCode = tagCode;
        }

        public BBCode TagCode { get; private set; }

        public string OpeningTag
        {
            get
            {
                switch (TagCode)
                {
                    case BBCode.Bold:
                        return "[b]";
                    case BBCode.ClearColor:
                        return "[c]";
                    default:
                        return string.Empty;
                }
            }
        }

        public string ClosingTag
        {
            get
            {
                switch (TagCode)
                {
                    case BBCode.Bold:
                        return "[/b]";
                    case BBCode.ClearColor:
                        return "[/c]";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
