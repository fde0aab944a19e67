/*
 * Boosts screen that passes its parameters to the detailed view on activation; the cast throws if
 * the screen is opened with any other parameter type.
 */
using QUATELOR.Screens;
using UnityEngine;

namespace UI.NScreens.NBoostsScreen
{
    public class NBoostsScreen : QUATELORScreen
    {
        public const string BoostListItemPrefabPath = "QUATELORScreens/BoostsScreen/BoostListItem";
        public override ScreenType ScreenType
        {
            get { return ScreenType.Boosts; }
        }
        [SerializeField] private NBoostsDetailedView _detailedView;

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            _detailedView.Setup((NBoostsScreenParameters) parameters);
        }
    }
}
