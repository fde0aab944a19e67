/*
 * An empty StringEnum subtype whose display name is descr/td, not its class name.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("descr/td")]
    public sealed class ErrorType : StringEnum
    {
    }
}
