/*
 * Turns taps and clicks on the global map into calls on InputSignalsHandler and the camera
 * viewport, and Init must supply the popup controller, handler and viewport before the first
 * Update. Each frame, unless only UI is interactable, a touch or click release by a user past the
 * tutorial is routed. Off-UI taps are raycast into the scene to pick a planet or fleet line,
 * falling back to a plain-cell press, while taps over UI notify the viewport. The back key is then
 * checked, except in a frame where a pick succeeded.
 */
using System.Runtime.InteropServices;
using Core;
using Core.ErrorHandling;
using Core.Raycast;
using Game;
using Game.Common.Input;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Objects.Entities;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Fleets;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Navigation;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NScreens.NGlobalMapScreen
{
    public class InputReceiver : MonoBehaviour
    {
        private PopupController _popupController;

        private InputSignalsHandler _inputHandler;

        private GlobalMapCameraViewport _viewport;

        /// <summary>
        /// Position and release flag of the first touch or of the mouse for one frame.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        private struct TouchState
        {
            public TouchState(Vector2 touchPosition, bool touchOrClickEnded)
            {
                // Zeroes the struct so the auto-property setters can be called, since a struct
                // constructor must assign every field first.
                this = default;

                this.TouchPosition = touchPosition;
                this.TouchOrClickEnded = touchOrClickEnded;
            }

            public Vector2 TouchPosition { get; private set; }

            public bool TouchOrClickEnded { get; private set; }
        }

        public void Init(PopupController popupController, InputSignalsHandler inputHandler, GlobalMapCameraViewport viewport)
        {
            this._popupController = popupController;
            this._inputHandler = inputHandler;
            this._viewport = viewport;
        }

        private void Update()
        {
            // Returning here also skips the back key check.
            if (QUATELORSystem.OnlyUIIsInteractable)
                return;
            InputReceiver.TouchState touchState = this.GetTouchState();
            if (touchState.TouchOrClickEnded)
            {
                bool passedTutorial = GameClient.Instance.User.PassedTutorial;
                bool overUI = UICamera.isOverUI;
                bool confirmInput = InputHelper.GetTapNew(true);
                if (passedTutorial)
                {
                    if (confirmInput)
                    {
                        if (!overUI)
                        {
                            // Picking is tried only when no popup is shown; with a popup open, or
                            // when nothing is picked, the tap counts as a plain cell and hides the
                            // entity menu.
                            if (!this._popupController.IsPopupShown() && this.TryOpen(touchState))
                            {
                                // The back key is not checked in this frame.
                                return;
                            }

                            this._inputHandler.PlainCellPressed();
                        }
                        else
                        {
                            this._viewport.OnInterfaceInteraction();
                        }
                    }
                }
            }

            this.TryConsumeBackKey();
        }

        /// <summary>
        /// Label taps are dropped when the press turned into a drag; otherwise they count as
        /// interface interaction and select the planet.
        /// </summary>
        public void LabelPressed(PlanetId planetId)
        {
            if (InputHelper.DragThresholdCrossed())
                return;
            this._viewport.OnInterfaceInteraction();
            this._inputHandler.EntityPressed(planetId);
        }

        /// <summary>
        /// Returns false after a drag. The entity collider is checked first, and the fleet line
        /// from MainRaycast is consulted only when the physics ray hit an object without a
        /// HabitableMapEntityCollider.
        /// </summary>
        private bool TryOpen(InputReceiver.TouchState state)
        {
            if (InputHelper.DragThresholdCrossed())
            {
                return false;
            }

            var mainApplication = MainApplication.Instance;
            // Screen position with z at 0; ScreenPointToRay uses only x and y.
            var touchPosition = new Vector3(state.TouchPosition.x, state.TouchPosition.y);
            Ray ray = Camera.main.ScreenPointToRay(touchPosition);
            if (Physics.Raycast(ray, out var raycastHit, float.PositiveInfinity))
            {
                HabitableMapEntityCollider entityCollider =
                    raycastHit.collider.gameObject.GetComponent<HabitableMapEntityCollider>();
                if (entityCollider != null)
                {
                    this._inputHandler.EntityPressed(entityCollider.HabitableMapEntity.PlanetId);
                    return true;
                }

                FleetLine fleetLine = (FleetLine) mainApplication.MainRaycast.Get(RaycastableType.FleetLine);
                if (fleetLine != null)
                {
                    this._inputHandler.FleetLinePressed(fleetLine);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ConsumeBackKey comes last in the condition, so the key is consumed only when just the
        /// main screen is open and no dialog is.
        /// </summary>
        private void TryConsumeBackKey()
        {
            var mainApplication = MainApplication.Instance;
            if (QUATELORSystem.Instance.IsOnlyMainScreenOpened() && !QUATELORDialog.DialogIsOpened &&
                mainApplication.BackKey.ConsumeBackKey())
            {
                this._inputHandler.BackKeyPresed();
            }
        }

        /// <summary>
        /// InputHelper.GetInfo runs before InputMode is read. In touch mode only the first touch
        /// counts, and with no touches the state is not ended and the position is zero; in mouse
        /// mode the release flag comes from DragMouseInput.
        /// </summary>
        private InputReceiver.TouchState GetTouchState()
        {
            InputHelper.GetInfo();
            var touchEnded = false;
            var position = Vector2.zero;
            if (InputHelper.InputMode == Game.GlobalMode.InputMode.Touch)
            {
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    touchEnded = touch.phase == TouchPhase.Ended;
                    position = touch.position;
                }
            }
            else
            {
                touchEnded = DragMouseInput.IsTouchEnded;
                position = Input.mousePosition;
            }

            return new InputReceiver.TouchState(position, touchEnded);
        }
    }
}
