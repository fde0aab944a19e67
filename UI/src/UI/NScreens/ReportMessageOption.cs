/*
 * Defines a context menu option for adding a report to favourites. The option is always available
 * and ignores its setup model; when pressed, it runs the handler assigned to OnClickHandler, if
 * any, and returns true. ReportMessageOption is an empty component.
 */
using System;
using SA.Shared.Logic.Storable.Reports;
using UI.NStandalones;
using UnityEngine;
using BaseContextMenuOption = UI.NStandalones.BaseContextMenuOption;


namespace UI.NScreens

{
    public class ReportAddToFavoritesOption : BaseContextMenuOption
    {
        public override string OptionTitle
        {
            get { return "reportscreen_option_add_to_favorites"; }
        }

        public override bool OptionIsAvailable
        {
            get
            {
                return true;
            }
        }

        public Action OnClickHandler { get; set; }



       public override void Setup(object model)
        {
           
         }

        protected override bool OnOptionAvailableAndPressed()
        {
            OnClickHandler?.Invoke();
            return true;
        }
    }

    public class ReportMessageOption : MonoBehaviour
    {
     
    }
}
