using UnityEngine;

namespace QUATELOR.Common.Helpers.NConstants
{
    /// <summary>
    /// Named colours of counters and flight states: a badge colour and the text colour that goes
    /// on it, taken from the UI palette.
    /// </summary>
    public static class NViewConstants
    {
        public static readonly Color BLUE = NColoursHelper.Colour(ColourCode.UIBlue);
        public static readonly Color BLUE_TEXT = NColoursHelper.Colour(ColourCode.TextLightBlue);
        public static readonly Color ORANGE = NColoursHelper.Colour(ColourCode.NPCPolymer);
        public static readonly Color ORANGE_TEXT = NColoursHelper.Colour(ColourCode.TextLightCoffee);
        public static readonly Color RED = NColoursHelper.Colour(ColourCode.UIRed);
        public static readonly Color LIGHT_GREEN = NColoursHelper.Colour(ColourCode.TextLightGreen);
    }
}
