/*
 * Shows any object in a property grid under a given title. The grid writes edits straight into
 * that object, so Cancel only tells the caller not to save; OK and Cancel just set DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Inwentaryzator.WinFormsGUI.Dialogs
{
    /// <summary>
    /// Settings edited in place in a property grid; OK keeps the edit, the caller saves it.
    /// </summary>
    public class PropertyGridForm : Form
    {
        public PropertyGridForm(string title, object settings)
        {
            InitializeComponent();
            Text = title;
            propertyGrid.SelectedObject = settings;
        }

        #region Component Designer generated code

        private PropertyGrid propertyGrid;
        private FlowLayoutPanel panelButtons;
        private Button btnOk;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.propertyGrid = new PropertyGrid();
            this.panelButtons = new FlowLayoutPanel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Controls.Add(this.btnOk);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelButtons.Height = 36;
            this.panelButtons.Name = "panelButtons";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "Zapisz";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Anuluj";
            // 
            // PropertyGridForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(440, 480);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "PropertyGridForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
