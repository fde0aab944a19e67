/*
 * Builds a text table from rows of strings. NTextDataGrid fills the header from the first row when
 * HeaderRow is set and creates a row object for each remaining row. NTextDataGridItem creates or
 * reuses one cell per string. Setup clears the table, loads any missing prototypes and computes
 * cumulative column edges shared by every row. Each row is anchored across the grid, and each cell
 * sits between two neighbouring edges. Prototype paths are read only while the cached prototype is
 * still null, so later calls keep the first prototypes.
 */
using System;
using System.Collections.Generic;
using Core.Resources.Dynamic;
using Core.Utilities.GameObject;
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
    public class NTextDataGrid : UIGrid
    {
        /// <summary>
        /// Fractions of the row width for the leading columns in column order; the remaining
        /// columns split what is left equally.
        /// </summary>
        public float[] DefinitelyExistingCellsRelativeWidths;
        public NTextDataGridItem HeaderRow;
        public Transform SidesAnchor;

        private GameObject _rowPrototype;
        private GameObject _headerCellPrototype;
        private GameObject _cellPrototype;
        private GameObject _selectedCellPrototype;
        private GameObject _unavailableCellPrototype;

        /// <summary>
        /// Data rows made by Setup; the header row is not in this list.
        /// </summary>
        private List<NTextDataGridItem> _items = new List<NTextDataGridItem>();

        public void Setup(List<string[]> data, string pathToRowPrototype, string pathToCellPrototype, string pathToHeaderCellPrototype, bool localizeHeader = true, bool[] cellsRequireLocalization = null, string pathToSelectedCellPrototype = null, bool[] rowSelected = null, string pathToUnavailableCellPrototype = null, bool[] rowUnavailable = null)
        {
            Clear();
            
            // Clear runs first, so null or empty data leaves an empty table.
            if (data == null || data.Count == 0) return;
            if (_rowPrototype == null)
                _rowPrototype = MainResources.GetResourceDirectStatic<GameObject>(pathToRowPrototype);
            if (_headerCellPrototype == null)
                _headerCellPrototype = MainResources.GetResourceDirectStatic<GameObject>(pathToHeaderCellPrototype);
            if (_cellPrototype == null)
                _cellPrototype = MainResources.GetResourceDirectStatic<GameObject>(pathToCellPrototype);
            if (_selectedCellPrototype == null && !string.IsNullOrEmpty(pathToSelectedCellPrototype))
                _selectedCellPrototype = MainResources.GetResourceDirectStatic<GameObject>(pathToSelectedCellPrototype);
            if (_unavailableCellPrototype == null && !string.IsNullOrEmpty(pathToUnavailableCellPrototype))
                _unavailableCellPrototype = MainResources.GetResourceDirectStatic<GameObject>(pathToUnavailableCellPrototype);

            // The column count comes from the first row, and every row is read with that many
            // strings.
            var itemsPerRow = data[0].Length;
            // Exactly one more known width than columns is read as an empty leading slot: 2
            // columns with widths 0.2, 0.4, 0.4 give edges 0.2, 0.6, 1.0, and the rows place the
            // cells at 0.2–0.6 and 0.6–1.0.
            var actualCellsAmount = DefinitelyExistingCellsRelativeWidths.Length > itemsPerRow ? itemsPerRow + 1 : itemsPerRow;
            var cellsRelativeWidths = new float[actualCellsAmount];
            var remainingWidth = 1f;
            var cellsAmountWithKnownWidths = DefinitelyExistingCellsRelativeWidths.Length;
            var cellsAmountWithUnknownWidths = itemsPerRow - cellsAmountWithKnownWidths;
            // Stores cumulative right edges, not widths: known widths 0.3 and 0.2 give edges 0.3
            // and 0.5.
            for (var i = 0; i < cellsAmountWithKnownWidths; i++)
            {
                remainingWidth -= DefinitelyExistingCellsRelativeWidths[i];
                cellsRelativeWidths[i] = DefinitelyExistingCellsRelativeWidths[i] + (i == 0 ? 0f : cellsRelativeWidths[i - 1]);
            }

            // The remainder is split equally: continuing with 4 columns, 0.5 left gives 0.25 each
            // and edges 0.75 and 1.0. When every column has a known width this value goes unused,
            // since the next loop has no iterations.
            var elementRelativeWidth = remainingWidth / cellsAmountWithUnknownWidths;
            var prevWidth = cellsAmountWithKnownWidths == 0 ? 0f : cellsRelativeWidths[cellsAmountWithKnownWidths - 1];
            for (var i = cellsAmountWithKnownWidths; i < itemsPerRow; i++)
            {
                cellsRelativeWidths[i] = elementRelativeWidth + prevWidth;
                prevWidth = cellsRelativeWidths[i];
            }

            var dataOffset = 0;
            // With a HeaderRow, data[0] fills it and data rows start at 1; without one, data[0]
            // becomes an ordinary row.
            if (HeaderRow != null)
            {
                HeaderRow.Setup(data[0], cellsRelativeWidths, _headerCellPrototype, localizeHeader);
                dataOffset = 1;
            }
            var totalRows = data.Count;
            for (int i = dataOffset; i < totalRows; i++)
            {
                // The flags count only when the matching prototype was loaded; the flag arrays are
                // indexed like data, header row included.
                var selected = rowSelected == null || _selectedCellPrototype == null ? false : rowSelected[i];
                var unavailable = rowUnavailable == null || _unavailableCellPrototype == null ? false : rowUnavailable[i];
                // The index only picks the background colour; with a header, data row 1 is passed
                // as 2 and gets EvenColor.
                AddRow(i + dataOffset, data[i], cellsRelativeWidths, cellsRequireLocalization, selected, unavailable);
            }

            // Lays out the new rows at once instead of waiting for a later reposition.
            ResetPosition(GetChildList());
        }

        /// <summary>
        /// Creates a row under the grid, tracks it, anchors it left-right to SidesAnchor (or to the
        /// grid itself when it has a UIWidget) and fills its cells. The row is tracked before the
        /// anchor check, so a row left unfilled by the early return is still destroyed by Clear.
        /// </summary>
        private void AddRow(int index, string[] data, float[] cellsAnchors, bool[] cellsRequireLocalization = null, bool rowIsSelected = false, bool rowIsUnavailable = false)
        {
            var go = GameObjectUtilities.Instantiate(_rowPrototype);
            go.name = name;
            var rowTransform = go.transform;
            rowTransform.SetParent(transform);
            rowTransform.localScale = Vector3.one;
            var item = rowTransform.GetComponent<NTextDataGridItem>();
            _items.Add(item);
            if (SidesAnchor == null)
            {
	            if (transform.GetComponent<UIWidget>() == null)
	            {
		            Debug.LogError($"ERROR! NBaseAutoResizableList does not have an anchoring item! Name:{transform.name}");
		            uLogger.Log($"Developer Error! NBaseAutoResizableList does not have an anchoring item! Name:{transform.name}", uLogLevel.Warning);
		            return;
	            }
	            SidesAnchor = transform;
            }
            NAnchorsSeterUtil.SetLeftRightAnchor(item.GetComponent<UIRect>(), SidesAnchor);
            // A row flagged both selected and unavailable uses the selected prototype.
            var cellPrototype = rowIsSelected ? _selectedCellPrototype : rowIsUnavailable ? _unavailableCellPrototype : _cellPrototype;
            item.Setup(index, data, cellsAnchors, cellPrototype, cellRequiresLocalization: cellsRequireLocalization, rowIsSelected: rowIsSelected);
        }

        public void Clear()
        {
            while (_items.Count > 0)
            {
                _items[0].Release();
                _items.RemoveAt(0);
            }
            if (HeaderRow != null)
                HeaderRow.Clear();
            OnClear();
        }

        protected virtual void OnClear() { }
    }

    /// <summary>
    /// One table row: keeps one cell widget and its label per string, anchors each cell between
    /// consecutive column edges and tints its background by selection or row parity.
    /// </summary>
    public class NTextDataGridItem : UIWidget
    {
        public UISprite BGSprite;
        public Color OddColor;
        public Color EvenColor;
        public Color SelectedColor;
        
        /// <summary>
        /// Set only by the first Setup; prototypes passed on later calls are ignored.
        /// </summary>
        private GameObject _cellPrototype;
        private UIWidget[] _cells;
        private UILabel[] _labels;

        public void Setup(string[] itemData, float[] rowAnchors, GameObject cellPrototype, bool rowRequiresLocalization = false, bool[] cellRequiresLocalization = null)
        {
            var cellsCount = itemData.Length;
            if (_cellPrototype == null)
            {
                _cellPrototype = cellPrototype;
            }
            
            // Array.Resize keeps existing entries, so cells already made are refilled through
            // SetCell and only missing ones are made by AddCell.
            if (_cells == null)
                _cells = new UIWidget[cellsCount];
            if (_cells.Length != cellsCount)
                Array.Resize(ref _cells, cellsCount);

            if (_labels == null)
                _labels = new UILabel[cellsCount];
            if (_labels.Length != cellsCount)
                Array.Resize(ref _labels, cellsCount);

            bool rowHasOneMoreAnchorIntroduced = false;
            // Anchors must match the cell count, or exceed it by one for a leading empty slot; any
            // other count logs a warning and leaves the cells unchanged.
            if (rowAnchors.Length != cellsCount)
            {
                if (rowAnchors.Length == cellsCount + 1) // NOTE this means we have introduced additional cell on the left, i.e. right-aligned column, etc.
                    rowHasOneMoreAnchorIntroduced = true;
                else
	            {
		            uLogger.Log("Developer Error! Texts amount is not equal to the amount of data cells.", uLogLevel.Warning);
		            return;
	            }
            }
            
            for (var index = 0; index < cellsCount; index++)
            {
                // Each cell runs from the previous edge to its own, starting at 0: edges 0.25,
                // 0.5, 1.0 give cells 0–0.25, 0.25–0.5 and 0.5–1.0.
                var rowAnchorsIndex = rowHasOneMoreAnchorIntroduced ? index + 1 : index;
                var anchorFrom = rowAnchorsIndex == 0 ? 0f : rowAnchors[rowAnchorsIndex - 1];
                var anchorTo = rowAnchors[rowAnchorsIndex];
                
                if (_cells[index] != null)
                {
                    SetCell(index, itemData[index], anchorFrom, anchorTo, rowRequiresLocalization || (cellRequiresLocalization != null && cellRequiresLocalization[index]));
                }
                else
                {
                    AddCell(index, itemData[index], anchorFrom, anchorTo, rowRequiresLocalization || (cellRequiresLocalization != null && cellRequiresLocalization[index]));
                }
            }
        }

        /// <summary>
        /// After filling the cells, colours BGSprite with SelectedColor when selected, otherwise
        /// EvenColor for even indexes and OddColor for odd ones.
        /// </summary>
        public void Setup(int index, string[] itemData, float[] rowAnchors, GameObject cellPrototype, bool rowRequiresLocalization = false, bool[] cellRequiresLocalization = null, bool rowIsSelected = false)
        {
            Setup(itemData, rowAnchors, cellPrototype, rowRequiresLocalization, cellRequiresLocalization);
            if (BGSprite == null) return;
            if (rowIsSelected) 
                BGSprite.color = SelectedColor;
            else
                BGSprite.color = index % 2 == 0 ? EvenColor : OddColor;
        }

        public void AddCell(int index, string data, float anchorLeft, float anchorRight, bool requiresLocalization)
        {
            // The prototype must hold at least one UILabel, inactive ones included; the first one
            // found becomes the cell's label.
            var go = GameObjectUtilities.Instantiate(_cellPrototype);
            go.name = name + "_" + index;
            var cellTransform = go.transform;
            cellTransform.SetParent(transform);
            cellTransform.localScale = Vector3.one;
            var cell = go.GetComponent<UIWidget>();
            _cells[index] = cell;
            var label = cellTransform.GetComponentsInChildren<UILabel>(true)[0];
            _labels[index] = label;
            SetCell(index, data, anchorLeft, anchorRight, requiresLocalization);
        }

        public void SetCell(int index, string data, float anchorLeft, float anchorRight, bool requiresLocalization)
        {
            // Localized cells hand the data to the first QUATELORLabelLocale under the cell, or
            // set the label from NLocaleSystem.GetString when there is none.
            if (requiresLocalization)
            {
                var locales = _cells[index].GetComponentsInChildren<QUATELORLabelLocale>(true);
                var localeLabel = locales != null && locales.Length > 0 ? locales[0] : null;
                if (localeLabel != null)
                    localeLabel.Set(data);
                else
                    _labels[index].text = NLocaleSystem.GetString(data);
            }
            else
                _labels[index].text = data;
            // The cell is anchored to the row bottom and top together, and left and right at the
            // two edge fractions.
            var uiRect = _cells[index].GetComponent<UIRect>();
            NAnchorsSeterUtil.SetBottomTopAnchor(uiRect, transform);
            NAnchorsSeterUtil.SetLeftAnchor(uiRect, transform, anchorLeft);
            NAnchorsSeterUtil.SetRightAnchor(uiRect, transform, anchorRight);
        }

        /// <summary>
        /// Detaches before destroying because Destroy takes effect only at the end of the frame;
        /// without it the row would remain a grid child until then.
        /// </summary>
        public virtual void Release()
        {
            transform.SetParent(null);
            Destroy(gameObject);
        }

        /// <summary>
        /// Destroys the cell and label objects and forgets both arrays, so the next Setup builds
        /// every cell anew. The grid calls it on the header row, which is kept and refilled rather
        /// than destroyed.
        /// </summary>
        public virtual void Clear()
        {
            if (_cells != null)
            {
                foreach (var cell in _cells)
                    Destroy(cell.gameObject);
                _cells = null;
            }
            if (_labels != null)
            {
                foreach (var label in _labels)
                    Destroy(label.gameObject);
                _labels = null;
            }
        }
    }
}
