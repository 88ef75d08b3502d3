/*
 * Proposes and checks a new product code. The constructor suggests a number one above the highest
 * six-character numeric code in the product database. The OK handler trims the text, refuses an
 * empty or already used code with a message while keeping the dialog open, and otherwise stores it
 * in NewProductCode and closes with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inwentaryzator.Data;

namespace Inwentaryzator.WinFormsGUI.Dialogs
{
    /// <summary>
    /// A new code for a product that has none; the next free short number is offered, and a code another product has is refused.
    /// </summary>
    public class CreateCode : Form
    {
        private const int ShortCodeLength = 6;
        private readonly DBManager _dbManager = DBManager.Instance;

        public CreateCode()
        {
            InitializeComponent();
            // Non-numeric codes count as 0: "000041", "000105", "AB12CD" give 41, 105, 0, so "106"
            // is offered; with no codes DefaultIfEmpty makes it "1". Six characters parse to at
            // most 999999, so the +1 cannot overflow.
            var taken = _dbManager.ProductDb.GetCodesListByCodeLength(ShortCodeLength)
                .Select(x => { int number; return int.TryParse(x, out number) ? number : 0; });
            txtBoxCode.Text = (taken.DefaultIfEmpty(0).Max() + 1).ToString();
        }

        public string NewProductCode { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var code = txtBoxCode.Text.Trim();
            if (code.Length == 0 || _dbManager.ProductDb.CheckIfCodeExists(code))
            {
                MessageBox.Show("Kod: " + code + " jest pusty lub ma go już inny produkt!");
                return;
            }
            NewProductCode = code;
            DialogResult = DialogResult.OK;
        }

        #region Component Designer generated code

        private Label label1;
        private TextBox txtBoxCode;
        private Button btnOk;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtBoxCode = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 23);
            this.label1.Text = "Nowy kod:";
            // 
            // txtBoxCode
            // 
            this.txtBoxCode.Location = new Point(118, 12);
            this.txtBoxCode.Name = "txtBoxCode";
            this.txtBoxCode.Size = new Size(180, 23);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(142, 50);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 28);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(223, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.Text = "Anuluj";
            // 
            // CreateCode
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(310, 90);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBoxCode);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateCode";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Utwórz kod produktu";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
