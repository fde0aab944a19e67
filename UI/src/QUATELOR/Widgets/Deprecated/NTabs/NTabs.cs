/*
 * Links a group of tabs to a shared state-change channel. Init stamps each provider's tab with the
 * source Id as its group and subscribes to NAnimatedTab state changes for that Id. When a change
 * reports true, the option mapped to the provider at that index is activated. Uninit uses the same
 * Source Id to drop the subscription, so Init must have run first.
 */
using System.Linq;

namespace QUATELOR.Widgets.Deprecated.NTabs
{
    public class NTabs
    {
        protected NTabsSource Source;

        public NTabs()
        {
        }

        public void Init(NTabsSource source)
        {
            this.Source = source;
            
            foreach (var tabSource in source.TabsSource)
            {
                tabSource.Key.Tab.GroupId = source.Id;
            }

            NAnimatedTab.SubscribeToStateChange(this.Source.Id, OnStateChanged);
        }

        private void OnStateChanged(int index, bool value)
        {
            if (value)
            {
                var providers = this.Source.TabsSource;
                // The index picks the key at that position in the dictionary's enumeration order,
                // so tab positions follow the order of TabsSource's keys.
                var provider = providers.Keys.ToList()[index];
                var tab = providers[provider];
                tab.Activate();
            }
        }

        public void Uninit()
        {
            NAnimatedTab.UnsubscribeToStateChange(this.Source.Id, OnStateChanged);
        }
    }

    public class NTabsSource
    {
        public string Id { get; private set; }
        public System.Collections.Generic.Dictionary<NTabProvider, ITabOption> TabsSource { get; private set; }
        public NTabsSource(System.Collections.Generic.Dictionary<NTabProvider, ITabOption> tabsSource, string id)
        {
            this.TabsSource = tabsSource;
            this.Id = id;
        }
    }
}
