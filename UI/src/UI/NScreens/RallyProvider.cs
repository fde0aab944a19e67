/*
 * Keeps the list of rally models and the current rally user, reachable through the static
 * Instance. The instance is created in a static field initialiser. Its constructor reads the
 * user's planet from GameClient and casts the galaxy entity to GalaxyPlanet, so the client and
 * galaxy must be loaded when the class is first used. Models are added by CreateRally, removed by
 * CancelRally, and looked up by target, mission type or user.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System.Collections.Generic;
using System.Linq;

namespace UI.NScreens
{
    public class RallyProvider
    {
        private RallyUser _currentUser;
        private List<RallyModel> _models = new List<RallyModel>();

        public RallyProvider()
        {
            var homePlanetId = GameClient.Instance.User.Planets.Planet.Id;
            var planet = (GalaxyPlanet)GameClient.Instance.UserGalaxy.GetEntity(homePlanetId);
            _currentUser = new RallyUser(planet);
        }

        private static RallyProvider _provider = new RallyProvider();
        public static RallyProvider Instance
        {
            get
            {
                return _provider;
            }
        }

        public RallyUser CurrentUser
        {
            get
            {
                return _currentUser;
            }
        }

        public RallyModel CreateRally(GalaxyPlanet target, RallyUser commander)
        {
            // The target's last report is attached right after construction, so an espionage fleet
            // is loaded into the new model before it is stored.
            var report = Client.Helpers.UserHelper.GetLastReport(target);
            var model = new RallyModel(target, commander);
            model.SetReport(report);

            _models.Add(model);
            return model;
        }

        public RallyModel GetRally(GalaxyPlanet target)
        {
            // Returns the first model whose target Id matches. If a second rally is created for
            // the same target, this still returns the earlier one.
            var collection = _models.Where(m => m.Target.Id == target.Id);
            return collection.FirstOrDefault();
        }

        public IEnumerable<RallyModel> GetRallies(JointMissionType missionType)
        {
            return _models.Where(m => m.MissionType == missionType);
        }

        public RallyModel GetUserRally(RallyUser user)
        {
            // A model matches when any of its ally slots holds this user.
            var collection = _models.Where(m => m.Ally.Slots.Any(s => s.User == user));
            return collection.FirstOrDefault();
        }

        public void CancelRally(RallyModel model)
        {
            // The current user is reset before the model is removed. Removing a model that is not
            // in the list leaves the list unchanged.
            CurrentUser.Reset();
            _models.Remove(model);
        }
    }
}
