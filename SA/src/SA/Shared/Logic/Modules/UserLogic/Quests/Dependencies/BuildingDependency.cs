/*
 * Quest dependency that is met once the current planet has the building with id TargetId at Level
 * or higher. The constructor copies the info, clamps the level and builds the event key once, so
 * DependencyEventKey returns the same value for the whole life of the object, and ToInfoT rebuilds
 * an info object from the stored fields.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public sealed class BuildingDependency :
        QuestDependency<BuildingDependencyInfo>,
        ITargetIdQuestDependency<string>,
        ILevelQuestDependency
    {
        private readonly string _targetId;
        private readonly int _level;

        private readonly QuestDependencyEventKey _dependencyEventKey;

        public BuildingDependency(BuildingDependencyInfo dependencyInfo)
        {
            if (dependencyInfo == null)
            {
                throw new ArgumentNullException(nameof(dependencyInfo));
            }

            _targetId = dependencyInfo.TargetId;
            // Levels below 1 are raised to 1, so an info with Level 0 or -2 still needs the
            // building at level 1, and ToInfoT then reports 1 rather than the value it was given.
            _level = Math.Max(dependencyInfo.Level, 1);

            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.BuildingBuiltOrUpgraded, new TargetStringIdAndCountKey(TargetId, Level));
        }

        public string TargetId => _targetId;

        public int Level => _level;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            return user.Planets.Planet != null && user.Planets.Planet.BuildingsModule.GetBuildingLevel(TargetId) >= Level;
        }

        public override BuildingDependencyInfo ToInfoT()
        {
            return new BuildingDependencyInfo
            {
                TargetId = _targetId,
                Level = _level,
            };
        }
    }
}
