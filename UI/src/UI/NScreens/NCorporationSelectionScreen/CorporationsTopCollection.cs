/*
 * List source for the top corporations tab. It requests corporations with PageInfo(0, 20), wraps
 * each result in a view model, orders them by power from highest to lowest and calls OnChanged. A
 * null response yields an empty list.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System.Collections.Generic;
    using System.Linq;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
    using SA.Shared.Logic.Transferable.Corporations;

    public class CorporationsTopCollection : CorporationsCollection
    {
        public CorporationsTopCollection(ICorporationCollectionListener listener)
            : base(listener)
        {
            GameClient.Instance.CorporationSystem.Actions.GetTopCorporations(
                new PageInfo(0, 20),
                (topCorporations) =>
                    {
                        if (topCorporations == null)
                        {
                            Corporations = new List<CorporationFullViewModel>();
                        }
                        else
                        {
                            var view = new List<CorporationFullViewModel>();

                            foreach (var corporation in topCorporations)
                            {
                                view.Add(new CorporationFullViewModel(corporation));
                            }

                            // Sorting happens on the client; for example, powers 500, 900 and 700
                            // display as 900, 700, 500. OrderByDescending is a stable sort, so
                            // equal powers keep the response order.
                            view = view.OrderByDescending(z => z.Corporation.Stats.Power).ToList();
                            
                            Corporations = view;
                        }

                        OnChanged();
                    });
        }
    }
}
