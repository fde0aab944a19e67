/*
 * List source for a name search. The constructor requests corporations matching the text with a
 * fixed PageInfo(0, 20). The callback swaps in view models, or an empty list on a null response,
 * and then calls OnChanged.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System.Collections.Generic;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
    using SA.Shared.Logic.Transferable.Corporations;

    public class CorporationsSearchCollection : CorporationsCollection
    {
        public CorporationsSearchCollection(string searchValue, ICorporationCollectionListener listener) : base(listener)
        {
            GameClient.Instance.CorporationSystem.Actions.FindCorporations(
                searchValue,
                new PageInfo(0, 20),
                (foundCorporations) =>
                    {
                        if (foundCorporations == null)
                        {
                            Corporations = new List<CorporationFullViewModel>();
                        }
                        else
                        {
                            var view = new List<CorporationFullViewModel>();
                            
                            // Results keep the order the response gives them; unlike the top list,
                            // no sorting is applied.
                            foreach (var corporation in foundCorporations)
                            {
                                view.Add(new CorporationFullViewModel(corporation));
                            }

                            Corporations = view;
                        }
                        
                        OnChanged();
                    });
        }
    }
}
