/*
 * Turns a rally row's mission type, state and enemy flags into visuals on a Unity object. It
 * toggles between the ally power and ally count containers, sets the progress bar's fill
 * direction, and switches three view-state managers for mode, status and enemy info. Setup is the
 * public entry point. It handles the containers and the bar first, then SetupItemState picks the
 * states. Each state is sent to the view state controller by its enum name.
 */
using DG.Tweening;
using System.Collections.Generic;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

using static VSM_RallyListItem;

namespace UI.NScreens
{
    public class RallyListItemVisualController : MonoBehaviour
    {
        [SerializeField] private GameObject _allyCountContainer;
        [SerializeField] private GameObject _allyPowerContainer;
        [SerializeField] private ProgressbarWithArrows _progressBar;
        [SerializeField] private ViewStateControllerRallyListItem _viewStateController;

        /// <summary>
        /// A mission type without an entry here makes the lookup in SetupItemState throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<JointMissionType, VSM_RallyListItem_Mode> _typeModeMap = new Dictionary<JointMissionType, VSM_RallyListItem_Mode>()
        {
            { JointMissionType.Rally, VSM_RallyListItem_Mode.Rally },
            { JointMissionType.Reinforce, VSM_RallyListItem_Mode.Reinforce }
        };

        /// <summary>
        /// Ready and SupportRequest both map to the Power status. Any state missing from this map
        /// throws on lookup.
        /// </summary>
        private Dictionary<JointMissionState, VSM_RallyListItem_Status> _stateStatusMap = new Dictionary<JointMissionState, VSM_RallyListItem_Status>()
        {
            { JointMissionState.Prepare, VSM_RallyListItem_Status.Prepare },
            { JointMissionState.Ready, VSM_RallyListItem_Status.Power },
            { JointMissionState.InFlight, VSM_RallyListItem_Status.InFlight },
            { JointMissionState.SupportRequest, VSM_RallyListItem_Status.Power }
        };

        public void Setup(JointMissionType missionType, JointMissionState missionState, bool singleFleet, bool multipleEnemies)
        {
            // A rally in Prepare gives false, so the ally count is shown. A rally in flight, or
            // any reinforce mission, gives true, so the ally power is shown.
            var requireAllySupport = missionType == JointMissionType.Reinforce || missionState == JointMissionState.InFlight; 
            _allyPowerContainer.SetActive(requireAllySupport);
            _allyCountContainer.SetActive(!requireAllySupport);

            // A rally fills left to right, and every other type fills right to left.
            UIProgressBar.FillDirection direction = missionType == JointMissionType.Rally
                ? UIProgressBar.FillDirection.LeftToRight
                : UIProgressBar.FillDirection.RightToLeft;
            _progressBar.SetDirection(direction);

            SetupItemState(missionType, missionState, singleFleet, multipleEnemies);
        }

        private void SetupItemState(JointMissionType missionType, JointMissionState missionState, bool singleFleet, bool multipleEnemies)
        {
            // A reinforce mission in the support-request state is displayed as a preparing rally
            // with enemy info hidden, and neither map is used.
            if (missionType == JointMissionType.Reinforce && missionState == JointMissionState.SupportRequest)
            {
                SetMissionMode(VSM_RallyListItem_Mode.Rally);
                SetMissionStatus(VSM_RallyListItem_Status.Prepare);
                SetEnemyInfo(VSM_RallyListItem_EnemyInfo.Hidden);
            }
            else
            {
                SetMissionMode(_typeModeMap[missionType]);
                SetMissionStatus(_stateStatusMap[missionState]);

                // Multiple enemies take priority over a single fleet, and neither flag leaves
                // InfoOnly. For example, true for both flags gives More.
                var enemyInfo = VSM_RallyListItem_EnemyInfo.InfoOnly;
                if (multipleEnemies)
                {
                    enemyInfo = VSM_RallyListItem_EnemyInfo.More;
                }
                else if(singleFleet)
                {
                    enemyInfo = VSM_RallyListItem_EnemyInfo.Full;
                }
                SetEnemyInfo(enemyInfo);
            }
        }

        private void SetMissionMode(VSM_RallyListItem_Mode mode)
        {
            // Both the manager and the state are passed to the controller as the names of their
            // enum members.
            var manager = VSM_RallyListItem.Managers.VSM_RallyListItem_Mode.ToString();
            SwitchState(manager, mode.ToString());
        }
        private void SetMissionStatus(VSM_RallyListItem_Status status)
        {
            var manager = VSM_RallyListItem.Managers.VSM_RallyListItem_Status.ToString();
            SwitchState(manager, status.ToString());
        }
        private void SetEnemyInfo(VSM_RallyListItem_EnemyInfo enemyInfoState)
        {
            var manager = VSM_RallyListItem.Managers.VSM_RallyListItem_EnemyInfo.ToString();
            SwitchState(manager, enemyInfoState.ToString());
        }

        private void SwitchState(string manager, string state)
        {
            // All three managers switch through this one call, so they share the same switch
            // arguments.
            _viewStateController.SwitchIntoState(manager, state, 0, Ease.Flash, false);
        }
    }
}
