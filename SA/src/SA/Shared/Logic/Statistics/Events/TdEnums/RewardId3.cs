/*
 * An empty StringEnum subtype for reward slot 3, display name reward_id_3/td32.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("reward_id_3/td32")]
    public sealed class RewardId3 : StringEnum
    {
	    
    }
}
