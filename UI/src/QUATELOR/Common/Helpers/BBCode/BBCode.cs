/*
 * Names the BBCode tag kinds: bold, colour, clear colour and colour code.
 */
namespace QUATELOR.Common.Helpers.BBCode
{
    public enum BBCode
    {
        Bold,
        ClearColor,
        Color,
        ColorCode,
    }
}
