/*
 * Pairs a BBCode kind with the opening and closing tag strings written around text.
 */
namespace QUATELOR.Common.Helpers.BBCode
{
    public interface IBBCodeTag
    {
        BBCode TagCode { get; }
        string OpeningTag { get; }
        string ClosingTag { get; }
    }
}
