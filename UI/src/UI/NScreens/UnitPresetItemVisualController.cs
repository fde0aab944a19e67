/*
 * Sets a preset tile's look through two view-state controllers plus a selection mark that is
 * toggled directly. One controller switches between the empty, saved and buy layouts; the other
 * switches between the selected, not selected and not-enough-ships looks. Both receive states as
 * the string names of enum values and of their manager group. Layout switches can be instant, but
 * selection switches always use the serialized time and ease.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    public class UnitPresetItemVisualController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _selectedMark;

        [SerializeField]
        private ViewStateControllerPresetItem _viewStateController;
        [SerializeField]
        private ViewStateControllerPresetItemSaved _savedStateController;

        /// <summary>
        /// Tween time shared by both controllers; only layout switches can replace it with zero.
        /// </summary>
        [SerializeField]
        private float _animationTime;
        [SerializeField]
        private Ease _animationEase;

        /// <summary>
        /// Empty and filled slots use different view states; instant skips the tween by using zero
        /// time.
        /// </summary>
        public void SetupSlotItem(bool empty, bool instant)
        {
            VSM_PresetItemStates.VSM_PresetItem_Manager state = 
                empty ? VSM_PresetItemStates.VSM_PresetItem_Manager.SaveSlot
                      : VSM_PresetItemStates.VSM_PresetItem_Manager.Saved;
            SwitchState(state, instant);
        }

        public void SetupBuyItem()
        {
            // The buy tile always switches with zero time and never animates.
            SwitchState(VSM_PresetItemStates.VSM_PresetItem_Manager.BuySlot, true);
        }

        private void SwitchState(VSM_PresetItemStates.VSM_PresetItem_Manager state, bool instant)
        {
            // The group and state strings come from enum names, so renaming an enum member changes
            // what the controller receives.
            var group = VSM_PresetItemStates.Managers.VSM_PresetItem_Manager.ToString();
            var name = state.ToString();
            var time = instant ? 0f : _animationTime;

            _viewStateController.SwitchIntoState(group, name, time, _animationEase);
        }

        public void SetSelection(bool selected, bool canApply)
        {
            _selectedMark.SetActive(selected);

            var group = VSM_PresetItemSaved.Managers.VSM_PresetItemSaved_Manager.ToString();
            // Without enough ships the tile shows NotEnoughShips whatever the selection flag is.
            VSM_PresetItemSaved.VSM_PresetItemSaved_Manager state = VSM_PresetItemSaved.VSM_PresetItemSaved_Manager.NotEnoughShips;
            if (canApply)
            {
                state = selected ? VSM_PresetItemSaved.VSM_PresetItemSaved_Manager.Selected
                                 : VSM_PresetItemSaved.VSM_PresetItemSaved_Manager.NotSelected;
            }
            // Unlike layout switches, this is never instant, so even the first selection refresh
            // after setup animates.
            _savedStateController.SwitchIntoState(group, state.ToString(), _animationTime, _animationEase);
        }
    }
}
