/*
 * Collects seven request fields and either sends them through the licence manager or saves them to
 * a chosen file, then shows the returned message. The static Send and Save take the values in
 * FieldNames order and turn the manager's bool into a Polish message, so they can run without the
 * form. The buttons feed them the trimmed text box values.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inwentaryzator.Logic;
using Inwentaryzator.OnlineLicencing;

namespace Inwentaryzator.WinFormsGUI.Dialogs
{
    /// <summary>
    /// A licence request: sent to the licence server, or saved to a file to be sent another way.
    /// </summary>
    public class LicenseRequestForm : Form
    {
        /// <summary>
        /// The order fixes positions: f[0] is Firma, f[4] Klucz CD, f[6] Nazwisko;
        /// InitializeComponent builds one label and one box per entry, 30 pixels apart, in this
        /// order.
        /// </summary>
        private static readonly string[] FieldNames = { "Firma:", "NIP:", "E-mail:", "Adres:", "Klucz CD:", "Imię:", "Nazwisko:" };

        public LicenseRequestForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends the request (fields in the order of the form) and tells how it went.
        /// </summary>
        public static string Send(params string[] f)
        {
            // Needs at least seven values; fewer throw IndexOutOfRangeException, and extra ones
            // are ignored. On acceptance the current licence status is appended to the message.
            return LicenseManager.Instance.SendLicenseRequest(f[0], f[1], f[2], f[3], f[4], f[5], f[6], Helpers.AppVersion)
                ? "Żądanie licencji zostało przyjęte. Stan licencji: " + LicenseManager.Instance.LicenseStatusGetter
                : "Żądanie licencji nie zostało przyjęte (odmowa lub brak połączenia z serwerem licencji).";
        }

        /// <summary>
        /// Saves the request (fields in the order of the form) to the file and tells how it went.
        /// </summary>
        public static string Save(string fileName, params string[] f)
        {
            return LicenseManager.Instance.SaveLicenseRequest(fileName, f[0], f[1], f[2], f[3], f[4], f[5], f[6], Helpers.AppVersion)
                ? "Żądanie licencji zapisano w pliku: " + fileName
                : "Nie udało się zapisać żądania licencji.";
        }

        /// <summary>
        /// Read on each click, so edits made after an earlier send or save are picked up.
        /// </summary>
        private string[] Values => textBoxes.Select(x => x.Text.Trim()).ToArray();

        private void btnSend_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, Send(Values), Text);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Żądanie licencji (*.txt)|*.txt|Wszystkie pliki (*.*)|*.*" })
            {
                // Cancelling the file dialog does nothing.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    MessageBox.Show(this, Save(dialog.FileName, Values), Text);
            }
        }

        #region Component Designer generated code

        private TextBox[] textBoxes;
        private Button btnSend;
        private Button btnSave;
        private Button btnClose;

        private void InitializeComponent()
        {
            this.textBoxes = new TextBox[FieldNames.Length];
            this.btnSend = new Button();
            this.btnSave = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // one label and text box per field
            // 
            for (int i = 0; i < FieldNames.Length; i++)
            {
                this.Controls.Add(new Label { Location = new Point(12, 15 + 30 * i), Size = new Size(90, 23), Text = FieldNames[i] });
                this.textBoxes[i] = new TextBox { Location = new Point(108, 12 + 30 * i), Size = new Size(260, 23) };
                this.Controls.Add(this.textBoxes[i]);
            }
            // 
            // btnSend
            // 
            this.btnSend.Location = new Point(12, 228);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(110, 27);
            this.btnSend.Text = "Wyślij żądanie";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(128, 228);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(140, 27);
            this.btnSave.Text = "Zapisz do pliku...";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(274, 228);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(94, 27);
            this.btnClose.Text = "Zamknij";
            // 
            // LicenseRequestForm
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(380, 267);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseRequestForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Żądanie licencji";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
