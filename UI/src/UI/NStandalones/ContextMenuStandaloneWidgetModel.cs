/*
 * Holds the option list and the show-disabled flag for the context menu. Both Setup overloads
 * clear the list before copying the new options in, so options from an earlier showing never
 * remain.
 */
using System.Collections.Generic;
using Core.Utilities.ExtendedTypes;

namespace UI.NStandalones
{
    public class ContextMenuStandaloneWidgetModel
    {
        public readonly ExtendedList<BaseContextMenuOption> ContextMenuOptions = new ExtendedList<BaseContextMenuOption>();

        public void Setup(List<BaseContextMenuOption> contextMenuOptions, bool showDisabledOptions)
        {
            ContextMenuOptions.Clear();
            ContextMenuOptions.AddRange(contextMenuOptions);
            Setup(showDisabledOptions);
        }

        public void Setup(BaseContextMenuOption[] contextMenuOptions, bool showDisabledOptions)
        {
            ContextMenuOptions.Clear();
            ContextMenuOptions.AddRange(contextMenuOptions);
            Setup(showDisabledOptions);
        }

        private void Setup(bool showDisabledOptions)
        {
            ShowDisabledOptions = showDisabledOptions;
        }

        public bool ShowDisabledOptions { get; private set; }
    }
}
