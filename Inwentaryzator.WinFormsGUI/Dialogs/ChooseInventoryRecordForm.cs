/*
 * Shows one product's count records as rows of price, second price and amount, and lets the user
 * pick one by double-click or the Wybierz button. Either InitData overload sets the label and
 * hands a list to ShowRecords, which keeps that list. After ShowDialog, GetSelectedUnitPrice maps
 * the current row back into that list by index, so InitData must run before the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inwentaryzator.Common.ViewDataContainers;

namespace Inwentaryzator.WinFormsGUI.Dialogs
{
    /// <summary>
    /// Lists the count records of one product (by prices); the chosen one is counted into.
    /// </summary>
    public class ChooseInventoryRecordForm : Form
    {
        /// <summary>
        /// Holds the list last shown, in the order its rows were added; the grid's row index is
        /// used to read it.
        /// </summary>
        private List<InventoryVdc> _records = new List<InventoryVdc>();

        public ChooseInventoryRecordForm()
        {
            InitializeComponent();
        }

        public void InitData(ProductInventoryVDC productInventoryVdc)
        {
            labelProduct.Text = productInventoryVdc.Code + " " + productInventoryVdc.Name;
            ShowRecords(productInventoryVdc.InventoryVDCList);
        }

        public void InitData(List<InventoryRecordVdc> inventoryRecordVdcList)
        {
            // On an empty list FirstOrDefault yields null and the label shows nothing; otherwise
            // the first record's code and name head the dialog.
            labelProduct.Text = inventoryRecordVdcList.Select(x => x.ProductCode + " " + x.ProductName).FirstOrDefault();
            // Each record is copied into an InventoryVdc so both overloads share ShowRecords and
            // GetSelectedUnitPrice returns one type.
            ShowRecords(inventoryRecordVdcList.Select(x => new InventoryVdc
            {
                InventoryRecordId = x.InventoryRecordId,
                Amount = x.Amount,
                WarehauseAmount = x.WarehauseAmount,
                UnitPrice = x.UnitPrice,
                UnitPrice2 = x.UnitPrice2,
                ProductName = x.ProductName,
                LastUpdate = x.LastUpdate
            }).ToList());
        }

        /// <summary>
        /// Null when the dialog was cancelled.
        /// </summary>
        public InventoryVdc GetSelectedUnitPrice()
        {
            // Cancel, closing the window or an empty grid all give null.
            if (DialogResult != DialogResult.OK || dataGridViewRecords.CurrentRow == null)
                return null;
            return _records[dataGridViewRecords.CurrentRow.Index];
        }

        private void ShowRecords(List<InventoryVdc> records)
        {
            _records = records;
            dataGridViewRecords.Rows.Clear();
            // N2 gives two decimals with the culture's group separator, e.g. 1234.5 becomes
            // 1,234.50 under en-US; Amount is added as is.
            foreach (var record in records)
                dataGridViewRecords.Rows.Add(record.UnitPrice.ToString("N2"), record.UnitPrice2.ToString("N2"), record.Amount);
        }

        private void dataGridViewRecords_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the column header, which is no record; setting DialogResult
            // closes the modal dialog as OK.
            if (e.RowIndex < 0) return;
            DialogResult = DialogResult.OK;
        }

        #region Component Designer generated code

        private Label labelProduct;
        private DataGridView dataGridViewRecords;
        private Button btnOk;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.dataGridViewRecords = new DataGridView();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRecords)).BeginInit();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.Location = new Point(12, 9);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new Size(420, 23);
            // 
            // dataGridViewRecords
            // 
            this.dataGridViewRecords.AllowUserToAddRows = false;
            this.dataGridViewRecords.AllowUserToDeleteRows = false;
            this.dataGridViewRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewRecords.Columns.Add("colUnitPrice", "Cena");
            this.dataGridViewRecords.Columns.Add("colUnitPrice2", "Cena 2");
            this.dataGridViewRecords.Columns.Add("colAmount", "Ilość");
            this.dataGridViewRecords.Location = new Point(12, 35);
            this.dataGridViewRecords.MultiSelect = false;
            this.dataGridViewRecords.Name = "dataGridViewRecords";
            this.dataGridViewRecords.ReadOnly = true;
            this.dataGridViewRecords.RowHeadersVisible = false;
            this.dataGridViewRecords.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRecords.Size = new Size(420, 180);
            this.dataGridViewRecords.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridViewRecords_CellDoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(276, 225);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 28);
            this.btnOk.Text = "Wybierz";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(357, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.Text = "Anuluj";
            // 
            // ChooseInventoryRecordForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(444, 265);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.dataGridViewRecords);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseInventoryRecordForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Wybierz pozycję inwentaryzacji";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRecords)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
