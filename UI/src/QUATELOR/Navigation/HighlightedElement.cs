/*
 * Drives one tutorial highlight step: on construction and on Resume it highlights either a UI
 * button or a building through the shared particle system at sorting order 15, then wires the
 * events that move the navigation sequence forward. A button target advances or ends the sequence
 * when clicked, and also advances when the base screen's building menu hides; a building target
 * advances when that menu is shown. Pause hands this element to UINavigationSystemHelper to take
 * the highlight down.
 */
using Core.Utilities;
using Core.Utilities.Other;
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Screens;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace QUATELOR.Navigation
{
    public class HighlightedElement
    {
        public readonly ElementTarget ElementTarget;
        public readonly UINavigationSystem UINavigationSystem;

        private readonly bool _updateResize;
        /// <summary>
        /// When set, a click on a button target calls Uninit on the owning navigation system
        /// instead of moving to the next step.
        /// </summary>
        private readonly bool _finalStep;

        public HighlightedElement(ElementTarget elementTarget, UINavigationSystem uiNavigationSystem, bool updateResize = false, bool finalStep = false)
        {
            UINavigationSystem = uiNavigationSystem;
            ElementTarget = elementTarget;
            _updateResize = updateResize;
            _finalStep = finalStep;
            
            // The highlight starts as soon as the element is built, so the caller needs no
            // separate start call.
            SafeInvokers.Safe(StartHighlight);
            
        }

        public void Pause()
        {
            UINavigationSystemHelper.RemoveHighlight(this);
        }

        /// <summary>
        /// Restores the highlight and the handlers; each handler is detached before it is attached
        /// again, so a Pause/Resume cycle leaves one subscription.
        /// </summary>
        public void Resume()
        {
            SafeInvokers.Safe(StartHighlight);
        }

        /// <summary>
        /// Does the whole setup for the target's kind; a target that is neither a ButtonTarget nor
        /// a BuildingTarget gets no highlight and no handlers.
        /// </summary>
        void StartHighlight()
        {
            //==Building click
            var buttonTarget = ElementTarget as ButtonTarget;
            if (buttonTarget != null)
            {
                QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(buttonTarget.Button, _updateResize, sortingOrder: 15);
                // Without an owning navigation system the button is only highlighted, and its
                // click does not drive the sequence.
                if (UINavigationSystem != null)
                {
                    // The next-step handler goes to the global QUATELORSystem navigation system,
                    // not to the stored UINavigationSystem.
                    EventDelegate clickHandler = _finalStep ? 
                        new EventDelegate(UINavigationSystem.Uninit) : 
                        new EventDelegate(QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence);
                    buttonTarget.Button.onClick.Remove(clickHandler);
                    buttonTarget.Button.onClick.Add(clickHandler);
                }
                
                //---Screen on Building click
                var baseScreen = QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.Base) as BaseScreen;
                // The base screen may be created here just to reach its building menu, whether or
                // not it is currently shown.
                if (baseScreen != null)
                {
                    baseScreen.BuildingMenu.OnHidden -= QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                    baseScreen.BuildingMenu.OnHidden += QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                }
            }

            //==Building highlight
            var buildingTarget = ElementTarget as BuildingTarget;
            if (buildingTarget != null)
            {
                var trans = buildingTarget.Building.transform;
                var filter = buildingTarget.Building.GetMainMesh();
                // Without a main mesh the building gets no highlight and only a warning is logged,
                // but the OnShown handler below is still attached.
                if (filter != null)
                {
                    QUATELORSystem.Instance.ParticleSystem.SetupBuildingTutorialHighlight(trans, filter, sortingOrder: 15);
                }
                else
                {
                    uLogger.Log($"Null mesh filter for {buildingTarget.Building.name}", uLogLevel.Warning);
                }

                //---Building menu on local map screen
                var baseScreen = QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.Base) as BaseScreen;
                if (baseScreen != null)
                {
                    baseScreen.BuildingMenu.OnShown -= QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                    baseScreen.BuildingMenu.OnShown += QUATELORSystem.Instance.NavigationSystem.GoToNextStepInSequence;
                }
            }
        }
    }
}
