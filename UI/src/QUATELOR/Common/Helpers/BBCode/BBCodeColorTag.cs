using QUATELOR.Common.Helpers.NConstants;
using UnityEngine;

namespace QUATELOR.Common.Helpers.BBCode
{
    /// <summary>
    /// NGUI colour markup: "[rrggbb]" or "[rrggbbaa]" before the text and "[-]" after it. Made from a colour, a hex
    /// string, or a palette colour code.
    /// </summary>
    public class BBCodeColorTag : IBBCodeTag
    {
        private readonly string _hex;

        public BBCodeColorTag(Color color)
        {
            TagCode = BBCode.Color;
            _hex = NColoursHelper.ColorToHex(color);
        }

        public BBCodeColorTag(string hex)
        {
            TagCode = BBCode.Color;
            _hex = (hex ?? string.Empty).TrimStart('#');
        }

        public BBCodeColorTag(ColourCode code)
        {
            TagCode = BBCode.ColorCode;
            _hex = NColoursHelper.ColourHex(code);
        }

        public BBCode TagCode { get; private set; }

        public string OpeningTag => "[" + _hex + "]";

        public string ClosingTag => "[-]";
    }
}
