/*
 * Drives the panel for editing a flag's three colors: emblem 1, emblem 2 and background. It
 * switches between a normal state and a selection state for one of those slots. The normal-state
 * item reports a slot index to SetSelectionState, which stores the slot in LastButton, saves the
 * flag's current color for it in PreviousColor, animates the view-state controllers and centers
 * the color list on that color. ExitFromSelectionState writes PreviousColor back to the edit flag,
 * and SetNormalState returns the view to default. LastButton is -1 while no slot is open, and
 * indices 0, 1 and 2 must mean the same slot in ButtonsList, _colorItems, _offsets and the
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.ExtendedTypes;
using QUATELOR.Localization;
using QUATELOR.Widgets.WrapContent;
using UnityEngine;
using UnityEngine.Serialization;
using VSM.Scripts;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionRightPanelItem : MonoBehaviour, ICorporationFlagSelectionRightPanel
    {
        #region Unity Inspector Fields

        [SerializeField]
        protected NWrapContent RightWrapContent;
        [SerializeField]
        protected NCorporationFlagSelectionNormalStateItem NormalStateItem;
        [SerializeField]
        protected NCorporationFlagSelectionColorSelectionStateItem SelectionStateItem;
        [SerializeField]
        private ViewStateControllerCorporationFlagEditColors _viewStateController;
        [SerializeField]
        private ViewStateControllerCorporationFlagEditColorItem[] _colorItemsViewStateControllers;
        [FormerlySerializedAs("colorItems")]
        [SerializeField]
        private NCorporationFlagSelectionColorItem[] _colorItems;
        [SerializeField]
        protected List<NCorporationFlagSelectionColorItem> ButtonsList;
        [SerializeField]
        protected ExtendedList<ColorsListItemViewModel> ColorList;
        [SerializeField]
        private NWrapContentShowHideAnimationWidget _showHideItemsAnimationWidget;
        [SerializeField]
        private float _animationTime = 0.1f;
        [SerializeField]
        private DG.Tweening.Ease _animationToSelectionEase = DG.Tweening.Ease.OutQuad;
        [SerializeField]
        private DG.Tweening.Ease _animationToDefaultEase = DG.Tweening.Ease.OutQuad;

        /// <summary>
        /// Center offsets for the selection item, indexed by slot: slot 0 moves up 125, slot 1
        /// stays put and slot 2 moves down 125. Only indices 0 to 2 are valid here.
        /// </summary>
        private Vector3[] _offsets = new Vector3[]
        {
            new Vector3(0, 125, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, -125, 0),
        };
        #endregion

        /// <summary>
        /// The slot open for color selection, or -1 when none is open. StartChangeToSelectionState
        /// sets it, and SetNormalState and ExitFromSelectionState reset it.
        /// </summary>
        public int LastButton { get; private set; }
        /// <summary>
        /// The opened slot's flag color as it was when the slot was opened. It is used to center
        /// the color list and is restored by ExitFromSelectionState.
        /// </summary>
        public Color PreviousColor { get; set; }
        public bool IsStateSelected { get; private set; }

        /// <summary>
        /// Switches to the normal state with no animation, then initializes the show/hide widget.
        /// </summary>
        public void Activate()
        {
            SetNormalState(true);
            _showHideItemsAnimationWidget.Init();
        }

        /// <summary>
        /// The color argument is not read. The call animates back to normal only when a slot is
        /// open, so with LastButton at -1 it does nothing.
        /// </summary>
        public void SetNormalState(Color color)
        {
            if (LastButton < 0 || LastButton >= ButtonsList.Count)
            {
                return;
            }
            
            SetNormalState(false);
        }

        private void SetNormalState(bool immediately)
        {
            // Clearing LastButton here makes the next press on any slot, including the last one,
            // count as a new selection rather than a second press on the open slot.
            LastButton = -1;

            NormalStateItem.SetAction(SetSelectionState);
            // When immediately is true the duration is 0, so the switch happens at once; otherwise
            // it animates over _animationTime.
            _viewStateController.SwitchIntoState(
                VSM_FlagEditColors.Managers.FlagEditColorsMain.ToString(),
                VSM_FlagEditColors.FlagEditColorsMain.Default.ToString(),
                immediately ? 0 : _animationTime, _animationToSelectionEase);

            for (int i = 0; i < _colorItemsViewStateControllers.Length; i++)
            {
                _colorItemsViewStateControllers[i].SwitchIntoState(
                    VSM_FlagEditColorsItem.Managers.FlagEditColorsItemMain.ToString(),
                    VSM_FlagEditColorsItem.FlagEditColorsItemMain.Default.ToString(),
                    immediately ? 0 : _animationTime, _animationToSelectionEase);
            }

            _showHideItemsAnimationWidget.FinishAnimation(false);
            _showHideItemsAnimationWidget.Hide();
            
            IsStateSelected = false;
        }

        /// <summary>
        /// Opens the color picker for slot lastButtonIndex. If that slot is already open, the
        /// selection item exits instead. If another slot was already selected, the list is hidden
        /// first, and the offset and centering are applied in the hide callback before the list is
        /// shown again. From the normal state they are applied at once and the show animation is
        /// finished immediately.
        /// </summary>
        public void SetSelectionState(int lastButtonIndex)
        {
            // Disables any SpringPanel on the wrap content's parent before the list is
            // re-centered.
            SpringPanel springPanel = RightWrapContent.transform.parent.GetComponent<SpringPanel>();
            if (springPanel != null)
            {
                springPanel.enabled = false;
            }

            // This runs before the same-slot check, so the selection item gets the slot's color
            // item even when the call ends in Exit. lastButtonIndex must be a valid index into
            // _colorItems.
            SelectionStateItem.SetColorItem(_colorItems[lastButtonIndex]);

            // Example: with slot 1 open, pressing emblem 2 again passes 1, which equals
            // LastButton, so the picker exits and no state change starts.
            if (lastButtonIndex == LastButton)
            {
                SelectionStateItem.Exit();
                return;
            }

            StartChangeToSelectionState(lastButtonIndex);
            
            
            // This still holds the value from before the current call, because
            // StartChangeToSelectionState does not change it.
            if (IsStateSelected)
            {
                _showHideItemsAnimationWidget.Hide(() =>
                    {
                        FinishChangeToSelectionState(lastButtonIndex);
                        _showHideItemsAnimationWidget.Show();
                    });
            }
            else
            {
                FinishChangeToSelectionState(lastButtonIndex);
                _showHideItemsAnimationWidget.Show();
                _showHideItemsAnimationWidget.FinishAnimation(true);
            }
        }

        /// <summary>
        /// Marks the slot as open, switches only its color item controller to Selected, saves the
        /// flag's current color for that slot in PreviousColor, and switches the panel into
        /// Selection.
        /// </summary>
        private void StartChangeToSelectionState(int lastButtonIndex)
        {
            LastButton = lastButtonIndex;
            for (int i = 0; i < _colorItemsViewStateControllers.Length; i++)
            {
                _colorItemsViewStateControllers[i].SwitchIntoState(
                    VSM_FlagEditColorsItem.Managers.FlagEditColorsItemMain.ToString(),
                    (i == lastButtonIndex
                        ? VSM_FlagEditColorsItem.FlagEditColorsItemMain.Selected
                        : VSM_FlagEditColorsItem.FlagEditColorsItemMain.Default).ToString(),
                    _animationTime, _animationToSelectionEase);
            }

            VSM_FlagEditColors.FlagEditColorsColor newState;
            // Index 0 maps to LogoColor1 and index 1 to LogoColor2. Any other index, including 2,
            // maps to the background FlagColor.
            switch (lastButtonIndex)
            {
                case 0:
                    PreviousColor = GameClient.Instance.FlagProvider.GetFlagVisuals().LogoColor1;
                    newState = VSM_FlagEditColors.FlagEditColorsColor.First;
                    break;
                case 1:
                    PreviousColor = GameClient.Instance.FlagProvider.GetFlagVisuals().LogoColor2;
                    newState = VSM_FlagEditColors.FlagEditColorsColor.Second;
                    break;
                default:
                    PreviousColor = GameClient.Instance.FlagProvider.GetFlagVisuals().FlagColor;
                    newState = VSM_FlagEditColors.FlagEditColorsColor.Background;
                    break;
            }

            // The color-slot switch uses a zero duration, so it applies at once, while the main
            // switch below animates.
            _viewStateController.SwitchIntoState(VSM_FlagEditColors.Managers.FlagEditColorsColor.ToString(),
                                                 newState.ToString(),
                                                 0, DG.Tweening.Ease.Flash);

            _viewStateController.SwitchIntoState(
                VSM_FlagEditColors.Managers.FlagEditColorsMain.ToString(),
                VSM_FlagEditColors.FlagEditColorsMain.Selection.ToString(),
                _animationTime, _animationToDefaultEase);
        }

        private void FinishChangeToSelectionState(int lastButtonIndex)
        {
            // Needs lastButtonIndex in the range 0 to 2, because _offsets has three entries.
            SelectionStateItem.SetCenterOffset(_offsets[lastButtonIndex]);
            // Centers on the first list entry whose color equals PreviousColor. If no entry
            // matches, the lookup passes null to IndexOf.
            RightWrapContent.CenterOn(ColorList.IndexOf(ColorList.FirstOrDefault(z => z.CurrentColor == PreviousColor)));

            // Gives the selection item two exits: back to the normal state, or cancel through
            // ExitFromSelectionState.
            SelectionStateItem.SetAction(SetNormalState, ExitFromSelectionState);
            IsStateSelected = true;
        }

        /// <summary>
        /// Each enable reloads the three slot swatches from the current flag visuals in slot order
        /// and resets to the normal state without animation.
        /// </summary>
        protected void OnEnable()
        {
            var value = GameClient.Instance.FlagProvider.GetFlagVisuals();
            ButtonsList[0].SetColor(value.LogoColor1);
            ButtonsList[1].SetColor(value.LogoColor2);
            ButtonsList[2].SetColor(value.FlagColor);
            NormalStateItem.SetAction(SetSelectionState);

            SetNormalState(true);
        }

        /// <summary>
        /// Restores PreviousColor to the slot in LastButton on the edit flag source. Any value
        /// other than 0 or 1, including -1, writes the background color.
        /// </summary>
        public void ExitFromSelectionState()
        {
            Game.LocalMode.Behaviour.Buildings.EditFlagSource flag = GameClient.Instance.FlagProvider.GetEditFlagSource();
            switch (LastButton)
            {
                case 0:
                    flag.EditFrontSpriteColor(PreviousColor);
                    break;
                case 1:
                    flag.EditBackSpriteColor(PreviousColor);
                    break;
                default:
                    flag.EditBackgroundColor(PreviousColor);
                    break;
            }

            LastButton = -1;
            // Points the normal item's presses back at SetSelectionState once the slot is closed.
            NormalStateItem.SetAction(SetSelectionState);
        }

        /// <summary>
        /// Replaces the list that FinishChangeToSelectionState searches when centering.
        /// </summary>
        public void SetColorList(ExtendedList<ColorsListItemViewModel> colorList)
        {
            ColorList = colorList;
        }

        /// <summary>
        /// Labels the three slot items in slot order, then gives the selection item a reference
        /// back to this panel.
        /// </summary>
        private void Start()
        {
            string emblemString = NLocaleSystem.GetString("corporationcreation_color");
            _colorItems[0].SetLabels(emblemString, NLocaleSystem.GetString("corporationcreation_emblem1"));
            _colorItems[1].SetLabels(emblemString, NLocaleSystem.GetString("corporationcreation_emblem2"));
            _colorItems[2].SetLabels(emblemString, NLocaleSystem.GetString("corporationcreation_background"));
            
            SelectionStateItem.RightPanelItem = this;
        }
    }
}
