namespace SA.Shared.Client
{
    /// <summary>
    /// One cell of the technology tree layout: the technology (or "Connector" for a cell that only
    /// draws lines) at a 1-based column and a row, and the rows its lines come in from and go out to.
    /// </summary>
    public class TechNode
    {
        public enum NodePosition
        {
            NONE,
            TOP,
            MIDDLE,
            BOTTOM
        }

        public string TechId { get; set; }
        public int Column { get; set; }
        public NodePosition Row { get; set; }
        public NodePosition? In { get; set; }
        public NodePosition? Out { get; set; }
    }
}
