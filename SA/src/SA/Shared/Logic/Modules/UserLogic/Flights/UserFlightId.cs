using System;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    /// <summary>
    /// Id of a flight across users: the owner's user id with the flight id, which is unique only
    /// within one user.
    /// </summary>
    public struct UserFlightId : IEquatable<UserFlightId>
    {
        public UserFlightId(int userId, int flightId)
        {
            UserId = userId;
            FlightId = flightId;
        }

        public int UserId { get; }

        public int FlightId { get; }

        public bool Equals(UserFlightId other)
        {
            return UserId == other.UserId && FlightId == other.FlightId;
        }

        public override bool Equals(object obj)
        {
            return obj is UserFlightId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (UserId * 397) ^ FlightId;
        }

        public override string ToString()
        {
            return UserId + "/" + FlightId;
        }
    }
}
