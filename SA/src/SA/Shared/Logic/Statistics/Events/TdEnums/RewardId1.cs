/*
 * An empty StringEnum subtype for reward slot 1, display name reward_id_1/td32.
 */
using System.ComponentModel;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events.TdEnums
{
    [DisplayName("reward_id_1/td32")]
    public sealed class RewardId1 : StringEnum
    {
	    
    }
}
