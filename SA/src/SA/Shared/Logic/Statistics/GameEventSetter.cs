/*
 * Stamps statistics events with the common header through the base setter. For game events, when a
 * user is known, it also copies the player's identity, progress and home-planet resources,
 * clamping negative values to zero before the unsigned casts.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;

namespace SA.Shared.Logic.Statistics
{
    /// <summary>
    /// The header setter once a user is logged in: game events also get the player's snapshot
    /// (id, session, visits, registration date, power and the home planet's resources).
    /// </summary>
    public class GameEventSetter : StatisticsEventSetter
    {
        private readonly User _user;
        private readonly string _sessionId;

        public GameEventSetter(string project, Env env, User user, uint logicVersion, string sessionId, string realmId)
            : base(project, env, logicVersion, realmId)
        {
            _user = user;
            _sessionId = sessionId;
        }

        public override void Set(StatisticsEvent @event)
        {
            base.Set(@event);

            var gameEvent = @event as GameEvent;
            // An event that is not a GameEvent, or a setter built without a user, keeps only the
            // base header.
            if (gameEvent == null || _user == null)
            {
                return;
            }

            gameEvent.UserId = _user.Id;
            gameEvent.SessionId = _sessionId;
            // Math.Max guards the unsigned casts: a negative count such as -5 would otherwise wrap
            // to a huge number, and with the guard it is sent as 0.
            gameEvent.LoginCount = (uint)Math.Max(0, _user.LoginCount);
            gameEvent.Regdate = _user.FirstLoginTime;
            gameEvent.Power = (ulong)Math.Max(0L, _user.Power);
            gameEvent.FleetPower = (ulong)Math.Max(0L, _user.FleetPower);

            // Without a planet collection or home planet, the resource fields are left untouched.
            var planet = _user.Planets != null ? _user.Planets.Planet : null;
            if (planet != null)
            {
                var resources = planet.Resources;
                // The cast from double truncates, so 12.7 metal is sent as 12.
                gameEvent.Metal = (ulong)Math.Max(0d, resources.Metal);
                gameEvent.Poly = (ulong)Math.Max(0d, resources.Polymer);
                gameEvent.AM = (ulong)Math.Max(0d, resources.AM);
            }
        }
    }
}
