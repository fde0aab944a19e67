/*
 * Drives the corporation form screen used for both creating and editing, with the view model
 * passed in its parameters choosing the behaviour. On activation it wires button and input
 * handlers, attaches a flag edit source seeded from the view model, and on a fresh open fills
 * name, tag, region and minimum power; hiding unwires the same handlers. Region and power are
 * picked on sub-screens whose close events feed SetRegion and SetPower, which keep labels, sprites
 * and the _corpRegion and _minPower fields in step. The flag edit source is reset and detached on
 * back or hide, except when the flag selection screen is opened. Submitting reads the flag from
 * the edit source and hands all values to the view model.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using UnityEngine;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using Core.Utilities.Extensions;
using Core.ErrorHandling;
using Core.Utilities.Other;
using Client.Wrappers;
using Game.LocalMode.Behaviour.Buildings;
using UI.NScreens.NCorporationFlagSelectionScreen;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using UI.Helpers;
using UI.NSubScreens.NCorporationPowerSelectionSubScreen;
using UI.NSubScreens.NCorporationRegionSelectionSubScreen;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Modules.UserLogic.Corporations;

namespace UI.NScreens.NCorporationCreationScreen
{
    public class NCorporationCreationScreen : QUATELOR.Screens.QUATELORScreen
    {
        #region Public members

        public override ScreenType ScreenType { get { return ScreenType.CorporationCreation; } }

        #endregion

        #region Serialization

        [SerializeField]
        UIInput _corpNameInput;
        [SerializeField]
        UIInput _corpTagInput;

        [SerializeField]
        NLocalizedButton _createCorpButton;
        [SerializeField]
        UIButton _flagSelectionButton;
        [SerializeField]
        UIButton _generateRandomCorpNameButton;
        [SerializeField]
        UIButton _generateRandomCorpFlagButton;

        [SerializeField]
        UIButton _corpTypeButton;
        [SerializeField]
        UIButton _corpPowerButton;
        [SerializeField]
        UIButton _corpRegionButton;

        [SerializeField]
        UILabel _corpTypeLabel;
        [SerializeField]
        UILabel _corpPowerLabel;
        [SerializeField]
        UILabel _corpRegionLabel;

        [SerializeField]
        UIWidget _openTypeWidget;
        [SerializeField]
        UIWidget _closedTypeWidget;

        [SerializeField]
        protected UISprite CorpPowerSprite;
        [SerializeField]
        protected UISprite CorpRegionSprite;
        

        #endregion

        #region Private members

        /// <summary>
        /// Public or private toggle shown in the type label; its callback is added on activation
        /// and released when the screen finishes hiding.
        /// </summary>
        ExtendedBool _isCorpPublic;
        
        /// <summary>
        /// Minimum power and region that are sent on submit; after ScreenAwake they change only
        /// through SetPower and SetRegion.
        /// </summary>
        long _minPower;
        GameParameters.Regions _corpRegion;
            
        /// <summary>
        /// Replaced from the screen parameters on every activation; it decides whether the form
        /// creates or edits.
        /// </summary>
        CorporationModificationViewModel _model;
        /// <summary>
        /// Set when the flag selection screen is opened so that the hide this causes keeps the
        /// edited flag; that hide clears it again.
        /// </summary>
        bool _skipFlagReset;

        #endregion

        /// <summary>
        /// Gives region and power their default values and creates the type toggle before any
        /// activation uses them.
        /// </summary>
        protected override void ScreenAwake()
        {
            base.ScreenAwake();
            
            _corpRegion = default(GameParameters.Regions);
            _minPower = 0;
            
            _isCorpPublic = new ExtendedBool();
        }
        /// <summary>
        /// The parameters must be NCorporationCreationScreenParameters, or the cast throws. Button
        /// handlers use AddIfNotPresent, so repeated activation does not register them twice. The
        /// onValidate handlers use += and rely on ScreenHideFinished removing them.
        /// </summary>
        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            var showType = parameters.ShowType;
            var locParameters = (NCorporationCreationScreenParameters)parameters;
            _model = locParameters.ViewModel;
            QUATELOR.QUATELORSystem.Instance.MoveUIViewCameraToPoint("AnsibleRing", 0, 2, showType == ShowType.Open, showType != ShowType.BackFromScreen);
            
            _isCorpPublic.AddCallback(OnCorpTypeChanged);
            
            _flagSelectionButton.onClick.AddIfNotPresent(OnFlagSelectionButtonPressed);
            _generateRandomCorpNameButton.onClick.AddIfNotPresent(OnRandomNameButtonPressed);
            _createCorpButton.onClick.AddIfNotPresent(OnCreateButtonPressed);
            _corpTypeButton.onClick.AddIfNotPresent(OnCorporationTypeButtonPressed);
            _corpPowerButton.onClick.AddIfNotPresent(OnCorporationPowerButtonPressed);
            _corpRegionButton.onClick.AddIfNotPresent(OnCorporationRegionButtonPressed);
            _generateRandomCorpFlagButton.onClick.AddIfNotPresent(OnRandomFlagButtonPressed);

            _corpTagInput.onValidate += OnTagValidate;
            _corpNameInput.onValidate += OnNameValidate;

            _model.ModifyCreateButton(_createCorpButton);
            // Seeds the edit source with the view model's flag: the default flag when creating,
            // the current corporation's flag when editing.
            GameClient.Instance.FlagProvider.CreateOrAttachEditSource(_model.GerDefaultFlag());
            
            bool isCorpCreation = _model is CorporationCreationViewModel;

            // Called only with ShowType.Open, so the open-type widget is shown and the closed one
            // hidden whatever _isCorpPublic holds.
            ShowCorporationType(ShowType.Open);
            
            // Only a fresh open fills the form. Any other show type, such as returning from a
            // picker or the flag screen, leaves the typed name and tag and the chosen region and
            // power as they were.
            if (showType == ShowType.Open)
            {
                if (isCorpCreation)
                {
                    // Creation starts from a generated name, tag and flag; the flag step needs the
                    // edit source attached just above.
                    OnRandomNameButtonPressed();
                    OnRandomFlagButtonPressed();
                }
                else
                {
                    // Editing prefills name and tag from the user's corporation module rather than
                    // from the view model.
                    CorporationModule module = GameClient.Instance.User.Corporations;
                    _corpNameInput.value = module.Name;
                    _corpTagInput.value = module.Tag;
                }

                SetRegion(_model.GetRegion());
                SetPower(_model.GetMinPower());
            }

            // Fires the region label's change handler, if one is set, on every activation,
            // including those that did not call SetRegion.
            if (_corpRegionLabel.onChange != null)
                _corpRegionLabel.onChange();
        }

        /// <summary>
        /// Clearing _skipFlagReset here means the skip covers exactly one hide.
        /// </summary>
        protected override void ScreenHideFinished()
        {
            if (!_skipFlagReset)
            {
                ResetFlag();
                GameClient.Instance.FlagProvider.DettachEditSource();
            }
            else
            {
                _skipFlagReset = false;
            }
            
            _isCorpPublic.Release();

            _flagSelectionButton.onClick.RemoveIfPresent(OnFlagSelectionButtonPressed);
            _generateRandomCorpNameButton.onClick.RemoveIfPresent(OnRandomNameButtonPressed);
            _createCorpButton.onClick.RemoveIfPresent(OnCreateButtonPressed);
            _corpTypeButton.onClick.RemoveIfPresent(OnCorporationTypeButtonPressed);
            _corpPowerButton.onClick.RemoveIfPresent(OnCorporationPowerButtonPressed);
            _corpRegionButton.onClick.RemoveIfPresent(OnCorporationRegionButtonPressed);
            _generateRandomCorpFlagButton.onClick.RemoveIfPresent(OnRandomFlagButtonPressed);

            _corpTagInput.onValidate -= OnTagValidate;
            _corpNameInput.onValidate -= OnNameValidate;

            base.ScreenHideFinished();
        }

        /// <summary>
        /// Discards flag edits when the user leaves with back: the edit source is reset and then
        /// detached.
        /// </summary>
        protected override void OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            
            ResetFlag();
            GameClient.Instance.FlagProvider.DettachEditSource();
        }

        /// <summary>
        /// Resets the attached edit source with false; when no source is attached nothing happens.
        /// </summary>
        void ResetFlag()
        {
            ClientFlagProvider provider = GameClient.Instance.FlagProvider;

            EditFlagSource source = provider.GetEditFlagSource();

            if (source != null)
            {
                source.Reset(false);
            }
        }

        void ShowCorporationType(ShowType type)
        {
            _openTypeWidget.gameObject.SetActive(type == ShowType.Open);
            _closedTypeWidget.gameObject.SetActive(type != ShowType.Open);
        }

        /// <summary>
        /// Overwrites both inputs with a name and tag generated from the user id.
        /// </summary>
        void OnRandomNameButtonPressed()
        {
            CorporationNameStaticResolver.CorporationGeneratedData data = CorporationNameStaticResolver.GenerateCorporationData(GameClient.Instance.User.Id, false);
            _corpNameInput.value = data.Name;
            _corpTagInput.value = data.Tag;
        }

        /// <summary>
        /// Applies a flag generated from the user id to the edit source; an edit source must
        /// already be attached, which ActivateContents does before its first call.
        /// </summary>
        void OnRandomFlagButtonPressed()
        {
            ClientFlagProvider provider = GameClient.Instance.FlagProvider;

            EditFlagSource source = provider.GetEditFlagSource();

            source.Edit(CorporationNameStaticResolver.GenerateCorporationFlag(GameClient.Instance.User.Id));
        }

        void OnCreateButtonPressed()
        {
            Core.Utilities.Other.SafeInvokers.Safe(OnCreateInternal);
        }

        /// <summary>
        /// Starts from a new flag. If an edit source exists, it is reset with true and its Flag is
        /// sent, or the default flag when that is null. Region and power come from the fields set
        /// by SetRegion and SetPower, not from the label texts.
        /// </summary>
        void OnCreateInternal()
        {
            CorporationFlag flag = new CorporationFlag();
            EditFlagSource source = GameClient.Instance.FlagProvider.GetEditFlagSource();

            if (source != null)
            {
                source.Reset(true);
                flag = source.Flag ?? default(CorporationFlag);
            }

            _model.PerformAction(_corpNameInput.value, _corpTagInput.value, _minPower, _corpRegion, flag);
        }

        /// <summary>
        /// Flips the toggle; the type label is updated by OnCorpTypeChanged, which was added as the
        /// toggle's callback on activation.
        /// </summary>
        void OnCorporationTypeButtonPressed()
        {
            _isCorpPublic.Value = !_isCorpPublic.Value;
        }

        /// <summary>
        /// Opens the power picker with the current value. If the returned screen is not the
        /// expected type, the error is logged silently and nothing changes. The close handler
        /// unsubscribes itself, so each opening leaves no subscription behind.
        /// </summary>
        void OnCorporationPowerButtonPressed()
        {
            var subScreen = Core.MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.CorporationPowerSelection, new NCorporationPowerSelectionSubScreenParameters { PreviousPower = _minPower })
                as NCorporationPowerSelectionSubScreen;
            if (subScreen == null)
            {
                GameError.Silent(GameErrorType.UIErr, "Wrong screen type", "Wrong Screen was returned from QUATELORSystem");
                return;
            }
            subScreen.SubScreenClosedEvent += OnCorpPowerSubScreenClosed;
        }

        /// <summary>
        /// Same pattern as the power picker, passing the current region.
        /// </summary>
        void OnCorporationRegionButtonPressed()
        {
            var subScreen = Core.MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.CorporationRegionSelection, new NCorporationRegionSelectionSubScreenParameters { PreviouslySelectedRegions = _corpRegion })
                as NCorporationRegionSelectionSubScreen;
            if (subScreen == null)
            {
                GameError.Silent(GameErrorType.UIErr, "Wrong screen type", "Wrong Screen was returned from QUATELORSystem");
                return;
            }
            
            subScreen.SubScreenClosedEvent += OnCorpRegionSubScreenClosed;
        }

        void OnCorpTypeChanged()
        {
            _corpTypeLabel.text = _isCorpPublic.Value ? NLocaleSystem.GetString("CorporationCreation_TypePublic").ToUpper() : NLocaleSystem.GetString("CorporationCreation_TypePrivate").ToUpper();
            _corpTypeLabel.InvokeOnChange();
        }

        /// <summary>
        /// Cancel leaves the region as it was; the handler unsubscribes from the sender in both
        /// cases.
        /// </summary>
        void OnCorpRegionSubScreenClosed(bool okButtonClicked, GameParameters.Regions selectedRegion, NCorporationRegionSelectionSubScreen sender)
        {
            if (okButtonClicked)
            {
                SetRegion(selectedRegion);
            }

            sender.SubScreenClosedEvent -= OnCorpRegionSubScreenClosed;
        }

        void OnCorpPowerSubScreenClosed(bool okButtonClicked, long selectedPower, NCorporationPowerSelectionSubScreen sender) 
        {
            if (okButtonClicked)
            {
                SetPower(selectedPower);
            }

            sender.SubScreenClosedEvent -= OnCorpPowerSubScreenClosed;
        }

        /// <summary>
        /// The enum name is used as the locale key for the label. The sprite name is the
        /// lower-cased enum name with "region" removed, so RegionNone gives "regionnone" and then
        /// "none".
        /// </summary>
        void SetRegion(GameParameters.Regions selectedRegion)
        {
            _corpRegionLabel.text = NLocaleSystem.GetString(selectedRegion.ToString()).ToUpper();
            _corpRegionLabel.InvokeOnChange();
            _corpRegion = selectedRegion;

            CorpRegionSprite.spriteName = selectedRegion.ToString().ToLower().Replace("region",string.Empty);
        }

        /// <summary>
        /// The label shows the value shortened by ReductValue, and the icon is chosen from the
        /// corporation rank computed for that power.
        /// </summary>
        void SetPower(long selectedPower)
        {
            _corpPowerLabel.text = CommonUIHelpers.ReductValue(selectedPower);
            _corpPowerLabel.InvokeOnChange();
            CorpPowerSprite.spriteName = CommonUIHelpers.GetIconPower(CommonUIHelpers.GetCorporationRank(selectedPower));

            _minPower = selectedPower;
        }

        /// <summary>
        /// Marks the coming hide to keep the edit source, so changes made on the flag screen
        /// survive; the same view model is passed on.
        /// </summary>
        void OnFlagSelectionButtonPressed()
        {
            _skipFlagReset = true;
            QUATELOR.QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationFlagSelection, new NCorporationFlagSelectionScreenParameters(_model)); 
        }

        /// <summary>
        /// Accepts only letters and digits and upper-cases lower-case letters, so typing "a1-b"
        /// gives "A1B". Returning zero rejects the character.
        /// </summary>
        char OnTagValidate(string text, int charIndex, char addedChar)
        {
            if (!char.IsLetterOrDigit(addedChar))
                return (char)0;

            if (char.IsLower(addedChar))
                return char.ToUpper(addedChar);
            
            return addedChar;
        }

        /// <summary>
        /// Names allow letters, digits and whitespace with case unchanged; any other character is
        /// rejected by returning zero.
        /// </summary>
        char OnNameValidate(string text, int charIndex, char addedChar)
        {
            if (!char.IsLetterOrDigit(addedChar) && !char.IsWhiteSpace(addedChar))
                return (char)0;

            return addedChar;
        }
    }
}
