using System;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    /// <summary>
    /// Id of a user's timeline: the timeline number within the user together with the user id.
    /// The default value (0, 0) is the uninited id.
    /// </summary>
    public struct UserTimelineId : IEquatable<UserTimelineId>
    {
        private readonly int _timelineId;
        private readonly int _userId;

        public UserTimelineId(int timelineId, int userId)
        {
            _timelineId = timelineId;
            _userId = userId;
        }

        public int TimelineId => _timelineId;

        public int UserId => _userId;

        public bool Equals(UserTimelineId other)
        {
            return _timelineId == other._timelineId && _userId == other._userId;
        }

        public override bool Equals(object obj)
        {
            return obj is UserTimelineId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (_timelineId * 397) ^ _userId;
        }

        public override string ToString()
        {
            return _userId + "/" + _timelineId;
        }
    }
}
