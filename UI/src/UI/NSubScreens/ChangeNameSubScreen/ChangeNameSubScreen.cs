/*
 * Runs a nickname-change panel where the player types a name and holds a fingerprint button to
 * confirm it. ScreenUpdate polls the button every frame and drives a state machine. Pressing moves
 * Idle to Check, which runs local checks and then asks the server to validate. A success reply
 * moves to Hold, where holding for _delayToSave seconds fills the progress bar and sends the save
 * command. A successful save moves to Complete and leaves the screen after a short delay, while
 * any rejection moves to Error. Every state change goes through CurrentState, whose setter
 * restyles the visuals and resets the progress and validation flags.
 */
using System.Collections;
using Core;
using PelteLix.UnityCore;
using QUATELOR.Common;
using QUATELOR.Common.NAnimation;
using QUATELOR.Localization;
using QUATELOR.Popups;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NSubScreens.ChangeNameSubScreen
{
    public class ChangeNameSubScreen : QUATELORSubScreen
    {
        /// <summary>
        /// States of the confirm control; ScreenUpdate advances them and UpdateState maps each one
        /// to colors, spin speeds and visibility.
        /// </summary>
        private enum FingerprintState
        {
            Idle,
            Check,
            Hold,
            Error,
            Complete
        }

        [SerializeField] private UIButton _buttonClose;
        [SerializeField] private UIButton _buttonFingerPrint;
        /// <summary>
        /// Each is scaled uniformly to _scale every frame, so they grow together while the button
        /// is pressed or the state is Complete or Error.
        /// </summary>
        [SerializeField] private Transform[] _scalableCircles;
        [SerializeField] private UIInput _inputName;
        [SerializeField] private UITexture _progressBar;
        [SerializeField] private QUATELOR.Common.CircleRotator _externalCicle;
        [SerializeField] private QUATELOR.Common.CircleRotator _internalCircle;
        [SerializeField] private UITexture _externalCicleTexture;
        [SerializeField] private UITexture _internalCircleTexture;
        [SerializeField] private UITexture _scrollTextureLeft;
        [SerializeField] private UITexture _scrollTextureRight;
        [SerializeField] private UISprite _glowSprite;
        [SerializeField] private GameObject _smallCircle;
        [SerializeField] private GameObject _rotationObject;
        [SerializeField] private Transform _glowTransform;
        /// <summary>
        /// Color used by UpdateState for the progress bar, circles and glow in the Complete state.
        /// </summary>
        [SerializeField] private Color _successColor = new Color(0, 1, 0.07f, 1f);

        [SerializeField] private float _externalCircleSpeed = -50f;
        [SerializeField] private float _internalCircleSpeed = -50f;
        /// <summary>
        /// Seconds the button must be held in Hold before the save command is sent; also the
        /// divisor for the progress fill.
        /// </summary>
        [SerializeField] private float _delayToSave = 1f;
        /// <summary>
        /// Seconds the Error state lasts after the button is released before it returns to Idle.
        /// </summary>
        [SerializeField] private float _errorStateTime = 1f;
        [SerializeField] private float _scaleSmoothTime = 0.05f;
        /// <summary>
        /// UV scroll speed of the arrow textures while active; otherwise they scroll at a fixed
        /// 0.025 per second.
        /// </summary>
        [SerializeField] private float _speedArrow = 0.1f;
        [SerializeField] private NWidgetTextureLoader _widgetTextureLoader;
        [SerializeField] private UITable _headerTable;

        private Color _externalCicleTextureColor = new Color(0, 0.47f, 1, 0.6f);
        private Color _internalCircleTextureColor = new Color(0, 0.47f, 1, 1f);
        private Color _progressTextureColor = new Color(0, 1f, 0f, 1f);

        /// <summary>
        /// Read and written only through CurrentState, so every change restyles the visuals.
        /// </summary>
        private FingerprintState _currentState;
        private SubwindowChangeNameScreenParams _screenParams;
        private float _scale = 1f;
        private float _progressTime = 0;
        /// <summary>
        /// Accumulates only while in Error with the button released, and is reset once it passes
        /// _errorStateTime.
        /// </summary>
        private float _errorTime = 0;
        /// <summary>
        /// Set while a validation round is in progress so Check does not start another one each
        /// frame; UpdateState clears it on every state change.
        /// </summary>
        private bool _isValidating;
        private bool _isChecking = false;
        /// <summary>
        /// Cleared when a save command is sent and flipped back in OnSaveCompleteHandler, so only
        /// one save request is outstanding at a time.
        /// </summary>
        private bool _canSave = true;
        public override ScreenType ScreenType
        {
            get { return ScreenType.NicknameChange; }
        }

        private FingerprintState CurrentState
        {
            get { return _currentState; }
            // Assigning the same state again still runs UpdateState, which resets _progressTime
            // and _isValidating.
            set
            {
                _currentState = value;
                UpdateState();
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            // Setting the state first runs UpdateState, so visuals and flags start from Idle
            // before the rest is configured.
            CurrentState = FingerprintState.Idle;

            _screenParams = parameters as SubwindowChangeNameScreenParams;
            
            _progressBar.fillAmount = 0;
            _progressBar.alpha = 0;
            // The current name is prefilled only when parameters are present and the item is not
            // marked used; otherwise, including null parameters, the field starts empty.
            _inputName.defaultText = (_screenParams != null && !_screenParams.IsItemUsed) ? GameClient.Instance.User.Name : string.Empty;
            _inputName.value = (_screenParams != null && !_screenParams.IsItemUsed) ? GameClient.Instance.User.Name : string.Empty;
            _inputName.characterLimit = GameParams.Instance.MaxNicknameSize;
            _externalCicle.AngularSpeed = _externalCircleSpeed;
            _internalCircle.AngularSpeed = _internalCircleSpeed;


            // Paired with the Clear in ScreenHideFinished so reopening the screen does not stack
            // duplicate close handlers.
            _buttonClose.onClick.Add(new EventDelegate(OnCloseHandler));


            // When the header texture arrives, the header table is flagged to lay itself out
            // again.
            _widgetTextureLoader.LoadTexture("shopitem_consumable_changename_nograde", (asset) =>
            {
                _headerTable.repositionNow = true;

            }, "ui_");
        }

        protected override void ScreenHideFinished()
        {
            _buttonClose.onClick.Clear();
        }

        protected override void ScreenUpdate()
        {
            float velocity = 0;
            // Eases _scale toward 1.2 while the button is pressed or the state is Complete or
            // Error, and toward 1 otherwise.
            _scale = Mathf.SmoothDamp(_scale, (_buttonFingerPrint.state == UIButtonColor.State.Pressed
                                          || CurrentState == FingerprintState.Complete ||
                                          CurrentState == FingerprintState.Error)
                ? 1.2f
                    : 1f, ref velocity,
                _scaleSmoothTime);

            for (int i = 0; i < _scalableCircles.Length; i++)
            {
                Transform scalableCircle = _scalableCircles[i];
                scalableCircle.localScale = new Vector3(_scale, _scale, 0);
            }

            // Both arrow textures scroll sideways by shifting their UV rect. With _speedArrow at
            // 0.1, one second of pressing moves x by 0.1, against 0.025 when inactive, and alpha
            // rises from 0.5 to 1.
            Rect rect = _scrollTextureLeft.uvRect;
            rect.x += (_buttonFingerPrint.state == UIButtonColor.State.Pressed ||
                       CurrentState == FingerprintState.Complete || CurrentState == FingerprintState.Error
                ? _speedArrow
                : 0.025f) * Time.deltaTime;
            _scrollTextureLeft.uvRect = rect;
            _scrollTextureLeft.alpha = _buttonFingerPrint.state == UIButtonColor.State.Pressed ||
                                       CurrentState == FingerprintState.Complete ||
                                       CurrentState == FingerprintState.Error
                ? 1
                : 0.5f;
            rect = _scrollTextureRight.uvRect;
            rect.x += (_buttonFingerPrint.state == UIButtonColor.State.Pressed ||
                       CurrentState == FingerprintState.Complete || CurrentState == FingerprintState.Error
                ? _speedArrow
                : 0.025f) * Time.deltaTime;
            _scrollTextureRight.uvRect = rect;
            _scrollTextureRight.alpha = _buttonFingerPrint.state == UIButtonColor.State.Pressed ||
                                        CurrentState == FingerprintState.Complete ||
                                        CurrentState == FingerprintState.Error
                ? 1
                : 0.5f;

            // Branch order matters: Complete and Error are handled before the release check, so
            // releasing the button does not drop them back to Idle.
            if (CurrentState == FingerprintState.Complete)
            {
                // PingPong makes the bar pulse between scale 2.1 and 2.3.
                float pingPongValue = Mathf.PingPong(Time.time * 10, 0.2f);
                var scale = _progressBar.transform.localScale;
                scale.x = 2.1f + pingPongValue;
                scale.y = 2.1f + pingPongValue;
                _progressBar.transform.localScale = scale;
                return;
            }
            else if (CurrentState == FingerprintState.Error && _buttonFingerPrint.state != UIButtonColor.State.Pressed)
            {
                _errorTime += Time.deltaTime;
                if (_errorTime > _errorStateTime)
                {
                    _errorTime = 0;
                    CurrentState = FingerprintState.Idle;
                }

                return;
            }
            else if (_buttonFingerPrint.state != UIButtonColor.State.Pressed)
            {
               if(CurrentState != FingerprintState.Idle)
               {
                   CurrentState = FingerprintState.Idle;
               }
               return;
            }

            if (CurrentState == FingerprintState.Idle)
            {
                // Reached only while pressed, so Idle with the button down moves straight to
                // Check, and validation starts on the next frame.
                if (_buttonFingerPrint.state == UIButtonColor.State.Pressed)
                {
                    CurrentState = FingerprintState.Check;
                }
                return;
            }


            if (CurrentState == FingerprintState.Check)
            {
                // ValidateName sets _isValidating, so while a server reply is pending, later
                // frames only wait here.
                if (!_isValidating)
                {
                    ValidateName();
                }
                return;
            }

            // Once a save is sent, _canSave is false, so progress and rotation freeze until the
            // reply arrives.
            if (CurrentState == FingerprintState.Hold && _canSave)
            {
                if (_progressTime > _delayToSave)
                {
                    // Flipped to false before the request so later frames cannot send a second
                    // one.
                    _canSave = !_canSave;
                    string nickname = _inputName.value.Trim();
                    var gameClient = GameClient.Instance;
                    // Parameters marking an item as used send the name through the token command;
                    // otherwise a regular name-change request is sent. Both report to
                    // OnSaveCompleteHandler.
                    if (_screenParams != null && _screenParams.IsItemUsed)
                    {
                        gameClient.Commander.ApplyNicknameToken(nickname, OnSaveCompleteHandler);
                    }
                    else
                    {
                        gameClient.Commander.RequestUserNameChange(nickname, OnSaveCompleteHandler);
                    }
                   
                }

                // Example with _delayToSave at 1: after 0.5 seconds of holding, the bar is half
                // full, the glow is turned 5 degrees and the rotation object -180 degrees.
                _progressBar.fillAmount = (_progressTime / _delayToSave);
                _glowTransform.rotation = Quaternion.Euler(0, 0, _progressBar.fillAmount * 10);
                _rotationObject.transform.rotation = Quaternion.Euler(0, 0, _progressBar.fillAmount * -360);
                _progressTime += Time.deltaTime;
            }
        }

        private void OnCloseHandler()
        {
            QUATELORSystem.Instance.Back();
        }

        private void ValidateName()
        {
            // Entered with _isValidating false, since the move to Check cleared it, so this sets
            // it true; each failure below clears it again through the Error transition.
            _isValidating = !_isValidating;
            // Checks run in order: allowed characters, profanity, length and sameness with the
            // current name locally, then the server. The first failure shows a red popup and moves
            // to Error.
            string name = _inputName.value.Trim();
            if (!UserValidator.ValidName(name))
            {
                MainApplication.Instance.UIPopupSystem?.CreateRedInfoPopup(NLocaleSystem.GetString("NicknameChange_NoSpecialSymbols"),UIPopupSystem.PopupPriority.Realtime, QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
                CurrentState = FingerprintState.Error;
                return;
            }

            if (!Core.Utilities.Other.ProfanityFilter.Instance.IsFine(name))
            {
                MainApplication.Instance.UIPopupSystem?.CreateRedInfoPopup(NLocaleSystem.GetString("NicknameChange_Offensive"),UIPopupSystem.PopupPriority.Realtime,QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
                CurrentState = FingerprintState.Error;
                return;
            }

            // Length and the comparison with the current name use the untrimmed value, unlike the
            // other checks.
            if (_inputName.value.Length > GameParams.Instance.MaxNicknameSize)
            {
                string errorMessage = string.Format(NLocaleSystem.GetString(@"NicknameChange_TooLong"),
                    GameParams.Instance.MaxNicknameSize);
                MainApplication.Instance.UIPopupSystem?.CreateRedInfoPopup(errorMessage, UIPopupSystem.PopupPriority.Realtime, QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
                CurrentState = FingerprintState.Error;
                return;
            }

            if (_inputName.value.Equals(GameClient.Instance.User.Name))
            {
                MainApplication.Instance.UIPopupSystem?.CreateRedInfoPopup(NLocaleSystem.GetString(@"nicknamechange_notunique"),UIPopupSystem.PopupPriority.Realtime, QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
                CurrentState = FingerprintState.Error;
                return;
            }

            // The trimmed name goes to the server, and the reply arrives in OnValidateHandler.
            GameClient.Instance.Commander.ValidateName(name, OnValidateHandler);
        }


        private void OnSaveCompleteHandler(NicknameChangeResult result)
        {
            // Re-enables saving whatever the result. A non-success result leaves the state as it
            // is, so a still-held Hold with progress past the delay sends again on the next frame.
            _canSave = !_canSave;
            if (result == NicknameChangeResult.Success)
            {
                CurrentState = FingerprintState.Complete;
                // The close runs through the coroutine manager half a second later, while
                // ScreenUpdate keeps pulsing the Complete bar.
                MainApplication.Instance.CoroutineManager.StartCoroutine(this, CloseAfterDelay());
            }
        }

        private void OnValidateHandler(NicknameChangeResult result)
        {
            if (result == NicknameChangeResult.Success)
            {
                // UpdateState has already cleared _isValidating through this assignment.
                CurrentState = FingerprintState.Hold;
                _isValidating = false;
            }
            else
            {
                // The popup text key is built from the result name; for example, Max_Symbol_Count
                // gives NicknameChange_Max_Symbol_Count, which is then formatted with the maximum
                // size.
                string errorMessage = QUATELOR.Localization.NLocaleSystem.GetString("NicknameChange_" + result.ToString());
              
                // IsNotUnique uses the same lowercase key as the local sameness check instead of
                // the built one.
                if (result == NicknameChangeResult.IsNotUnique)
                {
                    errorMessage = NLocaleSystem.GetString("nicknamechange_notunique");
                }
                
                if (result == NicknameChangeResult.Max_Symbol_Count)
                {
                    errorMessage = string.Format(errorMessage,GameParams.Instance.MaxNicknameSize);
                }
                
                if (result == NicknameChangeResult.Min_Symbol_Count)
                {
                    errorMessage = string.Format(errorMessage, GameParams.Instance.MinNicknameSize);
                }
                
                MainApplication.Instance.UIPopupSystem?.CreateRedInfoPopup(errorMessage, UIPopupSystem.PopupPriority.Realtime, QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
                CurrentState = FingerprintState.Error;
            }
        }

        private void UpdateState()
        {
            // Progress is reset on every state change, so re-entering Hold always starts from an
            // empty bar.
            _progressBar.alpha = CurrentState == FingerprintState.Hold ? 1 : 0;
            _rotationObject.transform.rotation = Quaternion.Euler(0, 0, 0);
            _rotationObject.SetActive(CurrentState == FingerprintState.Hold);
            _progressBar.fillAmount = CurrentState == FingerprintState.Complete ? 1 : 0;
            _progressTime = 0;
            // Colors follow one pattern: red for Error, _successColor for Complete, and the
            // default tint fields otherwise; the glow is black outside Hold, Error and Complete.
            _progressBar.color = CurrentState == FingerprintState.Error
                ? Color.red
                : (CurrentState == FingerprintState.Complete ? _successColor : _internalCircleTextureColor);

            _externalCicleTexture.color = CurrentState == FingerprintState.Error
                ? Color.red
                : CurrentState == FingerprintState.Complete ? _successColor : _externalCicleTextureColor;
            _internalCircleTexture.color = CurrentState == FingerprintState.Error
                ? Color.red
                : CurrentState == FingerprintState.Complete ? _successColor : _internalCircleTextureColor;
            _glowSprite.color = CurrentState == FingerprintState.Error
                ? Color.red
                : CurrentState == FingerprintState.Complete
                    ? _successColor
                    : CurrentState == FingerprintState.Hold ? _internalCircleTextureColor : Color.black;

            // Outside Idle, the outer circle spins twice and the inner circle three times as fast;
            // with the default -50 that is -100 and -150.
            _externalCicle.AngularSpeed = CurrentState == FingerprintState.Idle
                ? _externalCircleSpeed
                : _externalCircleSpeed * 2;
            _internalCircle.AngularSpeed = CurrentState == FingerprintState.Idle
                ? _internalCircleSpeed
                : _internalCircleSpeed * 3;
            _smallCircle.SetActive(CurrentState == FingerprintState.Idle);
            _isValidating = false;
        }

        /// <summary>
        /// Waits half a second, shows the green success popup, then leaves the screen.
        /// </summary>
        private IEnumerator CloseAfterDelay()
        {
            yield return new PelteLix.UnityCore.CoroutineSystem.CoroutineSystemWaitForSeconds(0.5F);
            MainApplication.Instance.UIPopupSystem?.CreateGreenInfoPopup(NLocaleSystem.GetString("nicknamechange_success_saved"), UIPopupSystem.PopupPriority.Realtime, QUATELOR.Popups.PopupParamsBase.PopupParamsType.ChangeNick);
            QUATELORSystem.Instance.Back();
        }
    }
}
