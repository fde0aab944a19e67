/*
 * Shows the boost categories screen. On activation it has the default view rebuild every category
 * row and stores the requested start category and show type. When showing begins, a back
 * navigation scrolls to the top. Otherwise the start category picks an action: open one category's
 * own screen when the view made a row for that boost type, or ask the view to scroll to the War or
 * Peace section. The parameters type carries the start category and fixed header settings, and two
 * parameter sets count as equal only when their start categories match.
 */
using Client.Helpers;
using Core;
using Core.Utilities.GameObject;
using PelteLix.UnityCore.CoroutineSystem;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.NShopScreen;
using UI.NStandalones;
using UI.NStandalones.Header;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;

namespace UI.NScreens.NBoostCategoriesScreen
{
    public class NBoostCategoriesScreen : QUATELORScreen
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.BoostCategories; }
        }

        [SerializeField]
        private NBoostsDefaultView _defaultView;

        /// <summary>
        /// NBoostsDefaultView.CreateCategory loads each category row from this path.
        /// </summary>
        public const string BoostListItemCategoryPrefabPath = "QUATELORScreens/BoostCategoriesScreen/BoostListItemCategory";

        /// <summary>
        /// Written in ActivateContents and read in ScreenShowStarted, so activation has to come
        /// before the show starts.
        /// </summary>
        private StartShowingBoostCategoriesFrom _categoryToStartFtom;
        private ShowType _type;

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            NBoostsCategoriesScreenParameters screenParams = (NBoostsCategoriesScreenParameters) parameters;

            // Rows are rebuilt on every activation, back navigation included, so counts and active
            // states follow current data.
            _defaultView.CreateCategories(this);

            _categoryToStartFtom = screenParams.StartCategory;
            _type = parameters.ShowType;
            
            // ShowType is treated as bit flags; any set Back bit counts as returning to this
            // screen.
            if ((_type & ShowType.Back) != 0)
            {
                _defaultView.ScrollToTop();
            }
        }

        protected override void ScreenShowStarted()
        {
            // Back navigation ignores the start category and only scrolls to the top.
            if ((_type & ShowType.Back) != 0)
            {
                _defaultView.ScrollToTop();
                return;
            }
            
            // None does nothing. For the category cases, a missing row for that boost type
            // (TryGetValue false) also does nothing.
            if (_categoryToStartFtom != StartShowingBoostCategoriesFrom.None)
            {
                switch (_categoryToStartFtom)
                {
                    case StartShowingBoostCategoriesFrom.Shields:
                        // Declared in the first case but scoped to the whole switch block, so the
                        // later cases reuse it.
                        NBoostCategory category;
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.Shields, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                    case StartShowingBoostCategoriesFrom.Superbeacon:
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.Superbeacon, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                    // War and Peace only set flags in the view; the scroll happens in its next
                    // LateUpdate.
                    case StartShowingBoostCategoriesFrom.War:
                        _defaultView.ScrollToFirstWarItem();
                        break;
                    case StartShowingBoostCategoriesFrom.Peace:
                        _defaultView.ScrollToTop();
                        break;  
                    case StartShowingBoostCategoriesFrom.BuildingBonusSlot:
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.BuildingBonusSlot, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                    case StartShowingBoostCategoriesFrom.ResearchesBonusSlot:
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.ResearchesBonusSlot, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                    case StartShowingBoostCategoriesFrom.FleetProductionBonusSlot:
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.FleetProductionBonusSlot, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                    case StartShowingBoostCategoriesFrom.DefenseProductionBonusSlot:
                        if (_defaultView.BoostCategoryItems.TryGetValue(BoostTypes.DefenseProductionBonusSlot, out category))
                        {
                            category.ShowCategoryScreen();
                        }
                        break;
                }
            }
        }
    }
    
    public class NBoostsCategoriesScreenParameters : AbstractScreenParameters
    {
        public StartShowingBoostCategoriesFrom StartCategory;
        
        public NBoostsCategoriesScreenParameters(StartShowingBoostCategoriesFrom categoryToShowFrom)
        {
            StartCategory = categoryToShowFrom;

            // Every instance uses the same header settings whatever the start category.
            HeaderParameters =
                new HeaderStandaloneWidgetParams(false, true, HeaderStandaloneWidget.BackBtnState.Icon,
                                                 HeaderStandaloneWidget.ResourcePanelState.Normal,
                                                 HeaderStandaloneWidget.HomeButtonState.Normal);
        }
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // Only StartCategory is compared: the same value gives I_AM_EQUAL and any other gives
            // I_AM_TOTALLY_DIFFERENT.
            return ((NBoostsCategoriesScreenParameters) screenParameters).StartCategory == StartCategory
                ? ScreenParametersCompareResult.I_AM_EQUAL
                : ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }
    }
}
