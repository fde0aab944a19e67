/*
 * List source for recommended corporations. The constructor starts a request using the user's
 * current power across all regions, and the callback replaces the list with view models and calls
 * OnChanged. Until the callback runs, Count is 0 and the listener has not been notified.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System.Collections.Generic;
    using SA.Shared.Logic.Modules.World.Corporations;
    using SA.Shared.Logic.Parameters;
    using SA.Shared.Logic.Transferable.Corporations;

    public class CorporationsRecommendedCollection : CorporationsCollection
    {
        public CorporationsRecommendedCollection(ICorporationCollectionListener listener)
            : base(listener)
        {
            GameClient.Instance.CorporationSystem.Actions.FindRecommendedCorporations(
                new RecommendedCorporationSearchInfo()
                {
                    UserPower = GameClient.Instance.User.Power,
                    RegionCode = GameParameters.Regions.All
                },
                (recommendedCorporations) =>
                    {
                        // A null response counts as no results: the list becomes empty and
                        // OnChanged still runs, so the listener shows the no-items view.
                        if (recommendedCorporations == null)
                        {
                            Corporations = new List<CorporationFullViewModel>();
                        }
                        else
                        {
                            var view = new List<CorporationFullViewModel>();

                            foreach (var corporation in recommendedCorporations)
                            {
                                view.Add(new CorporationFullViewModel(corporation));
                            }

                            // The new list is built in full before being swapped in, so Count
                            // never reflects a partly filled list.
                            Corporations = view;
                        }

                        OnChanged();
                    });
        }
    }
}
