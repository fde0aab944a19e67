/*
 * Shows a low-priority green info popup naming the finished buff, on top of the base buff-done
 * handling.
 */
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using QUATELOR.Popups;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using Core;

namespace Client.LogicContext.Warnings
{
    public class ClientBuffWarnings : BaseBuffWarnings
    {
        public override void OnBuffDone(Buff buff)
        {
            // Base handling runs first, so it has already happened if creating the popup throws.
            base.OnBuffDone(buff);

            MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(
                string.Format(NLocaleSystem.GetString("Buff_Done"), NItemsLocalizationHelper.GetItemName(buff.Params)),
                UIPopupSystem.PopupPriority.Low);
        }
    }
}
