/*
 * Highlights a UI widget for a tutorial step. It finds the TutorialUITag whose TagID matches the
 * step's TargetID, retrying once after one second. It then enters tutorial mode on that widget's
 * game object. The step completes when the helper raises its text-finished event, and Release
 * removes that subscription.
 */
using System.Collections;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using Client.Wrappers.Tutorial;
using Core;
using Core.ErrorHandling;
using UnityEngine;

using TutorialUITag = Client.Wrappers.Tutorial.TutorialUITag;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class HighlightWidgetClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        private HighlightWidgetTutorialStep _highlightWidgetTutorialStep;

        public HighlightWidgetClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            _highlightWidgetTutorialStep = (HighlightWidgetTutorialStep)step;
            // Unsubscribing first keeps a repeated Execute from adding the handler twice to the
            // static event.
            TutorialHelper.TutorialTextFinishedEvent -= OnStepTriggered;
            TutorialHelper.TutorialTextFinishedEvent += OnStepTriggered;
            GameClient.Instance.HelperBehaviour.StartCoroutine(ExecuteCoroutine());
        }

        private IEnumerator ExecuteCoroutine()
        {
            // On the first miss a silent error is logged and the search runs once more after one
            // second; a second miss goes to HandleError and highlights nothing.
            var tag = TryFindWidget();
            if (tag == null)
            {
                GameError.Silent(GameErrorType.TutorialErr, $"Unable to find the specified tag with target id: { _highlightWidgetTutorialStep.TargetID}");
                yield return new WaitForSeconds(1f);
                tag = TryFindWidget();
            }

            if (tag == null)
            {
                HandleError("Unable to find the specified widget");
                yield break;
            }

            TutorialHelper.EnterTutorialMode(tag.gameObject, Step.StringIDs);
        }

        private TutorialUITag TryFindWidget()
        {
            // Searches the loaded scene objects each time, and the first tag with a matching TagID
            // wins; null means none matched.
            var tags = Object.FindObjectsOfType<TutorialUITag>();
            TutorialUITag tag = null;
            for (int i = 0, length = tags.Length; i < length; i++)
                if (tags[i].TagID == _highlightWidgetTutorialStep.TargetID)
                {
                    tag = tags[i];
                    break;
                }

            return tag;
        }

        protected override void OnStepTriggered()
        {
            _highlightWidgetTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            // The handler is removed here because the static event would otherwise keep calling
            // this processor.
            TutorialHelper.TutorialTextFinishedEvent -= OnStepTriggered;
            base.Release();
        }
    }
}
