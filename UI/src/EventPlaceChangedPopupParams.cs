/*
 * Carries a daily-event place-change notice and its event parameters into the popup system at high
 * priority. A newer popup for the same notice replaces the stored notice instead of queueing a
 * second one.
 */
using QUATELOR.Popups;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable.Notices;

public class EventPlaceChangedPopupParams : CustomPopupParamsBase
{
    public DailyEventPlaceChangedNotice Notice;
    public EventParams EventParams;

    public bool IsFake;

    public EventPlaceChangedPopupParams(DailyEventPlaceChangedNotice notice, EventParams eventParams, bool isFake = false)
        : base(UIPopupSystem.PopupNotificationType.EventPlaceChanged, UIPopupSystem.PopupPriority.High, 0.5f)
    {
        IsFake = isFake;
        Notice = notice;
        EventParams = eventParams;
    }

    /// <summary>
    /// Merges only when the incoming params are of this type and their notice has the same
    /// UniqueId. It then keeps the newer notice and returns true; in every other case it returns
    /// false.
    /// </summary>
    public override bool Squash(PopupParamsBase popupParams)
    {
        if (!(popupParams is EventPlaceChangedPopupParams newParams))
        {
            return false;
        }

        var newModel = newParams.Notice;
        if (Notice.UniqueId != newModel.UniqueId)
        {
            return false;
        }

        Notice = newModel;
        return true;
    }
}
