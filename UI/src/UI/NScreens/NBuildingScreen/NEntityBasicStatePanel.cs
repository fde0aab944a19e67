/*
 * Drives the action panel of an entity screen. Initialize wires the make, upgrade and instant
 * buttons to this panel's handlers, and SetState then shows or hides the panel and fills the
 * action button, the benefits list and the requirements list for the next level. The requirements
 * list reports back through OnRequirementsChanged, and the flag it stores gates both action
 * handlers: while it is false, the first requirement's control button is highlighted instead of
 * acting. Accepted actions go to the owning EntityScreen, so Initialize must run before SetState
 * or any button press.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using Client.Helpers;
using Core;
using Core.Resources.Dynamic;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Particles;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NDialogs;
using UI.NScreens.NBuildingScreen.Items;
using UI.NScreens.NTechnologyScreen;
using UI.NWidgets.V2;
using UnityEngine;
using UnityEngine.Assertions;

namespace UI.NScreens.NBuildingScreen
{
    public class NEntityBasicStatePanel : MonoBehaviour
    {
        #region Variables
        public WidgetButtonPremium InstantBtn;
        public NLocalizedTimerButton MakeBtn, UpgradeBtn;

        public GameObject AfterMakeListTitle, AfterUpgradeListTitle;

        public NBenefitsList AfterActionBenefits;
        public NRequirementsList Requirements;
        public QUATELORLabelLocale TitleLabel;

        public GameObject RightTable;
        public GameObject Controls;

        public QUATELOR.Widgets.NScrollView ScrollView;

        private EntityScreen _superView;
        /// <summary>
        /// Cached by SetState so that the instant handler checks and charges the same cost shown on
        /// InstantBtn.
        /// </summary>
        private uint _instantCost;
        private PrerequisitesParams _nextLvlParams;
        private ItemTarget _target;

        /// <summary>
        /// Starts false, so presses only highlight a requirement until the requirements list calls
        /// OnRequirementsChanged with true.
        /// </summary>
        private bool _meetsAllOfTheRequirements;
        /// <summary>
        /// Remembered so that OnDisable can stop the highlight it started.
        /// </summary>
        private NLocalizedButton _highLightedButton;
        #endregion

        #region Functions

        public void Initialize(EntityScreen superView)
        {
            RightTable.GetComponent<UIPanel>().InitAnchors();

            _superView = superView;

            Requirements.Initialize(this);
            // One delegate is shared by both buttons, and the handler does not tell them apart;
            // the owning screen decides between make and upgrade.
            var makeOrUpgradeDelegate = new EventDelegate(OnMakeOrUpgradeBtnPressed);
            MakeBtn.onClick.Add(makeOrUpgradeDelegate);
            UpgradeBtn.onClick.Add(makeOrUpgradeDelegate);
            InstantBtn.OnButtonClickAction += OnInstantBtnPressed;
        }

        public void SetState(EntityScreen.NEntityScreenState state, PrerequisitesParams currentParams, PrerequisitesParams nextLvlParams, ItemTarget target, bool instantly)
        {           
            _nextLvlParams = nextLvlParams;
            _target = target;
            //refresh screen parameters
            TitleLabel.Set(this._superView is NTechnologyScreen.NTechnologyScreen ? "n_building_afterresearching" : "n_building_afterbuilding");

            // While the entity is being made or progressed, the panel is hidden and nothing below
            // runs, so its contents stay as last set.
            var shouldBeActive = state != EntityScreen.NEntityScreenState.InMaking && state != EntityScreen.NEntityScreenState.InProgress;
            SetActive(shouldBeActive, instantly);
            if (!shouldBeActive) return;

            // A null next-level entry marks the maximum level, where the controls and the right
            // table are hidden and nothing further is refreshed.
            var isNotMaxLevel = (nextLvlParams != null);
            Controls.SetActive(isNotMaxLevel);
            RightTable.SetActive(isNotMaxLevel);
            if (!isNotMaxLevel) return;

            // Only NotExistent and Progressable set the buttons and benefits; any other state that
            // reaches this point leaves them as before but still refreshes the requirements and
            // the instant cost.
            switch (state)
            {
                case EntityScreen.NEntityScreenState.NotExistent:
                    UpgradeBtn.gameObject.SetActive(false);
                    MakeBtn.gameObject.SetActive(true);

                    if (this._superView is NTechnologyScreen.NTechnologyScreen)
                    {
                        this.MakeBtn.SetTimeAndText(GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(nextLvlParams), NLocaleSystem.GetString("TechnologyScreen_BtnResearch"));
                    }
                    else {
                        this.MakeBtn.SetTimeAndText(GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(nextLvlParams), NLocaleSystem.GetString("N_Building_BuildBtn"));
                    }              

                    // Null is passed as the current parameters because nothing exists yet to
                    // compare against, while the upgrade case passes currentParams.
                    AfterActionBenefits.Setup(nextLvlParams, EventsHelper.GetSpecialBenefitsForEntityScreen(nextLvlParams), true, null);
                    break;
                case EntityScreen.NEntityScreenState.Progressable:

                    UpgradeBtn.gameObject.SetActive(true);
                    MakeBtn.gameObject.SetActive(false);

                    UpgradeBtn.SetTimeAndText(GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(nextLvlParams), NLocaleSystem.GetString("Common_UpgradeBtn"));

                    AfterActionBenefits.Setup(nextLvlParams, EventsHelper.GetSpecialBenefitsForEntityScreen(nextLvlParams), true, currentParams);
                    break;
            }

            Requirements.Setup(nextLvlParams, false, OnAddResourcesBtnPressed);
            _instantCost = _superView.GetInstantCost();
            InstantBtn.SetCost(_instantCost);

            if (ScrollView != null)
            {
                ScrollView.OnContentRefreshed(null);
            }
        }

        public void OnRequirementsChanged(bool meetsAllRequirements)
        {
            _meetsAllOfTheRequirements = meetsAllRequirements;
        }
        #endregion

        #region Events

        /// <summary>
        /// The instantly argument is ignored; the panel is only activated or deactivated.
        /// </summary>
        void SetActive(bool value, bool instantly)
        {
            gameObject.SetActive(value);
        }

        void OnMakeOrUpgradeBtnPressed()
        {
            if (!_meetsAllOfTheRequirements)
            {

                // The result is dereferenced directly, so the requirements list is expected to
                // return an entry whenever the flag is false.
                var firstRequirement = Requirements.GetFirstRequirement();

                _highLightedButton = firstRequirement.ControlButton;
                QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(_highLightedButton);
                return;
            }

            _superView.OnMakeOrUpgradeBtnPressed();
        }
        void OnInstantBtnPressed()
        {
            if (!_meetsAllOfTheRequirements)
            {
                var firstRequirement = Requirements.GetFirstRequirement();

                _highLightedButton = firstRequirement.ControlButton;
                QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(_highLightedButton);
                return;
            }

            // If the premium total is below the cost, for example a cost of 50 against 30 held,
            // the promo screen opens and no purchase is attempted.
            if (_instantCost > GameClient.Instance.User.PremiumModule.Total)
            {
                ShowUIScreen.ShowPromoActionsScreen();
                return;
            }

            var purchaseType = _superView is NTechnologyScreen.NTechnologyScreen ? PurchasesHelper.PurchaseType.InstaResearch : PurchasesHelper.PurchaseType.InstaBuild;
            // The callback result is cast to the yes/no dialog result, and only a Yes answer
            // triggers the owner's OnInstant.
            PurchasesHelper.TryPurchase(_instantCost, purchaseType, result =>
            {
                var dialogResult = (DialogYesNo.YesNoDialogResult) result;

                if (dialogResult.YesClicked)
                    _superView.OnInstant();
            });
        }

        void OnAddResourcesBtnPressed(SA.Shared.Logic.Storable.UserLogic.Resources.Type rType)
        {
            // Uses the next-level parameters and target stored by the last SetState, so it needs
            // SetState to have run with a non-null next level.
            ShowUIScreen.ShowResourcesContextUseScreen(_nextLvlParams.Resources, _nextLvlParams, _nextLvlParams.Level, rType, _target);
        }

        void OnDisable()
        {
            if (_highLightedButton == null)                       
                return;
            
            // The null-conditional calls skip the stop when the system or its particle system is
            // gone at disable time.
            QUATELORSystem.Instance?.ParticleSystem?.StopTutorialHighlight(_highLightedButton);
            _highLightedButton = null;
        }
        #endregion
    }
}
