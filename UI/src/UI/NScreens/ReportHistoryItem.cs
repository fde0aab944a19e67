/*
 * Wraps a reports list entry for the history list, toggling a highlight when it is the report
 * currently open and passing the inner item's ReportSelected events on as its own.
 */
using System;
using SA.Shared.Logic.Storable.Reports;
using UnityEngine;

namespace UI.NScreens {
    public class ReportHistoryItem : MonoBehaviour {
        public event Action<Report> ReportSelected = _ => { };

        [SerializeField]
        private ReportsListItem _item;
        [SerializeField]
        private GameObject _currentReportHighlight;

        public void Setup(ReportHistoryItemParams itemParams) {
            _currentReportHighlight.SetActive(itemParams.IsCurrentReport);

            _item.Setup(itemParams);
            // Removing before adding stops repeated Setup calls on a reused item from stacking
            // handlers.
            _item.ReportSelected -= OnReportSelected;
            _item.ReportSelected += OnReportSelected;
        }

        private void OnReportSelected(Report report) {
            ReportSelected(report);
        }

        public void Deactivate() {
            _item.Deactivate(instantly: false);
        }
    }
}
