/*
 * An empty StringEnum subtype tagged with the display name currency_code/td16.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("currency_code/td16")]
    public sealed class CurrencyCode : StringEnum
    {
    }
}
