/*
 * Carries a battle result model with the battle notification type and priority; MinTimeToShowS
 * becomes an absolute Time.time value, so delayS 2 at time 10 gives 12.
 */
using UI.NPopups;

namespace QUATELOR.Popups
{
    public class BattleResultPopupParams : PopupParamsBase
    {
        public readonly BattleResultNotificationPopupModel Model;

        public BattleResultPopupParams(BattleResultNotificationPopupModel model, float time, float delayS) :
            base(UIPopupSystem.PopupNotificationType.Battle, UIPopupSystem.PopupPriority.Battle)
        {
            Model = model;
            MinTimeToShowS = UnityEngine.Time.time + delayS;
        }
    }
}
