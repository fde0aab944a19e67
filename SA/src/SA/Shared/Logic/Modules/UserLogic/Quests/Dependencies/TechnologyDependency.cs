/*
 * Quest dependency met once the user's technology with id TargetId has reached Level or higher. It
 * is keyed on the TechnologyResearched event with a TargetStringIdAndCountKey made of the id and
 * level. All fields are fixed in the constructor, so the key and the values that ToInfoT returns
 * never change after creation.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public sealed class TechnologyDependency :
        QuestDependency<TechnologyDependencyInfo>,
        ITargetIdQuestDependency<string>,
        ILevelQuestDependency
    {
        private readonly string _targetId;
        private readonly int _level;

        private readonly QuestDependencyEventKey _dependencyEventKey;

        public TechnologyDependency(TechnologyDependencyInfo dependencyInfo)
        {
            if (dependencyInfo == null)
            {
                throw new ArgumentNullException(nameof(dependencyInfo));
            }

            //One instance of each string is found in the dictionary
            _targetId = string.Intern(dependencyInfo.TargetId);

            // Levels below 1 become 1, so Level 0 is treated as needing the technology at level 1.
            _level = Math.Max(dependencyInfo.Level, 1);

            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.TechnologyResearched, 
                new TargetStringIdAndCountKey(TargetId, Level));
        }

        public string TargetId => _targetId;

        public int Level => _level;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            return user.Technologies.GetTechnologyLevel(TargetId) >= Level;
        }

        public override TechnologyDependencyInfo ToInfoT()
        {
            return new TechnologyDependencyInfo
            {
                TargetId = _targetId,
                Level = _level,
            };
        }
    }
}
