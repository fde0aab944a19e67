/*
 * An empty StringEnum subtype tagged with the display name language_change/td32.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("language_change/td32")]
    public sealed class LanguageChange : StringEnum
    {
    }
}
