/*
 * Drives the recommended-corporations screen, which switches between a recommended list and a
 * search-by-name panel. OnInitialized starts loading the reward banner texture and hands this
 * screen to both child states. OnActivated shows the recommended state and applies the reward
 * flag. The find-by-name and close buttons go through the view model, whose OnChangeState event
 * calls SetupState. SetupState swaps which child state is active, sets up the input and the header
 * back button, and moves the view state machine into the matching visual states. The find button
 * and the input's submit both run a search with the typed text, and the create button opens the
 * corporation creation screen.
 */
using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Localization;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Deprecated.NContentModes;
using SA.Common.Resources;
using UI.NScreens.NCorporationSelectionScreen;
using UI.NScreens.NCorporationCreationScreen;
using UnityEngine;
using VSM.Scripts;

namespace UI.NScreens
{
    public class RecommendedCorporationScreenView : ScreenViewBase<RecommendedCorporationScreenViewModel, RecommendedCorporationScreenParams>, ICorporationSelectionScreen
    {
        [SerializeField] private NLocalizedButton _buttonFindByName = null;
        [SerializeField] private UIButton _buttonClose = null;
        [SerializeField] private UIButton _buttonFind = null;
        [SerializeField] private UIButton _buttonCreateNewCorporation = null;
        [SerializeField] private UIInput _inputText = null;
        [SerializeField] private UILabel _labelText = null;
        [SerializeField] private RecommendedCorporationState _corporationState;
        [SerializeField] private SearchCorporationState _corporationSearchState;
        [SerializeField] private float _stateChangeTime = 0.35f;
        [SerializeField] private Ease _stateChangeEase = Ease.OutQuint;
        [SerializeField] private UITexture _spriteFlagreward = null;
        [SerializeField] private ViewStateControllerRecommendedCorporation _vsm;
        private IResource<Texture> _cachedResource = null;

        #region State Manager

        /// <summary>
        /// Names of the two state-machine slots, taken from the generated VSM enums. One drives the
        /// recommended and search layouts, the other shows or hides the reward.
        /// </summary>
        private string SlotTypeStateManager
        {
            get
            {
                return VSM_RecommendedCorporationsVSM.Managers.VSM_RecommendedCorporations.ToString();
            }
        }

        private string SlotTypeStateManagerReward
        {
            get
            {
                return VSM_RecommendedCorporationsVSM.Managers.VSM_RecommendedCorporations_ShowReward.ToString();
            }
        }

        /// <summary>
        /// Called with true by the find-by-name button and with false by close, and also on
        /// activation. The only active child state is the one matching the flag.
        /// </summary>
        private void SetupState(bool showFindByNameState)
        {
            VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations stateInto;
            if (showFindByNameState)
            {
                _corporationState.Deactivate();
                _corporationSearchState.Activate();
                stateInto = VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations.FindByName;
                // Each time search opens, the input is cleared and the hint text is set again.
                _inputText.value = string.Empty;
                _labelText.text = NLocaleSystem.GetString("recommendedcorporations_type_in_corporation_name");
                // While search is open, the header's back button closes the search instead of
                // leaving the screen. The false branch clears this override again.
                QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(ViewModel.OnClicButtonCloseSearch);
            }
            else
            {
                _corporationSearchState.Deactivate();
                _corporationState.Activate();
                stateInto = VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations.Recommended;
                QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
            }

            VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations_ShowReward state;
            // Only the main layout switch is animated. The reward slot below switches with
            // duration 0, so it changes at once.
            float duration = _stateChangeTime;
            // The reward slot follows the screen parameters, not the search flag, so it stays the
            // same in both panels.
            if (ViewParams.showReward)
            {
                state = VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations_ShowReward.Reward;
            }
            else
            {
                state = VSM_RecommendedCorporationsVSM.VSM_RecommendedCorporations_ShowReward.NoReward;
            }
            
            _vsm.SwitchIntoState(SlotTypeStateManager, stateInto.ToString(), duration, _stateChangeEase);
            _vsm.SwitchIntoState(SlotTypeStateManagerReward, state.ToString(), 0, _stateChangeEase);
        }

        #endregion

        private void FindCorporationByName(string text)
        {
            _corporationSearchState.Find(text);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The texture request starts before the states are set up. The banner stays hidden
            // until OnTextureLoaded runs.
            LoadTexture();
            _corporationState.Init(this);
            _corporationSearchState.Init(this);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            
            // SetupState(false) below deactivates search and activates this state a second time.
            _corporationState.Activate();
            // With false, ShowReward leaves the reward container as it was. The reward slot in
            // SetupState decides whether it is visible.
            _corporationState.ShowReward(ViewParams.showReward);
            SetupState(false);
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            // Both states are deactivated whichever one was active. Their Deactivate methods check
            // the bridge for null themselves.
            _corporationState.Deactivate();
            _corporationSearchState.Deactivate();
        }

        private void LoadTexture()
        {
            // Clearing and hiding the banner first means an old texture is never shown while the
            // new one loads.
            _spriteFlagreward.mainTexture = null;
            _spriteFlagreward.gameObject.SetActive(false);
            // The load is asynchronous, and this screen's GameObject is passed along with the
            // request. OnTextureLoaded finishes the setup.
            ResourcesAwaiter.Instance.GetResource<Texture>("common_art_banner_corp_join_reward", OnTextureLoaded, gameObject);
        }

        private void OnTextureLoaded(IResource<Texture> resource)
        {
            // A failed load, a missing asset or a destroyed banner widget leaves the banner
            // hidden.
            if (resource != null && resource.Asset != null && _spriteFlagreward != null)
            {
                _cachedResource = resource;

                _spriteFlagreward.mainTexture = resource.Asset;
                _spriteFlagreward.gameObject.SetActive(true);
            }
        }
        
        private void OnCreateButtonPressed()
        {
            // Every press opens the creation screen with a new CorporationCreationViewModel.
            QUATELOR.QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationCreation, new NCorporationCreationScreenParameters(new CorporationCreationViewModel(), true, false));
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            // Has to stay paired with the removal in Unsubscribe, so SetupState is not called once
            // the view stops listening.
            ViewModel.OnChangeState += SetupState;

            // AddIfNotPresent keeps repeated Subscribe calls from attaching the same handler
            // twice. Unsubscribe mirrors each line with RemoveIfPresent.
            _buttonFindByName.onClick.AddIfNotPresent(ViewModel.OnClicButtonFindByName);
            _buttonClose.onClick.AddIfNotPresent(ViewModel.OnClicButtonCloseSearch);
            _buttonFind.onClick.AddIfNotPresent(OnClicButtonFind);
            _buttonCreateNewCorporation.onClick.AddIfNotPresent(OnCreateButtonPressed);
            // Pressing submit in the input does the same as pressing the find button.
            _inputText.onSubmit.AddIfNotPresent(OnClicButtonFind);
        }

        private void OnClicButtonFind()
        {
            // Searches with the raw input value. An empty box acts like the reset in
            // SearchCorporationState.Activate, so no spinner appears.
            _corporationSearchState.Find(_inputText.value);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.OnChangeState -= SetupState;

            _buttonFindByName.onClick.RemoveIfPresent(ViewModel.OnClicButtonFindByName);
            _buttonClose.onClick.RemoveIfPresent(ViewModel.OnClicButtonCloseSearch);
            _buttonFind.onClick.RemoveIfPresent(OnClicButtonFind);
            _buttonCreateNewCorporation.onClick.RemoveIfPresent(OnCreateButtonPressed);
            _inputText.onSubmit.RemoveIfPresent(OnClicButtonFind);
        }
    }
}
