/*
 * Shows the current user's power on a label, checking it every frame through the game client.
 * Start resets the remembered value to -1 and calls Update directly. The label is therefore filled
 * before the first frame, unless power is -1, and is rewritten only when power changes.
 */
using MelveLia.UnityLogClient;
using SA.Shared.Logic.Modules.UserLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    /// <summary>
    /// Per User Power Panel
    /// </summary>
    public class UserPowerPanel : MonoBehaviour
    {
        public UILabel power;

        private UIButton _profileButton;
        private long _lastScore;

        private void Awake()
        {
            _profileButton = GetComponent<UIButton>();
        }
        
        private void Start()
        {
            _lastScore = -1;
            Update();
        }

        private void Update()
        {
            if (ReferenceEquals(GameClient.Instance, null))
            {
                return;
            }
            
            User user = GameClient.Instance.User;
            if (user == null || power == null)
            {
                return;
            }

            if (user.Power != _lastScore)
            {
                power.text = CommonUIHelpers.ReductValue(user.Power);
            }
            
            LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(), LogCmdEnum.pwr.ToString(), user.Power.ToString());
            
            _lastScore = user.Power;
        }

        private void OnDestroy()
        {
            if (_profileButton != null)
            {
                // Removes every click handler from the button found in Awake when this panel is
                // destroyed.
                _profileButton.onClick.Clear();
            }
        }
    }
}
