/*
 * Completes a milestone tutorial step once work on a given building toward a required level has
 * begun. Execute scans the planet's building entities and finishes immediately if one with the
 * target id is already at Level − 1 or higher. Otherwise it attaches one handler to both the
 * building-start and building-upgraded warning events. The handler forwards to a shared check
 * using the same threshold, and Release detaches from both events.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class StartBuildingTutorialStepProcessor : MilestoneTutorialStepProcessor
    {
        private Tutorial.TutorialStepDerived.StartBuildingTutorialStep _startBuildingTutorialStep;

        public StartBuildingTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);
            
            _startBuildingTutorialStep = (Tutorial.TutorialStepDerived.StartBuildingTutorialStep)step;

            var planet = TutorialSystem.User.Planets.Planet;
            foreach (var building in planet.BuildingsModule.Entities)
            {
                // The two level tests together accept any level from Level − 1 upward: for step
                // Level 4, a level 3 building passes (3 == 4 − 1), as does level 5, while level 2
                // does not.
                if (building.Id == _startBuildingTutorialStep.TargetID
                && (building.Level >= _startBuildingTutorialStep.Level
                || building.Level == _startBuildingTutorialStep.Level - 1))
                {
                    Finish();
                    return;
                }
            }

            TutorialSystem.User.Context.LocalMapWarnings.BuildingStartEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.BuildingUpgradedEvent -= OnStepTriggered;

            TutorialSystem.User.Context.LocalMapWarnings.BuildingStartEvent += OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.BuildingUpgradedEvent += OnStepTriggered;
        }

        /// <summary>
        /// Adapter matching the warning event signature; the user argument is dropped.
        /// </summary>
        private void OnStepTriggered(User user, UserPlanetLogic.UserPlanet planet, UserPlanetLogic.Buildings.Construction construction)
        {
            OnStepTriggered(planet, construction);
        }

        private void OnStepTriggered(UserPlanetLogic.UserPlanet planet, UserPlanetLogic.Buildings.Construction construction)
        {
            // Same threshold as the scan: with step Level 4, a construction reported at level 3 or
            // higher triggers the step, and level 2 returns.
            if (construction.Id != _startBuildingTutorialStep.TargetID || construction.Level < _startBuildingTutorialStep.Level - 1)
                return;

            _startBuildingTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            TutorialSystem.User.Context.LocalMapWarnings.BuildingStartEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.BuildingUpgradedEvent -= OnStepTriggered;
            base.Release();
        }
    }
}
