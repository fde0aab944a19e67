/*
 * Updates the metal, polymer and antimatter entries from one Resources value. Each entry goes
 * through the same helper, which hides non-positive amounts and either sets or animates the value.
 * The table is repositioned once, after all three entries. A hidden entry's label is left
 * untouched.
 */
using QUATELOR.Widgets.Labels;
using UI.Helpers;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// Metal, polymer and antimatter amounts in a row; a resource with no amount is hidden. Amounts slide to their new
    /// value unless the update is instant.
    /// </summary>
    public class NWidgetCommonResources : MonoBehaviour
    {
        [SerializeField] private GameObject _metalContent;
        [SerializeField] private NLabelValue _metalLabel;
        [SerializeField] private GameObject _polymerContent;
        [SerializeField] private NLabelValue _polymerLabel;
        [SerializeField] private GameObject _antimatterContent;
        [SerializeField] private NLabelValue _antimatterLabel;
        [SerializeField] private UITable _table;

        public void UpdateResources(Resources resources, bool instantly)
        {
            UpdateResource(_metalContent, _metalLabel, resources.Metal, instantly);
            UpdateResource(_polymerContent, _polymerLabel, resources.Polymer, instantly);
            UpdateResource(_antimatterContent, _antimatterLabel, resources.AM, instantly);

            // Reposition runs once, after all three visibility changes, so the layout is computed
            // for the final set of shown entries.
            if (_table != null)
            {
                _table.Reposition();
            }
        }

        private static void UpdateResource(GameObject content, NLabelValue label, double amount, bool instantly)
        {
            // Zero and negative amounts both hide the entry. Example: a Polymer of 0 hides the
            // polymer content and skips its label.
            var shown = amount > 0d;
            if (content != null)
            {
                content.SetActive(shown);
            }

            if (label == null || !shown)
            {
                return;
            }

            if (instantly)
            {
                // Only this instant path passes CommonUIHelpers.FormatResourceHandler; the
                // animated path passes only the amount.
                label.Setup(amount, CommonUIHelpers.FormatResourceHandler);
            }
            else
            {
                label.AnimateValue(amount);
            }
        }
    }
}
