/*
 * Draws one tech tree card and keeps it in step with its model. Setup and Refresh hide the card
 * when there is no TechId; otherwise they fill the labels, work out a state and switch the view
 * state controller into it. Handlers for the model's events are attached and detached on model
 * replacement and on enable and disable. Update redraws the remaining research time every frame,
 * and a click stores the TechId in the current screen's parameters before opening that tech's
 * screen.
 */
using SA.Shared.Client.Commands;
using System;
using System.Collections.Generic;
using Client.Wrappers;
using Core.ErrorHandling;
using DG.Tweening;
using UI.Helpers;
using QUATELOR.Screens;
using Nordanor.VSM;
using SA.Shared.Logic;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NTechnologiesScreen.Model;
using UnityEngine;
using QUATELOR;

namespace UI.NScreens.NTechnologiesScreen.Items
{
    /// <summary>
    /// Tech tree card showing name, level, research timer and a state view; it hides itself when
    /// the model has no TechId.
    /// </summary>
    public class NTechnologiesScreenTechCard : MonoBehaviour
    {
        [SerializeField] private ViewStateController _viewStateController;
        [SerializeField] private UITexture[] _techIcons;
        [SerializeField] private UILabel _techNameLabel;
        [SerializeField] private UILabel _currentLevelLabel;
        [SerializeField] private UILabel _maxLevelLabel;
        [SerializeField] private UILabel _timeLeftLabel;
        [SerializeField] private UISprite _unitIcon;
        /// <summary>
        /// Use Setup to replace the model so that event handlers move from the old model to the new
        /// one; OnEnable and OnDisable act on whatever Model holds.
        /// </summary>
        public TechnologiesCellModel Model;

        private EventDelegate _buttonDelegate;
        /// <summary>
        /// Tracks handlers on the current Model only; Unsubscribe resets it even when Model is
        /// null.
        /// </summary>
        private bool _isSubscribed;
        private UIButton _button;

        /// <summary>
        /// The delegate is created lazily together with the button, so OnEnable and OnDisable add
        /// and remove the same instance.
        /// </summary>
        public UIButton Button
        {
            get
            {
                if (_button == null)
                {
                    _buttonDelegate = new EventDelegate(OnButtonPressed);
                    _button = GetComponent<UIButton>();
                }

                return _button;
            }
        }

        /// <summary>
        /// Unsubscribe runs against the old model before replacing it, so events from a previous
        /// model stop reaching this card.
        /// </summary>
        public void Setup(TechnologiesCellModel cellModel)
        {
            Unsubscribe();
            Model = cellModel;
            Subscribe();

            // Deactivating the GameObject here also runs OnDisable if the card was active, which
            // removes the click delegate and the handlers just added by Subscribe.
            var cardActive = (cellModel != null && !String.IsNullOrEmpty(cellModel.TechId));
            gameObject.SetActive(cardActive);
            if (!cardActive)
            {
                return;
            }
            
            SetupBasicInfo();
            SetupState();
        }

        /// <summary>
        /// Re-reads the current Model without touching subscriptions, for callers that changed the
        /// model in place.
        /// </summary>
        public void Refresh()
        {
            var cardActive = (Model != null && !String.IsNullOrEmpty(Model.TechId));
            gameObject.SetActive(cardActive);
            if (!cardActive)
            {
                return;
            }

            SetupBasicInfo();
            SetupState();
        }

        /// <summary>
        /// _isSubscribed is set here and cleared by Unsubscribe, so repeated calls do not add
        /// duplicate handlers.
        /// </summary>
        private void Subscribe()
        {
            if (_isSubscribed || Model == null)
            {
                return;
            }

            Model.OnResearchApplied += ResearchApplyComplete;
            Model.OnResearchCompleted += ResearchComplete;
            _isSubscribed = true;
        }
        
        /// <summary>
        /// The arguments are ignored; only the card state and icons are recomputed from Model.
        /// </summary>
        private void ResearchApplyComplete(User user, IList<Research> researchesList)
        {
            SetupState();
        }

        private void ResearchComplete(Research research)
        {
            // Applies completion only when the research timer really finished.
            if (Model.ResearchTimelineProcess != null && Model.ResearchTimelineProcess.IsComplete)
            {
                // No callbacks are passed, so this card redraws only when the model later raises
                // OnResearchApplied.
                GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(ApplicableEntityType.Research), CommandFailBehaviour.Instant, null, null);
            }
        }

        private void Unsubscribe()
        {
            if (Model != null)
            {
                Model.OnResearchApplied -= ResearchApplyComplete;
                Model.OnResearchCompleted -= ResearchComplete;
            }
            // Cleared unconditionally, so a later Subscribe with a non-null model always attaches
            // handlers.
            _isSubscribed = false;
        }

        private void OnEnable()
        {
            // Reading Button first creates _buttonDelegate, so the delegate is never null when
            // added here or removed in OnDisable.
            Button.onClick.Add(_buttonDelegate);

            // Cards without a model still receive the click delegate; only the model events are
            // skipped.
            if (Model == null)
            {
                return;
            }
            Subscribe();
        }

        private void OnDisable()
        {
            Button.onClick.Remove(_buttonDelegate);

            if (Model == null)
            {
                return;
            }
            Unsubscribe();
        }

        private void Update()
        {
            // The label is rewritten every frame while any research process exists, active or not.
            if (Model == null || Model.ResearchTimelineProcess == null)
            {
                return;
            }
            _timeLeftLabel.text = CommonUIHelpers.ProcessTimeToString(Model.ResearchTimelineProcess.RemainingTime);
        }

        private enum State
        {
            Unavailable,
            Available,
            InProgress,
            Perfect,
            /// <summary>
            /// A value chosen to stand apart from the real states.
            /// </summary>
            Error = 69
        }

        private void SetupState()
        {
            // Stays Unavailable for the Error and unknown cases, which only log.
            var newCardState = VSM_TechTreeCard.TechTreeCardState.Unavailable;
            State cardState = CalculateState();

            // Unavailable cards draw their icons with the gray shader; all other states use the
            // colored one.
            string shader = cardState == State.Unavailable ? "Unlit/Transparent Gray" : "Unlit/Transparent Colored";

            // All type icons are hidden first; the TechnologyType value indexes _techIcons, so the
            // array order must follow the enum.
            _techIcons.ForEach(texture => { texture.gameObject.SetActive(false); });

            var techType = Model.TechnologyType;
            // With TechnologyType None, every type icon stays hidden.
            if (techType != EntitiesUIHelper.TechnologyType.None)
            {
                _techIcons[(int)Model.TechnologyType].gameObject.SetActive(true);
                _techIcons[(int)Model.TechnologyType].shader = Shader.Find(shader);
            }

            // The unit sprite is shown only for Unlock technologies and is gray when the card is
            // unavailable.
            _unitIcon.gameObject.SetActive(techType == EntitiesUIHelper.TechnologyType.Unlock);
            if (techType == EntitiesUIHelper.TechnologyType.Unlock)
            {
                UnitParams unitParams = GameParams.Helper.GetUnlockedUnit(Model.TechnologyParams);
                // Turrets are drawn upright; other units are tilted by -15 degrees.
                _unitIcon.transform.localRotation = unitParams.Category == UnitParams.CategoryType.Defense
                    ? Quaternion.identity : Quaternion.Euler(0, 0, -15);
                _unitIcon.spriteName = IconsHelper.GetUnitSpriteName(unitParams, IconsHelper.SpriteSizeType.ThreeHundred,
                    cardState == State.Unavailable ? IconsHelper.SpriteColorType.Gray : IconsHelper.SpriteColorType.Color);
            }

            switch (cardState)
            {
                case State.Unavailable:
                    newCardState = VSM_TechTreeCard.TechTreeCardState.Unavailable;
                    break;
                case State.Available:
                    newCardState = VSM_TechTreeCard.TechTreeCardState.Available;
                    break;
                case State.InProgress:
                    newCardState = VSM_TechTreeCard.TechTreeCardState.InProgress;
                    break;
                case State.Perfect:
                    newCardState = VSM_TechTreeCard.TechTreeCardState.Perfect;
                    break;
                case State.Error:
                    uLogger.Log("Error! Tech tree card state unrecognized!", uLogLevel.Error);
                    break;
                default:
                    uLogger.Log("Error! Tech tree card state not implemented!", uLogLevel.Error);
                    break;
            }

            // The view state is switched by name strings built from the VSM enums.
            _viewStateController.SwitchIntoState(VSM_TechTreeCard.Managers.TechTreeCardState.ToString(),
                newCardState.ToString(), ease:Ease.Flash);
        }

        private void SetupBasicInfo()
        {
            _techNameLabel.text = CommonUIHelpers.GetTechName(Model.TechId);
            _currentLevelLabel.text = Model.TechLevel.ToString();
            _maxLevelLabel.text = Model.TechMaxLevel.ToString();
        }

        /// <summary>
        /// Example: an available tech at level 5 of max 5 with an active research returns Perfect,
        /// because the max-level check runs first.
        /// </summary>
        private State CalculateState()
        {
            // Order matters: unavailable outranks max level, and max level outranks an active
            // research.
            if (!Model.IsAvailable)
            {
                return State.Unavailable;
            }

            if (Model.TechLevel >= Model.TechMaxLevel)
            {
                return State.Perfect;
            }
            else if (Model.ResearchTimelineProcess != null && Model.ResearchTimelineProcess.IsActive)
            {
                return State.InProgress;
            }
            else
            {
                return State.Available;
            }
        }

        private void OnButtonPressed()
        {
            // Records the tech on the current tech screen's parameters so returning restores the
            // selection.
            var @params = QUATELORSystem.Instance.CurrentScreen.ShowParameters as NTechnologiesScreenParameters;
            // On any other screen the cast gives null, and only the navigation below happens.
            if (@params != null)
            {
                @params.TechId = Model.TechId;
            }

            ShowUIScreen.ShowTechnologyScreen(Model.TechId);
        }
    }
}
