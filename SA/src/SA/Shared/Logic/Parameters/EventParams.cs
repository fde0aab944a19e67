/*
 * Plain data types for event configuration. EventParams holds the shared fields, with a repeatable
 * variant that adds a start offset and a triggerable variant that adds prerequisites. The reward
 * and milestone types are serialized with MessagePack.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Parameters
{
    public class EventParams
    {
        public int EventId;
        public int[] LeagueIds;
        public bool Corporate;
        public int DurationM;
        public EventType Type;
		
        public EventLeagueRewards[] Rewards;

        public EventLeagueMilestones[] Milestones;

        public EventRule[] Rules;
    }

    public sealed class RepeatableEventParams : EventParams
    {
        public double StartTimeFromPeriodStartM;
    }

    public sealed class TriggerbleEventParams : EventParams
    {
        public DailyEventPrerequisite[] Prerequisites;
    }

    /// <summary>
    /// The Key numbers fix each property's slot in the MessagePack array, so renumbering or reusing
    /// a key breaks reading data written with the old layout.
    /// </summary>
    [MessagePackObject]
    public sealed class EventReward
    {
        [Key(0)]
        public int PlaceFrom { get; set; }

        [Key(1)]
        public int PlaceTo { get; set; }

        [Key(2)]                              //Path to UI element
        public string RewardDescription { get; set; }

        [Key(3)]
        public ItemInfo[] Reward { get; set; }
    }

    /// <summary>
    /// Groups place-range rewards under a single LeagueId.
    /// </summary>
    [MessagePackObject]
    public sealed class EventLeagueRewards
    {
        [Key(0)]
        public int LeagueId { get; set; }

        [Key(1)]
        public EventReward[] Rewards { get; set; }
    }

    [MessagePackObject]
    public sealed class EventLeagueMilestones
    {
        [Key(0)]
        public int LeagueId { get; set; }

        [Key(1)]
        public EventMilestone[] Milestones { get; set; }
    }

    [MessagePackObject]
    public sealed class EventMilestone
    {
        [Key(0)]
        public int PointsCount { get; set; }

        [Key(1)] //Path to UI element
        public string RewardDescription { get; set; }

        [Key(2)]
        public ItemInfo[] Reward { get; set; }
    }

    public sealed class EventRule
    {
        public string Left;
        public string[] LeftParams;

        public string Right;
        public string[] RightParams;
    }

    /// <summary>
    /// Subclasses report their kind through Type, so consumers can switch on PrerequisiteType
    /// instead of testing runtime types.
    /// </summary>
    public abstract class DailyEventPrerequisite
    {
        public abstract PrerequisiteType Type { get; }
    }

    public class BuildingDailyEventPrerequisite : DailyEventPrerequisite
    {
        public string Id;
        public int Level;

        public override PrerequisiteType Type => PrerequisiteType.Building;
    }

    public class TechnologyDailyEventPrerequisite : DailyEventPrerequisite
    {
        public string Id;
        public int Level;

        public override PrerequisiteType Type => PrerequisiteType.Technology;
    }

    /// <summary>
    /// Carries no data; only its Type sets it apart.
    /// </summary>
    public class TutorialDailyEventPrerequisite : DailyEventPrerequisite
    {
        public override PrerequisiteType Type => PrerequisiteType.Tutorial;
    }
}
