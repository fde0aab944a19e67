/*
 * Shows metal, polymer and AM, each paired with its protected amount from the view model. The
 * values are filled on activation and animated whenever the view model raises OnResourcesChanged.
 * Activation adds the button listener and the event subscription, and deactivation removes both,
 * so the two methods must stay balanced.
 */
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewModels;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Labels;
using LabelWidget = QUATELOR.Widgets.Labels.LabelWidget;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.Views
{
    public sealed class ResourcesTabView : ViewBase<TabResourcesViewModel>
    {
        [SerializeField]
        private LabelWidget.NWidgetValueSlashValue _widgetMetal;
        [SerializeField]
        private LabelWidget.NWidgetValueSlashValue _widgetPolymer;
        [SerializeField]
        private LabelWidget.NWidgetValueSlashValue _widgetAm;
        [SerializeField]
        private NLocalizedButton _buttonMore;

        protected override void OnInitialized()
        {
            // These flags are set once at initialization, so every later SetupDoubleValue call on
            // these widgets uses the reversed order.
            _widgetMetal.ReverseValuesOrder = true;
            _widgetPolymer.ReverseValuesOrder = true;
            _widgetAm.ReverseValuesOrder = true;
        }

        protected override void OnActivated(bool instantly)
        {
            _widgetMetal.SetupDoubleValue(ViewModel.Metal, ViewModel.ProtectedResources.Metal);
            _widgetPolymer.SetupDoubleValue(ViewModel.Polymer, ViewModel.ProtectedResources.Polymer);
            _widgetAm.SetupDoubleValue(ViewModel.Am, ViewModel.ProtectedResources.AM);

            // AddIfNotPresent stops repeated activations from stacking duplicate click handlers.
            _buttonMore.onClick.AddIfNotPresent(OnButtonMorePressed);

            ViewModel.OnResourcesChanged += UpdateResources;
        }

        protected override void OnDeactivated(bool instantly)
        {
            _buttonMore.onClick.RemoveIfPresent(OnButtonMorePressed);

            ViewModel.OnResourcesChanged -= UpdateResources;
        }

        private void OnButtonMorePressed()
        {
            MainApplication.Instance.MainHelpShift.ShowFaqArticle("324");
        }
        
        private void UpdateResources()
        {
            // Only the main values are animated. The protected amounts keep the values set in
            // OnActivated until the tab is activated again.
            _widgetMetal.AnimateValue(ViewModel.Metal);
            _widgetPolymer.AnimateValue(ViewModel.Polymer);
            _widgetAm.AnimateValue(ViewModel.Am);
        }
    }
}
