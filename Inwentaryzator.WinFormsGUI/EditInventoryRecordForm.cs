/*
 * Edits one count record together with its product. InitData keeps the caller's two objects and
 * fills the boxes. The Save click validates, writes the values into those same objects and closes
 * with Yes. GetData and GetProductVdc therefore return the caller's instances, changed only after
 * a successful save. Cancel closes with Cancel and leaves them untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Inwentaryzator.Common.ViewDataContainers;

namespace Inwentaryzator.WinFormsGUI
{
    /// <summary>
    /// Edits one count record and its product; Yes saves.
    /// </summary>
    public class EditInventoryRecordForm : Form
    {
        /// <summary>
        /// The instance the caller passed in; btnSave_Click changes it in place.
        /// </summary>
        private InventoryRecordVdc _inventoryRecordVdc;
        private ProductVDC _productVdc;

        public EditInventoryRecordForm()
        {
            InitializeComponent();
        }

        public void InitData(InventoryRecordVdc inventoryRecordVdc, ProductVDC productVdc, List<string> unitShortNames, bool showUnitPrice2)
        {
            _inventoryRecordVdc = inventoryRecordVdc;
            _productVdc = productVdc;
            txtBoxProductCode.Text = productVdc.Code;
            txtBoxProductName.Text = productVdc.Name;
            comboBoxUnit.DataSource = unitShortNames;
            comboBoxUnit.SelectedItem = productVdc.UnitShortName;
            // Numbers are written in the current culture so btnSave_Click can parse them back with
            // the same culture.
            txtBoxAmount.Text = inventoryRecordVdc.Amount.ToString(CultureInfo.CurrentCulture);
            txtBoxWhAmount.Text = inventoryRecordVdc.WarehauseAmount.ToString(CultureInfo.CurrentCulture);
            txtBoxUnitPrice.Text = inventoryRecordVdc.UnitPrice.ToString(CultureInfo.CurrentCulture);
            txtBoxUnitPrice2.Text = inventoryRecordVdc.UnitPrice2.ToString(CultureInfo.CurrentCulture);
            // The second price row is hidden but still filled, so its value passes through the
            // parse on save unchanged.
            txtBoxUnitPrice2.Visible = label6.Visible = showUnitPrice2;
        }

        public InventoryRecordVdc GetData()
        {
            return _inventoryRecordVdc;
        }

        public ProductVDC GetProductVdc()
        {
            return _productVdc;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            double amount, whAmount, unitPrice, unitPrice2;
            // NumberStyles.Number accepts the culture's decimal and group separators and a sign,
            // but no exponent or currency symbol; under a comma-decimal culture "2,5" parses to
            // 2.5. Any failure shows one message and keeps the dialog open.
            if (!double.TryParse(txtBoxAmount.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out amount) ||
                !double.TryParse(txtBoxWhAmount.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out whAmount) ||
                !double.TryParse(txtBoxUnitPrice.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out unitPrice) ||
                !double.TryParse(txtBoxUnitPrice2.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out unitPrice2))
            {
                MessageBox.Show("Błędnie wprowadzona ilość lub cena jednostkowa." + "\nSprawdź i popraw.");
                return;
            }
            // Checked after the numbers; a code of only spaces counts as empty.
            if (txtBoxProductCode.Text.Trim().Length == 0)
            {
                MessageBox.Show("Kod produktu nie może być pusty.");
                return;
            }

            // Nothing is written until every check passes, so a refused save leaves both objects
            // as they were.
            _inventoryRecordVdc.Amount = amount;
            _inventoryRecordVdc.WarehauseAmount = whAmount;
            _inventoryRecordVdc.UnitPrice = unitPrice;
            _inventoryRecordVdc.UnitPrice2 = unitPrice2;
            _productVdc.Code = txtBoxProductCode.Text.Trim();
            _productVdc.Name = txtBoxProductName.Text.Trim();
            // The combo is a drop-down list, so the unit comes from unitShortNames, or is null
            // when that list is empty.
            _productVdc.UnitShortName = (string)comboBoxUnit.SelectedItem;
            // btnSave has no DialogResult of its own; setting it here closes the dialog with Yes,
            // so a caller must test for Yes, not OK.
            DialogResult = DialogResult.Yes;
        }

        #region Component Designer generated code

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private TextBox txtBoxProductCode;
        private TextBox txtBoxProductName;
        private ComboBox comboBoxUnit;
        private TextBox txtBoxAmount;
        private TextBox txtBoxWhAmount;
        private TextBox txtBoxUnitPrice;
        private TextBox txtBoxUnitPrice2;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.txtBoxProductCode = new TextBox();
            this.txtBoxProductName = new TextBox();
            this.comboBoxUnit = new ComboBox();
            this.txtBoxAmount = new TextBox();
            this.txtBoxWhAmount = new TextBox();
            this.txtBoxUnitPrice = new TextBox();
            this.txtBoxUnitPrice2 = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labels, one per row
            // 
            this.label1.Location = new Point(12, 15);
            this.label1.Size = new Size(130, 23);
            this.label1.Text = "Kod produktu:";
            this.label2.Location = new Point(12, 45);
            this.label2.Size = new Size(130, 23);
            this.label2.Text = "Nazwa produktu:";
            this.label7.Location = new Point(12, 75);
            this.label7.Size = new Size(130, 23);
            this.label7.Text = "Jednostka:";
            this.label3.Location = new Point(12, 105);
            this.label3.Size = new Size(130, 23);
            this.label3.Text = "Ilość:";
            this.label4.Location = new Point(12, 135);
            this.label4.Size = new Size(130, 23);
            this.label4.Text = "Ilość magazynowa:";
            this.label5.Location = new Point(12, 165);
            this.label5.Size = new Size(130, 23);
            this.label5.Text = "Cena:";
            this.label6.Location = new Point(12, 195);
            this.label6.Size = new Size(130, 23);
            this.label6.Text = "Cena 2:";
            // 
            // text boxes
            // 
            this.txtBoxProductCode.Location = new Point(148, 12);
            this.txtBoxProductCode.Name = "txtBoxProductCode";
            this.txtBoxProductCode.Size = new Size(260, 23);
            this.txtBoxProductName.Location = new Point(148, 42);
            this.txtBoxProductName.Name = "txtBoxProductName";
            this.txtBoxProductName.Size = new Size(260, 23);
            this.comboBoxUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxUnit.Location = new Point(148, 72);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new Size(120, 23);
            this.txtBoxAmount.Location = new Point(148, 102);
            this.txtBoxAmount.Name = "txtBoxAmount";
            this.txtBoxAmount.Size = new Size(120, 23);
            this.txtBoxWhAmount.Location = new Point(148, 132);
            this.txtBoxWhAmount.Name = "txtBoxWhAmount";
            this.txtBoxWhAmount.Size = new Size(120, 23);
            this.txtBoxUnitPrice.Location = new Point(148, 162);
            this.txtBoxUnitPrice.Name = "txtBoxUnitPrice";
            this.txtBoxUnitPrice.Size = new Size(120, 23);
            this.txtBoxUnitPrice2.Location = new Point(148, 192);
            this.txtBoxUnitPrice2.Name = "txtBoxUnitPrice2";
            this.txtBoxUnitPrice2.Size = new Size(120, 23);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(252, 230);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 28);
            this.btnSave.Text = "Zapisz";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(333, 230);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.Text = "Anuluj";
            // 
            // EditInventoryRecordForm
            // 
            this.AcceptButton = this.btnSave;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(420, 270);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.label3, this.label4, this.label5, this.label6, this.label7,
                this.txtBoxProductCode, this.txtBoxProductName, this.comboBoxUnit, this.txtBoxAmount, this.txtBoxWhAmount,
                this.txtBoxUnitPrice, this.txtBoxUnitPrice2, this.btnSave, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditInventoryRecordForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edycja pozycji inwentaryzacji";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
