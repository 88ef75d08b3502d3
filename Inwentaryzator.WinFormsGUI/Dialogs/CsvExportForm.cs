/*
 * Lets the user choose the CSV separator, code page and quoting before an export. The two lists
 * come from SeparatorsDef and CodePageDef, each shown by its Name. The OK click copies the chosen
 * items' Ids and the checkbox into Settings, which the caller reads after ShowDialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Inventories.Domain.CommonParams;
using Inventories.Domain.Import.ModelsDTO;

namespace Inwentaryzator.WinFormsGUI.Dialogs
{
    /// <summary>
    /// The CSV file's separator, code page and quotes.
    /// </summary>
    public class CsvExportForm : Form
    {
        public CsvExportForm()
        {
            InitializeComponent();
            comboSeparator.DataSource = SeparatorsDef.Separators;
            comboCodePage.DataSource = CodePageDef.CodePages;
            // The checkbox starts from the settings object's default.
            checkQuotes.Checked = Settings.QuoteMarks;
        }

        public CsvParamSettings Settings { get; } = new CsvParamSettings();

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Runs before the dialog closes, since btnOk also carries DialogResult.OK; Cancel
            // leaves Settings at its defaults.
            Settings.SeparatorId = ((DtoConstDefs)comboSeparator.SelectedItem).Id;
            Settings.CodePageId = ((DtoConstDefs)comboCodePage.SelectedItem).Id;
            Settings.QuoteMarks = checkQuotes.Checked;
        }

        #region Component Designer generated code

        private Label labelSeparator;
        private ComboBox comboSeparator;
        private Label labelCodePage;
        private ComboBox comboCodePage;
        private CheckBox checkQuotes;
        private Button btnOk;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.labelSeparator = new Label();
            this.comboSeparator = new ComboBox();
            this.labelCodePage = new Label();
            this.comboCodePage = new ComboBox();
            this.checkQuotes = new CheckBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelSeparator
            // 
            this.labelSeparator.Location = new Point(12, 15);
            this.labelSeparator.Size = new Size(110, 23);
            this.labelSeparator.Text = "Separator:";
            // 
            // comboSeparator
            // 
            this.comboSeparator.DisplayMember = "Name";
            this.comboSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSeparator.Location = new Point(128, 12);
            this.comboSeparator.Name = "comboSeparator";
            this.comboSeparator.Size = new Size(180, 23);
            // 
            // labelCodePage
            // 
            this.labelCodePage.Location = new Point(12, 47);
            this.labelCodePage.Size = new Size(110, 23);
            this.labelCodePage.Text = "Strona kodowa:";
            // 
            // comboCodePage
            // 
            this.comboCodePage.DisplayMember = "Name";
            this.comboCodePage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboCodePage.Location = new Point(128, 44);
            this.comboCodePage.Name = "comboCodePage";
            this.comboCodePage.Size = new Size(180, 23);
            // 
            // checkQuotes
            // 
            this.checkQuotes.Location = new Point(128, 76);
            this.checkQuotes.Name = "checkQuotes";
            this.checkQuotes.Size = new Size(180, 23);
            this.checkQuotes.Text = "Pola w cudzysłowach";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(152, 112);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "Zapisz";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(233, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Anuluj";
            // 
            // CsvExportForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 148);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.comboSeparator);
            this.Controls.Add(this.labelCodePage);
            this.Controls.Add(this.comboCodePage);
            this.Controls.Add(this.checkQuotes);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CsvExportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Eksport do CSV";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
