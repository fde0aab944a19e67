/*
 * An empty StringEnum subtype tagged with the display name error_name/td.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("error_name/td")]
    public sealed class ErrorName : StringEnum
    {
    }
}
