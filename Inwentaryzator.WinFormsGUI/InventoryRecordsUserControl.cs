/*
 * Shows inventory records in a grid and keeps them in step with a presenter. The rows live in a
 * DataTable whose columns come from InventoryRecordVdc's public instance properties, plus a
 * computed code-length column; the table reaches the grid through a BindingSource. The presenter
 * pushes changes through the view-interface methods. Each of these moves itself to the UI thread
 * with BeginInvoke and edits rows inside BeginLoadData/EndLoadData. User actions reach the
 * presenter or become Sort and Filter expressions on the table's view: edit, delete, header
 * clicks, the header menu and the search box. Presenter must be set before StateViewOnInit, edit,
 * delete or a large update, because those call it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Presenter;
using Inwentaryzator.Presenter.Presenters;
using Inwentaryzator.Presenter.ViewInterfaces;
using Inwentaryzator.WinFormsGUI.CustomExts;

namespace Inwentaryzator.WinFormsGUI
{
    public partial class InventoryRecordsUserControl : UserControl, IInventoryRecordsView
    {
        /// <summary>
        /// Shared logger instance; only the DataError handler uses it here.
        /// </summary>
        private readonly LoggerManager _logger = LoggerManager.Instance;

        /// <summary>
        /// Sits between the table and the grid, so a filter set here hides rows without removing
        /// them from the table; Current and Count reflect the filtered, sorted view.
        /// </summary>
        private BindingSource _inventoryListBound = new BindingSource();
        /// <summary>
        /// Backing store for every row; all add, update and delete calls change it in place and the
        /// grid follows through the binding.
        /// </summary>
        private DataTable _inventoryDataTable;

        /// <summary>
        /// Stan dla operacji na inicjalizacji kontrolki.
        /// </summary>
        private bool initializationOnInit;

        /// <summary>
        /// Zmienna przechowująca numer ostatniej kolumny wybranej jako sortowana.
        /// </summary>
        private int lastColumnIndex = -1;

        /// <summary>
        /// Kierunek sortowania.
        /// </summary>
        private ListSortDirection sortDirection = ListSortDirection.Ascending;

        public enum ChangeType
        {
            Add,
            Update,
            Delete
        }

        /// <summary>
        /// Passed to the presenter whenever the full list is fetched, both on first load and on a
        /// large update.
        /// </summary>
        public bool ShowOnlyDiff { get; set; }

        public InventoryRecordsPresenter Presenter { get; set; }

        /// <summary>
        /// Builds the table schema, binds it and wires events; the table must exist before any view
        /// method runs, so it is created here rather than on Load.
        /// </summary>
        public InventoryRecordsUserControl()
        {
            InitializeComponent();

            // Header-height autosizing is set when Load fires rather than here.
            Load += InventoryRecordsUserControl_Load;

            // Keeps only the designer columns; they bind by DataPropertyName, so helper columns
            // such as ProductCodeLen stay hidden.
            dataGridViewInventoryRecords.AutoGenerateColumns = false;


            // Rows.Add with an object array fills columns by position, so ToObjectArray's values
            // must follow the order of the columns created in this loop.
            _inventoryDataTable = new DataTable();
            foreach (var p in typeof(InventoryRecordVdc).GetProperties(
                BindingFlags.Public | BindingFlags.Instance))
            {
                _inventoryDataTable.Columns.Add(p.Name, p.PropertyType);
            }

            // Computed from ProductCode and never set directly; ChangeSortOrder sorts on it first,
            // so codes like "9" and "10" order by length (9 before 10) instead of as text ("10"
            // before "9").
            var productCodeLenColumn =
                new DataColumn {ColumnName = "ProductCodeLen", DataType = typeof(Int32), Expression = "LEN([ProductCode])"};
            _inventoryDataTable.Columns.Add(productCodeLenColumn);

            // A BindingSource over a DataTable works on the table's DefaultView, which is why
            // sorting later sets DefaultView.Sort.
            _inventoryListBound.DataSource = _inventoryDataTable;


            dataGridViewInventoryRecords.DataSource = _inventoryListBound;

            /* Obsługa zdarzeń */
            dataGridViewInventoryRecords.DataError += DataGridViewInventoryRecords_DataError;
            // Keeps the Edit and Delete buttons in line with how many rows are selected.
            dataGridViewInventoryRecords.SelectionChanged += DataGridViewInventoryRecords_SelectionChanged;
            // With programmatic sort mode the grid does not sort on its own, so this handler does
            // the sorting.
            dataGridViewInventoryRecords.ColumnHeaderMouseClick +=
                DataGridViewInventoryRecords_ColumnHeaderMouseClick;
            dataGridViewInventoryRecords.CellDoubleClick +=
                DataGridViewInventoryRecords_CellDoubleClick;

            // Header menu items are named after these columns; ItemClicked finds the column again
            // by that name.
            foreach (DataGridViewColumn col in dataGridViewInventoryRecords.Columns)
            {
                /* Ustawia menu kontekstowe dla każdego nagłówka kolumny siatki */
                col.HeaderCell.ContextMenuStrip = dataGridHeaderContextMenu;
                
                /* Ustawia programowe sortowanie */
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            /* Stworzenie menu */
            dataGridHeaderContextMenu_Opening(this, new CancelEventArgs());

            /* Ukrywa kolumny 2-ej ceny */
            colUnitPrice2.Visible = false;
            // The header menu skips hidden columns, so it was built from the visibility before
            // these two lines; StateViewOnInit later sets these columns from the presenter's
            // settings.
            colValue2.Visible = false;
        }

        /// <summary>
        /// Metoda obslugujaca dwukrotne klikniecie myszka w wiersz siatki.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewInventoryRecords_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which must not open the editor.
            if (e.RowIndex == -1) return;

            // Reads the binding source's current row, which the grid moves to the clicked row
            // before this event.
            var inventoryRecordVdc = ((DataRowView) _inventoryListBound.Current).ToInventoryRecordVdc();

            if (inventoryRecordVdc == null)
            {
                return;
            }

            EditRow(inventoryRecordVdc);
        }


        /// <summary>
        /// Obsługa zdarzenia ColumnHeaderMouseClick.
        /// Klikniecie myszka w naglowek kolumny siatki inwentaryzacji.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewInventoryRecords_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left click sorts; a right click opens the header context menu attached to
            // each header cell.
            if (e.Button == MouseButtons.Left)
            {
                ChangeSortOrder(e.ColumnIndex);
            }
        }

        /// <summary>
        /// Obsługa zdarzenia ClearAllData.
        /// Czyści siatkę.
        /// </summary>
        public void ClearAllData()
        {
            // Clears rows but keeps the columns, including the computed one; unlike the other data
            // calls it does not switch to the UI thread.
            dataGridViewInventoryRecords.SuspendLayout();
            _inventoryDataTable.Rows.Clear();
            dataGridViewInventoryRecords.ResumeLayout();
        }

        /// <summary>
        /// Obsługa zdarzenia StateViewOnInit.
        /// Aktualizuje widok przekazanymi danymi lub pobiera nowe.
        /// </summary>
        public void StateViewOnInit()
        {
            // Guards against reentry while a run is in progress; the flag is reset at the end.
            if (initializationOnInit)
            {
                return;
            }
            // Runs again on the UI thread, because it touches controls and the bound table.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(StateViewOnInit));
                return;
            }

            initializationOnInit = true;
            Dock = DockStyle.Fill;
            dataGridViewInventoryRecords.SuspendLayout();

            // Fetches from the presenter only on first use; when rows already exist they are kept
            // and only column settings and button states are refreshed.
            if (_inventoryDataTable.Rows.Count == 0)
            {
                var inventoryRecordVdcList = Presenter.GetInventoryRecordVdcList(ShowOnlyDiff);

                _inventoryDataTable.Rows.Clear();
                foreach (var inventoryRecordvdc in inventoryRecordVdcList)
                {
                    _inventoryDataTable.Rows.Add(inventoryRecordvdc.ToObjectArray());
                }
            }
            else
            {
                // Stops change notifications while columns are reconfigured; they are switched
                // back on below for both branches.
                _inventoryListBound.RaiseListChangedEvents = false;
            }

            var customColumnSettings = Presenter.GetCustomColumnSettings();
            colProductCode.Visible = customColumnSettings.ShowProductCode;
            colProductName.Visible = customColumnSettings.ShowProductName;
            colAmount.Visible = customColumnSettings.ShowAmount;

            // A single setting controls all three warehouse columns, so amount, difference and
            // value are shown or hidden together.
            colWhAmount.Visible = customColumnSettings.ShowWhAmount;
            colWhAmountDiff.Visible = customColumnSettings.ShowWhAmount;
            colWhValue.Visible = customColumnSettings.ShowWhAmount;

            colUnitShortName.Visible = customColumnSettings.ShowUnitShortName;
            colUnitPrice.Visible = customColumnSettings.ShowUnitPrice;

            colUnitPrice2.Visible = customColumnSettings.ShowUnitPrice2;
            // The header for the second price comes from a custom name in the settings, for
            // example "Cena " followed by that name.
            colUnitPrice2.HeaderText = "Cena " + customColumnSettings.CustomNameUnitPrice2;
            colValue.Visible = customColumnSettings.ShowValue;
            colValue2.Visible = customColumnSettings.ShowValue2;
            colValue2.HeaderText = "Wartość " + customColumnSettings.CustomNameValue2;

            dataGridViewInventoryRecords.Enabled = true;

            btnAdvancedSearchInventory.Enabled = true;

            // Edit and Delete are enabled only when the binding has a current row.
            if (_inventoryListBound.Current != null)
            {
                btnDelete.Enabled = true;
                btnEdit.Enabled = true;
            }

            _inventoryListBound.RaiseListChangedEvents = true;
            dataGridViewInventoryRecords.ResumeLayout();

            // An empty list disables all three buttons, even if they were enabled above.
            if (_inventoryListBound.Count == 0)
            {
                btnAdvancedSearchInventory.Enabled = false;
                btnDelete.Enabled = false;
                btnEdit.Enabled = false;
            }

            initializationOnInit = false;
        }

        /// <summary>
        /// Casts to the concrete presenter, so any other IPresenter type throws
        /// InvalidCastException.
        /// </summary>
        public void SetPresenter(IPresenter presenter)
        {
            Presenter = (InventoryRecordsPresenter)presenter;
        }

        public void ShowMessageAboutNotFoundInventoryRecord()
        {
            MessageBox.Show("Nie znaleziono inwentaryzacji dla podanych danych!");
        }

        /// <summary>
        /// Returns true only when the user answers Yes; closing the box counts as No.
        /// </summary>
        public bool ShowConfirmationMessageAboutDeleteInventoryRecord()
        {
            return MessageBox.Show("Czy usunąć rekord(y) inwentaryzacji?",
                       "", MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        public void ShowMessageAboutExistingProductCode()
        {
            MessageBox.Show("Produkt o podanym kodzie już istnieje!");
        }

        /// <summary>
        /// Removes the rows whose ids are given; ids with no row are skipped, and the selection is
        /// cleared afterwards.
        /// </summary>
        public void DeletingInventoryRecords(IEnumerable<int> idsList)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    DeletingInventoryRecords(idsList);
                }));
                return;
            }

            dataGridViewInventoryRecords.SuspendLayout();
            // Suspends notifications, index maintenance and constraints while several rows change;
            // EndLoadData restores them.
            _inventoryDataTable.BeginLoadData();

            foreach (var invId in idsList)
            {
                // Filter expression on the id column, for example "InventoryRecordId = 42"; only
                // the first match is removed.
                var selectRow =
                    _inventoryDataTable.Select($"{nameof(InventoryRecordVdc.InventoryRecordId)} = {invId}")
                        .FirstOrDefault();

                if (selectRow == null)
                    continue;

                _inventoryDataTable.Rows.Remove(selectRow);
            }

            _inventoryDataTable.EndLoadData();
            dataGridViewInventoryRecords.ResumeLayout();
            ClearSelection();
        }

        public void DeletingAllInventoryRecords()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)DeletingAllInventoryRecords);
                return;
            }

            // DataTable.Clear removes all rows but keeps the schema and any view sort or filter.
            _inventoryDataTable.Clear();

            ClearSelection();
        }

        /// <summary>
        /// Appends rows in the order given; no check for ids already in the table.
        /// </summary>
        public void AddingNewInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    AddingNewInventoryRecords(inventoryRecordVdcList);
                }));
                return;
            }

            dataGridViewInventoryRecords.SuspendLayout();
            _inventoryDataTable.BeginLoadData();

            foreach (var record in inventoryRecordVdcList)
            {
                _inventoryDataTable.Rows.Add(record.ToObjectArray());
            }

            _inventoryDataTable.EndLoadData();
            dataGridViewInventoryRecords.ResumeLayout();
        }

        /// <summary>
        /// Replaces the values of existing rows; ids not in the table are ignored rather than
        /// added.
        /// </summary>
        public void UpdatingInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdatingInventoryRecords(inventoryRecordVdcList);
                }));
                return;
            }

            dataGridViewInventoryRecords.SuspendLayout();

            _inventoryDataTable.BeginLoadData();

            // Materialised once so the sequence is not enumerated twice: once for Count and once
            // for the loop.
            var changedRecords = inventoryRecordVdcList.ToList();
            // Above 100 records one full reload replaces per-record Select scans, for example 150
            // changes refetch the whole list, while 100 are patched row by row.
            if (changedRecords.Count > 100)
            {
                var allRecords = Presenter.GetInventoryRecordVdcList(ShowOnlyDiff);

                _inventoryDataTable.Rows.Clear();
                foreach (var inventoryRecordVdc in allRecords)
                {
                    _inventoryDataTable.Rows.Add(inventoryRecordVdc.ToObjectArray());
                }
            }
            else
            {
                foreach (var record in changedRecords)
                {
                    var selectRow =
                        _inventoryDataTable.Select($"{nameof(InventoryRecordVdc.InventoryRecordId)} = {record.InventoryRecordId}")
                            .FirstOrDefault();

                    if (selectRow == null)
                        continue;

                    // Overwrites every column by position from the record's array, so row order in
                    // the view follows the current sort.
                    selectRow.ItemArray = record.ToObjectArray();
                }
            }

            _inventoryDataTable.EndLoadData();
            dataGridViewInventoryRecords.ResumeLayout();
        }

        /// <summary>
        /// Copies name and unit changes of products into every inventory row with the same product
        /// code.
        /// </summary>
        public void UpdatingProducts(IEnumerable<ProductVDC> updatedProductsVdcList)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdatingProducts(updatedProductsVdcList);
                }));
                return;
            }

            dataGridViewInventoryRecords.SuspendLayout();

            _inventoryDataTable.BeginLoadData();

            foreach (var productVdc in updatedProductsVdcList)
            {
                // Null entries in the list are skipped.
                if (productVdc == null)
                    continue;

                // Single quotes are doubled so the code can sit inside a quoted filter literal,
                // for example a code of "A'1" becomes 'A''1'.
                foreach (var row in _inventoryDataTable.Select($"ProductCode = '{productVdc.Code?.Replace("'", "''")}'"))
                {
                    row["ProductName"] = productVdc.Name;
                    row["UnitShortName"] = productVdc.UnitShortName;
                }
            }

            _inventoryDataTable.EndLoadData();
            dataGridViewInventoryRecords.ResumeLayout();
        }

        public void StateViewOnDemoVersion()
        {
        }

        public void StateViewOnSuccessFilterInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList)
        {
        }

        /// <summary>
        /// Obsługa zdarzenia SelectionChanged.
        /// Zmienia stan kontrolek przy każdej innej obsłudze siatki.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewInventoryRecords_SelectionChanged(object sender, EventArgs e)
        {
            // Uses full-row selection, so this count is the number of selected records.
            var count = dataGridViewInventoryRecords.SelectedRows.Count;

            /* Kontrolki zaleznie od ilosci wierszy */
            switch (count)
            {
                case 0:
                    btnDelete.Enabled = false;
                    btnEdit.Enabled = false;
                    break;
                case 1:
                    btnDelete.Enabled = true;
                    btnEdit.Enabled = true;
                    break;
                // Several rows can be deleted together, but editing works on one record, so Edit
                // is off.
                default:
                    btnDelete.Enabled = true;
                    btnEdit.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Obsługa zdarzenia DataError.
        /// Loguje informacje o zachodzacych bledach.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewInventoryRecords_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Logging here and setting Cancel keeps the grid from showing its default error dialog
            // for a bad cell value.
            _logger.logAppMainException(e.Exception);
            _logger.logAppMainError(
                $"Column: {e.ColumnIndex} | Wiersz: {e.RowIndex} | Context: {e.Context}");
            e.Cancel = true;
        }

        /// <summary>
        /// Czyści wbudowany zaznaczony wiersz.
        /// </summary>
        private void ClearSelection()
        {
            // Callable from any thread; it posts itself to the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)ClearSelection);
                return;
            }

            dataGridViewInventoryRecords.ClearSelection();
        }

        /// <summary>
        /// Obsługa zdarzenia Load. Ustawia automatyczną wysokość nagłówków kolumn.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InventoryRecordsUserControl_Load(object sender, EventArgs e)
        {
            // Header text wraps per the designer's header style, so auto height lets wrapped
            // titles show fully.
            dataGridViewInventoryRecords.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        /// <summary>
        /// Obsługa kliknięcia przycisku Delete. Usuwa zaznaczone wiersze.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Each selected grid row's DataBoundItem is a DataRowView of the backing table, which
            // is converted back to a record.
            var selectedRows = dataGridViewInventoryRecords.SelectedRows;

            // One row uses the single-record presenter call, several use the list call; none does
            // nothing.
            if (selectedRows.Count == 1)
            {
                var row = ((DataRowView) selectedRows[0].DataBoundItem).ToInventoryRecordVdc();

                Presenter.DeleteInventoryRecordById(row);
            }
            else if (selectedRows.Count > 1)
            {
                var recordList = new List<InventoryRecordVdc>();
                foreach (var r in selectedRows)
                {
                    recordList.Add(((DataRowView) ((DataGridViewRow) r).DataBoundItem).ToInventoryRecordVdc());
                }

                Presenter.DeleteInventoryRecordByIdLists(recordList);
            }
        }

        /// <summary>
        /// Obsługa kliknięcia przycisku Edit. Otwiera dane o produkcie w trybie edycji.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Edits the binding's current row; SelectionChanged enables this button only for a
            // single selection.
            var inventoryRecordVdc = ((DataRowView) _inventoryListBound.Current).ToInventoryRecordVdc();

            if (inventoryRecordVdc == null)
            {
                return;
            }

            EditRow(inventoryRecordVdc);
        }

        /// <summary>
        /// Opens the modal editor for one record and forwards the result to the presenter only when
        /// the dialog returns Yes.
        /// </summary>
        private void EditRow(InventoryRecordVdc inventoryRecordVdc)
        {
            // The product is looked up by code so the editor can show and change product data
            // along with the record.
            var prodVdc = Presenter.GetProductVdc(inventoryRecordVdc.ProductCode);

            using (var editForm = new EditInventoryRecordForm())
            {
                editForm.InitData(inventoryRecordVdc, prodVdc, Presenter.GetUnitShortNameList(), Presenter.GetCustomColumnSettings().ShowUnitPrice2);

                // Blocks until the dialog closes; the owner is this control.
                var dialogResult = editForm.ShowDialog(this);
                if (dialogResult == DialogResult.Yes)
                {
                    // Repaints before the presenter call; GetData and GetProductVdc are read
                    // inside the using block, before the form is disposed.
                    Refresh();
                    Presenter.UpdateInventoryRecord(editForm.GetData(), editForm.GetProductVdc());
                }
            }
        }

        /// <summary>
        /// Stan kontrolek gdy istnieją wszystkie poprawne dane zwiazane z inwentaryzacją.
        /// </summary>
        private void ControlStateOnInventoryRecordsExists()
        {
            // Enables all three buttons when any row is visible through the binding and disables
            // them otherwise.
            var rowsExists = _inventoryListBound.Count > 0;

            btnAdvancedSearchInventory.Enabled = rowsExists;
            btnDelete.Enabled = rowsExists;
            btnEdit.Enabled = rowsExists;
        }

        /// <summary>
        /// Obsługa kliknięcia przycisku Advanced.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdvancedSearchInventory_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Zmienia kierunek sortowania na przeciwny.
        /// </summary>
        /// <param name="columnIndex"></param>
        private void ChangeSortOrder(int columnIndex)
        {
            // A negative index, such as -1 for a name that did not match, leaves the sort
            // unchanged.
            if (columnIndex < 0) return;

            var column = dataGridViewInventoryRecords.Columns[columnIndex];
            // Clears the glyph of the clicked column before the new direction is applied below.
            column.HeaderCell.SortGlyphDirection = SortOrder.None;

            // Clicking the same column toggles the direction; another column starts ascending.
            // Since lastColumnIndex starts at -1, the first click is always ascending: column 3
            // ascending, column 3 again descending, column 5 ascending.
            sortDirection = lastColumnIndex == columnIndex
                ? (sortDirection == ListSortDirection.Ascending
                    ? ListSortDirection.Descending
                    : ListSortDirection.Ascending)
                : ListSortDirection.Ascending;

            lastColumnIndex = columnIndex;

            _inventoryDataTable.BeginLoadData();
            
            // Product codes sort by length first, then by text, both in the same direction, for
            // example "ProductCodeLen ASC, ProductCode ASC".
            if (column.DataPropertyName.Equals("ProductCode"))
            {
                _inventoryDataTable.DefaultView.Sort = "ProductCodeLen " + 
                    (sortDirection == ListSortDirection.Ascending ? "ASC" : "DESC") + ", " +
                                                       column.DataPropertyName + " " +
                                                       (sortDirection == ListSortDirection.Ascending ? "ASC" : "DESC");
            }
            else
            {
                // Other columns sort on their bound property alone, for example "Amount DESC".
                _inventoryDataTable.DefaultView.Sort = column.DataPropertyName + " " +
                                                       (sortDirection == ListSortDirection.Ascending ? "ASC" : "DESC");
            }

            _inventoryDataTable.EndLoadData();

            column.HeaderCell.SortGlyphDirection = sortDirection == ListSortDirection.Ascending
                ? SortOrder.Ascending
                : SortOrder.Descending;
        }

        /// <summary>
        /// Rebuilds the menu each time it opens so it lists the columns visible now; the
        /// constructor calls it once to fill the menu at start.
        /// </summary>
        private void dataGridHeaderContextMenu_Opening(object sender, CancelEventArgs e)
        {
            dataGridHeaderContextMenu.Items.Clear();

            Image image = null;

            foreach (DataGridViewColumn col in dataGridViewInventoryRecords.Columns)
            {
                image = null;
                if (!col.Visible && !col.Name.Equals("LastUpdate", StringComparison.InvariantCultureIgnoreCase))
                    continue;
                if (dataGridViewInventoryRecords.SortedColumn == col && dataGridViewInventoryRecords.SortOrder != SortOrder.None)
                {
                    image = dataGridViewInventoryRecords.SortOrder == SortOrder.Ascending ? Properties.Resources.sort_asc : Properties.Resources.sort_desc;
                }

                // The item's name is the column's Name, which ItemClicked uses to find the column.
                dataGridHeaderContextMenu.Items.Add(new ToolStripMenuItem(col.HeaderText, image
                    /* data image */, null /* data klikniecia*/, col.Name /*nazwa*/));
            }

            // The last-update column is hidden by default, so it is added here separately so it
            // can still be chosen as a sort key.
            var colLastUpdate = dataGridViewInventoryRecords.Columns["colLastUpdate"];

            if (colLastUpdate != null)
            {
                image = null;
                if (dataGridViewInventoryRecords.SortedColumn == colLastUpdate &&
                    dataGridViewInventoryRecords.SortOrder != SortOrder.None)
                {
                    image = dataGridViewInventoryRecords.SortOrder == SortOrder.Ascending
                        ? Properties.Resources.sort_asc
                        : Properties.Resources.sort_desc;
                }

                dataGridHeaderContextMenu.Items.Add(new ToolStripMenuItem(colLastUpdate.HeaderText, image
                    /* data image */, null /* data klikniecia*/, colLastUpdate.Name /*nazwa*/));
            }

            dataGridHeaderContextMenu.Items.Add(new ToolStripSeparator());

            // The fixed name "ClearSort" is checked in ItemClicked to tell this item apart from
            // the column items.
            dataGridHeaderContextMenu.Items.Add(new ToolStripMenuItem("Wyłącz sortowanie",
                null, null, "ClearSort"));
        }

        private void dataGridHeaderContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var itemName = e.ClickedItem.Name;

            if (itemName.Equals("ClearSort"))
            {
                // The view's sort expression sorts the rows, so clearing it and the glyph that
                // ChangeSortOrder set turns sorting off; the columns stay in programmatic mode.
                _inventoryDataTable.DefaultView.Sort = string.Empty;
                // -1 means no column has been sorted yet, so there is no glyph to clear.
                var sortCol = lastColumnIndex < 0 ? null : dataGridViewInventoryRecords.Columns[lastColumnIndex];
                if (sortCol == null)
                    return;

                sortCol.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            else
            {
                // Column names not in the grid give -1, which ChangeSortOrder ignores.
                var columnIndex = dataGridViewInventoryRecords.Columns[itemName]?.Index ?? -1;
                
                ChangeSortOrder(columnIndex);
            }
        }

        private void linkLabel1_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu opens at the click point, relative to the link label; Opening rebuilds its
            // items first.
            dataGridHeaderContextMenu.Show(linkLabel1, e.Location);
        }

        private void AutosuggestSearcherTextChanged(object sender, EventArgs e)
        {
            var text = autosuggestSearcher.Text;
            // IsNullOrWhiteSpace also covers null and empty, so any blank text removes the filter
            // and shows all rows.
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                _inventoryListBound.Filter = null;
                return;
            }

            // The input is escaped so wildcard characters and quotes typed by the user are matched
            // as literal text.
            var escapedText = EscapeLikeValue(text);
            // Contains-match on code or name, for example typing "ab" keeps rows whose code or
            // name includes "ab".
            _inventoryListBound.Filter = $"ProductCode LIKE '%{escapedText}%' OR ProductName LIKE '%{escapedText}%'";
        }

        /// <summary>
        /// Zabezpiecza tekst do użycia we wzorcu LIKE filtra.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLikeValue(string value)
        {
            // Escapes one character at a time: "[", "]", "*" and "%" are wrapped in brackets, and
            // a single quote is doubled. For example "5%" becomes "5[%]" and "it's" becomes
            // "it''s".
            var builder = new StringBuilder();
            foreach (var c in value)
            {
                if (c == '[' || c == ']' || c == '*' || c == '%')
                    builder.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    builder.Append("''");
                else
                    builder.Append(c);
            }

            return builder.ToString();
        }

        private void clearAutosuggestSearcher_Click(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, whose handler removes the filter for empty
            // text.
            autosuggestSearcher.Text = null;
        }
    }
}
