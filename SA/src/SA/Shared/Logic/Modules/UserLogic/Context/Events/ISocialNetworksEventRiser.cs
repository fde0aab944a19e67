/*
 * Declares a single raiser with no parameters for a Facebook group visit.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface ISocialNetworksEventRiser
    {
        #region Event raisers

        void OnFaceBookGroupVisited();

        #endregion
    }
}
