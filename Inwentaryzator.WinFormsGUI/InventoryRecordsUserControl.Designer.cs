namespace Inwentaryzator.WinFormsGUI
{
    partial class InventoryRecordsUserControl
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Zwalnia wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">true, jeśli zarządzane zasoby mają zostać zwolnione.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod wygenerowany przez projektanta

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridViewInventoryRecords = new System.Windows.Forms.DataGridView();
            this.colProductCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWhAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWhAmountDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnitShortName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnitPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWhValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnitPrice2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastUpdate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelViewTitle = new System.Windows.Forms.Label();
            this.btnAdvancedSearchInventory = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.dataGridHeaderContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.clearAutosuggestSearcher = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.autosuggestSearcher = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInventoryRecords)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewInventoryRecords
            // 
            this.dataGridViewInventoryRecords.AllowUserToAddRows = false;
            this.dataGridViewInventoryRecords.AllowUserToDeleteRows = false;
            this.dataGridViewInventoryRecords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewInventoryRecords.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewInventoryRecords.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewInventoryRecords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colProductCode,
            this.colProductName,
            this.colWhAmount,
            this.colWhAmountDiff,
            this.colAmount,
            this.colUnitShortName,
            this.colUnitPrice,
            this.colWhValue,
            this.colValue,
            this.colUnitPrice2,
            this.colValue2,
            this.colLastUpdate});
            this.tableLayoutPanel1.SetColumnSpan(this.dataGridViewInventoryRecords, 2);
            this.dataGridViewInventoryRecords.Location = new System.Drawing.Point(2, 56);
            this.dataGridViewInventoryRecords.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridViewInventoryRecords.Name = "dataGridViewInventoryRecords";
            this.dataGridViewInventoryRecords.ReadOnly = true;
            this.dataGridViewInventoryRecords.RowTemplate.Height = 24;
            this.dataGridViewInventoryRecords.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewInventoryRecords.Size = new System.Drawing.Size(1041, 578);
            this.dataGridViewInventoryRecords.TabIndex = 4;
            // 
            // colProductCode
            // 
            this.colProductCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colProductCode.DataPropertyName = "ProductCode";
            this.colProductCode.FillWeight = 82.69641F;
            this.colProductCode.HeaderText = "Kod";
            this.colProductCode.Name = "colProductCode";
            this.colProductCode.ReadOnly = true;
            this.colProductCode.Width = 51;
            // 
            // colProductName
            // 
            this.colProductName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colProductName.DataPropertyName = "ProductName";
            this.colProductName.FillWeight = 82.69641F;
            this.colProductName.HeaderText = "Nazwa";
            this.colProductName.Name = "colProductName";
            this.colProductName.ReadOnly = true;
            // 
            // colWhAmount
            // 
            this.colWhAmount.DataPropertyName = "WarehauseAmount";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N2";
            this.colWhAmount.DefaultCellStyle = dataGridViewCellStyle2;
            this.colWhAmount.HeaderText = "Stan magazynu";
            this.colWhAmount.Name = "colWhAmount";
            this.colWhAmount.ReadOnly = true;
            this.colWhAmount.Width = 117;
            // 
            // colWhAmountDiff
            // 
            this.colWhAmountDiff.DataPropertyName = "WhAmountDiff";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N2";
            dataGridViewCellStyle3.NullValue = null;
            this.colWhAmountDiff.DefaultCellStyle = dataGridViewCellStyle3;
            this.colWhAmountDiff.HeaderText = "Różnica";
            this.colWhAmountDiff.Name = "colWhAmountDiff";
            this.colWhAmountDiff.ReadOnly = true;
            this.colWhAmountDiff.Width = 117;
            // 
            // colAmount
            // 
            this.colAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colAmount.DataPropertyName = "Amount";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "N2";
            dataGridViewCellStyle4.NullValue = "0";
            this.colAmount.DefaultCellStyle = dataGridViewCellStyle4;
            this.colAmount.FillWeight = 107.8146F;
            this.colAmount.HeaderText = "Ilość";
            this.colAmount.Name = "colAmount";
            this.colAmount.ReadOnly = true;
            this.colAmount.Width = 70;
            // 
            // colUnitShortName
            // 
            this.colUnitShortName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colUnitShortName.DataPropertyName = "UnitShortName";
            this.colUnitShortName.FillWeight = 108.5018F;
            this.colUnitShortName.HeaderText = "JM";
            this.colUnitShortName.Name = "colUnitShortName";
            this.colUnitShortName.ReadOnly = true;
            this.colUnitShortName.Width = 40;
            // 
            // colUnitPrice
            // 
            this.colUnitPrice.DataPropertyName = "UnitPrice";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "C2";
            dataGridViewCellStyle5.NullValue = "0";
            this.colUnitPrice.DefaultCellStyle = dataGridViewCellStyle5;
            this.colUnitPrice.FillWeight = 82.69641F;
            this.colUnitPrice.HeaderText = "Cena zakupu netto";
            this.colUnitPrice.Name = "colUnitPrice";
            this.colUnitPrice.ReadOnly = true;
            this.colUnitPrice.Width = 97;
            // 
            // colWhValue
            // 
            this.colWhValue.DataPropertyName = "WhValue";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "C2";
            this.colWhValue.DefaultCellStyle = dataGridViewCellStyle6;
            this.colWhValue.HeaderText = "Wartość magazyn";
            this.colWhValue.Name = "colWhValue";
            this.colWhValue.ReadOnly = true;
            this.colWhValue.Width = 117;
            // 
            // colValue
            // 
            this.colValue.DataPropertyName = "Value";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "C2";
            dataGridViewCellStyle7.NullValue = "0";
            this.colValue.DefaultCellStyle = dataGridViewCellStyle7;
            this.colValue.FillWeight = 82.69641F;
            this.colValue.HeaderText = "Wartość";
            this.colValue.Name = "colValue";
            this.colValue.ReadOnly = true;
            this.colValue.Width = 97;
            // 
            // colUnitPrice2
            // 
            this.colUnitPrice2.DataPropertyName = "UnitPrice2";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "C2";
            dataGridViewCellStyle8.NullValue = "0";
            this.colUnitPrice2.DefaultCellStyle = dataGridViewCellStyle8;
            this.colUnitPrice2.FillWeight = 82.69641F;
            this.colUnitPrice2.HeaderText = "Cena 2";
            this.colUnitPrice2.Name = "colUnitPrice2";
            this.colUnitPrice2.ReadOnly = true;
            this.colUnitPrice2.Width = 96;
            // 
            // colValue2
            // 
            this.colValue2.DataPropertyName = "Value2";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "C2";
            dataGridViewCellStyle9.NullValue = "0";
            this.colValue2.DefaultCellStyle = dataGridViewCellStyle9;
            this.colValue2.FillWeight = 82.69641F;
            this.colValue2.HeaderText = "Wartość 2";
            this.colValue2.Name = "colValue2";
            this.colValue2.ReadOnly = true;
            this.colValue2.Width = 97;
            // 
            // colLastUpdate
            // 
            this.colLastUpdate.DataPropertyName = "LastUpdate";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "G";
            dataGridViewCellStyle10.NullValue = null;
            this.colLastUpdate.DefaultCellStyle = dataGridViewCellStyle10;
            this.colLastUpdate.HeaderText = "Ostatnia aktualizacja";
            this.colLastUpdate.Name = "colLastUpdate";
            this.colLastUpdate.ReadOnly = true;
            this.colLastUpdate.Visible = false;
            // 
            // labelViewTitle
            // 
            this.labelViewTitle.AutoSize = true;
            this.labelViewTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelViewTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelViewTitle.Location = new System.Drawing.Point(2, 0);
            this.labelViewTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelViewTitle.Name = "labelViewTitle";
            this.labelViewTitle.Size = new System.Drawing.Size(921, 20);
            this.labelViewTitle.TabIndex = 5;
            this.labelViewTitle.Text = "Inwentaryzacja";
            this.labelViewTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAdvancedSearchInventory
            // 
            this.btnAdvancedSearchInventory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdvancedSearchInventory.Enabled = false;
            this.btnAdvancedSearchInventory.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnAdvancedSearchInventory.Location = new System.Drawing.Point(847, 2);
            this.btnAdvancedSearchInventory.Margin = new System.Windows.Forms.Padding(2);
            this.btnAdvancedSearchInventory.Name = "btnAdvancedSearchInventory";
            this.btnAdvancedSearchInventory.Size = new System.Drawing.Size(65, 28);
            this.btnAdvancedSearchInventory.TabIndex = 14;
            this.btnAdvancedSearchInventory.Text = "Szukaj";
            this.btnAdvancedSearchInventory.UseVisualStyleBackColor = true;
            this.btnAdvancedSearchInventory.Visible = false;
            this.btnAdvancedSearchInventory.Click += new System.EventHandler(this.btnAdvancedSearchInventory_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnEdit.Location = new System.Drawing.Point(916, 2);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(2);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(57, 28);
            this.btnEdit.TabIndex = 17;
            this.btnEdit.Text = "Edytuj";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnDelete.Location = new System.Drawing.Point(977, 2);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(59, 28);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Usuń";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dataGridHeaderContextMenu
            // 
            this.dataGridHeaderContextMenu.Name = "dataGridHeaderContextMenu";
            this.dataGridHeaderContextMenu.Size = new System.Drawing.Size(61, 4);
            this.dataGridHeaderContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.dataGridHeaderContextMenu_Opening);
            this.dataGridHeaderContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.dataGridHeaderContextMenu_ItemClicked);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel1.Location = new System.Drawing.Point(928, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(114, 20);
            this.linkLabel1.TabIndex = 19;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Opcje sortowania";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkLabel1_MouseClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelViewTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkLabel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewInventoryRecords, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1045, 676);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.btnAdvancedSearchInventory);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 639);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1039, 34);
            this.panel1.TabIndex = 21;
            // 
            // panel2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 2);
            this.panel2.Controls.Add(this.clearAutosuggestSearcher);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.autosuggestSearcher);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 23);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1039, 28);
            this.panel2.TabIndex = 22;
            // 
            // clearAutosuggestSearcher
            // 
            this.clearAutosuggestSearcher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.clearAutosuggestSearcher.BackColor = System.Drawing.Color.Transparent;
            this.clearAutosuggestSearcher.BackgroundImage = global::Inwentaryzator.WinFormsGUI.Properties.Resources.messagebox_stop;
            this.clearAutosuggestSearcher.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.clearAutosuggestSearcher.FlatAppearance.BorderSize = 0;
            this.clearAutosuggestSearcher.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.clearAutosuggestSearcher.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Lime;
            this.clearAutosuggestSearcher.Location = new System.Drawing.Point(1012, 2);
            this.clearAutosuggestSearcher.Name = "clearAutosuggestSearcher";
            this.clearAutosuggestSearcher.Size = new System.Drawing.Size(24, 23);
            this.clearAutosuggestSearcher.TabIndex = 2;
            this.clearAutosuggestSearcher.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.clearAutosuggestSearcher.UseCompatibleTextRendering = true;
            this.clearAutosuggestSearcher.UseVisualStyleBackColor = false;
            this.clearAutosuggestSearcher.Click += new System.EventHandler(this.clearAutosuggestSearcher_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(404, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(313, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Zacznij wpisywać kod lub nazwę produktu";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // autosuggestSearcher
            // 
            this.autosuggestSearcher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.autosuggestSearcher.Location = new System.Drawing.Point(723, 4);
            this.autosuggestSearcher.Name = "autosuggestSearcher";
            this.autosuggestSearcher.Size = new System.Drawing.Size(287, 20);
            this.autosuggestSearcher.TabIndex = 0;
            this.autosuggestSearcher.WordWrap = false;
            this.autosuggestSearcher.TextChanged += new System.EventHandler(this.AutosuggestSearcherTextChanged);
            // 
            // InventoryRecordsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "InventoryRecordsUserControl";
            this.Size = new System.Drawing.Size(1045, 676);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInventoryRecords)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnAdvancedSearchInventory;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.DataGridView dataGridViewInventoryRecords;
        private System.Windows.Forms.Label labelViewTitle;
        private System.Windows.Forms.ContextMenuStrip dataGridHeaderContextMenu;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWhAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWhAmountDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnitShortName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnitPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWhValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnitPrice2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastUpdate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox autosuggestSearcher;
        private System.Windows.Forms.Button clearAutosuggestSearcher;
    }
}
