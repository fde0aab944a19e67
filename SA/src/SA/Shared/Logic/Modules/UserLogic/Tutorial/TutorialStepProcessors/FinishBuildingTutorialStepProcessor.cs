/*
 * Completes a milestone tutorial step once a given building reaches a required level. Execute
 * casts the step, hooks the building-completed warning event and then scans the current planet's
 * buildings. If the level is already reached, the step finishes at once. Otherwise a later
 * matching completion is passed to the base trigger handling, and Release removes the handler.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class FinishBuildingTutorialStepProcessor : MilestoneTutorialStepProcessor
    {
        private Tutorial.TutorialStepDerived.FinishBuildingTutorialStep _finishBuildingTutorialStep;

        public FinishBuildingTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);

            // The cast throws InvalidCastException if this processor is handed a step of another
            // type.
            _finishBuildingTutorialStep = (Tutorial.TutorialStepDerived.FinishBuildingTutorialStep)step;

            // Removing before adding keeps a repeated Execute on this instance from registering
            // the handler twice. The handler is attached before the scan, and Finish reaches the
            // overridden Release, which detaches it again.
            TutorialSystem.User.Context.LocalMapWarnings.BuildingCompletedEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.BuildingCompletedEvent += OnStepTriggered;

            var planet = TutorialSystem.User.Planets.Planet;
            foreach (var building in planet.Buildings.Values)
            {
                if (building.Id == _finishBuildingTutorialStep.TargetID
                && building.Level >= _finishBuildingTutorialStep.Level)
                {
                    Finish();
                    return;
                }
            }
        }

        private void OnStepTriggered(User user, UserPlanetLogic.UserPlanet planet, UserPlanetLogic.Buildings.Construction construction)
        {
            // Example: with step Level 3, a completion reported at level 2 returns here, while one
            // at level 3 or above triggers the step.
            if (construction.Id != _finishBuildingTutorialStep.TargetID || construction.Level < _finishBuildingTutorialStep.Level)
                return;

            _finishBuildingTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            TutorialSystem.User.Context.LocalMapWarnings.BuildingCompletedEvent -= OnStepTriggered;
            base.Release();
        }
    }
}
