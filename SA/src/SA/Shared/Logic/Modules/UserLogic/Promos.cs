/*
 * Declares the data shapes for triggerable promos: a cooldown, groups of dependencies,
 * subscriptions and an optional tier-rotation threshold. Each dependency subclass reports a fixed
 * Type so it can be checked without testing its runtime class. PushSettings is a MessagePack
 * record of push preferences.
 */
using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class TriggerablePromo
    {
        public string PromoId;
        public double CooldownM;
        public List<PromoDependency[]> Dependensies;

        public PromoSubscription[] Subscriptions;
        /// <summary>
        /// Null means no threshold is configured.
        /// </summary>
        public int? TierRotationThreshold;
    }
    
    public abstract class PromoDependency
    {
        /// <summary>
        /// Each subclass returns a constant, so the kind is known from the object alone.
        /// </summary>
        public abstract PromoDependencyType Type { get; }
    }

    public class BoughtPromoDependency : PromoDependency
    {
        public string Id;

        public override PromoDependencyType Type => PromoDependencyType.PromoBought;
    }

    public class QuestPromoDependency : PromoDependency
    {
        public int Id;
        
        public override PromoDependencyType Type => PromoDependencyType.QuestRewarded;
    }
	
	public class BuildingPromoDependency : PromoDependency
    {
        public string Id;
        public int Level;
        
        public override PromoDependencyType Type => PromoDependencyType.Building;
    }
	
	public class TechnologyPromoDependency : PromoDependency
    {
        public string Id;
        public int Level;
        
        public override PromoDependencyType Type => PromoDependencyType.Technology;
    }

    public class PromoSubscription
    {
        public PromoSubscriptionType Type;
        public string Id;
    }

    [MessagePackObject]
    public sealed class PushSettings
    {
        [Key(0)]
        public long MinEnemyPower { get; set; }

        [Key(1)]
        public PushTypes AllowedPushes { get; set; }

        public PushSettings()
        {
            // A new PushSettings allows the Default pushes, and MinEnemyPower starts at 0.
            AllowedPushes = PushTypes.Default;
        }
    }
}
