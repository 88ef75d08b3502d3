using System;
using System.Drawing;
using System.Windows.Forms;
using Alnefen.Networking.Crypt;
using Inwentaryzator.Data;
using Inwentaryzator.Logic;
using Inwentaryzator.Logic.LicenseService;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.OnlineLicencing;
using Inwentaryzator.Presenter.Presenters;

namespace Inwentaryzator.WinFormsGUI
{
    /// <summary>
    /// The main window: the count input above the count list.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly DBManager _dbManager = DBManager.Instance;

        public MainForm()
        {
            InitializeComponent();
            InitializeMenu();

            JoinTrialToDatabase(_dbManager);

            // Init comes before CheckLicense, which relies on its address, name and key storage.
            LicenseManager.Instance.Init(Helpers.UrlCenralDatabase, "Inwentaryzator", Helpers.AppVersion, new LicenseKeyDbStorage());
            try
            {
                LicenseManager.Instance.CheckLicense();
            }
            catch (Exception ex)
            {
                // A failed check leaves the copy unlicensed.
                LoggerManager.Instance.logAppMainException(ex);
            }
            // Runs whether or not the license check threw.
            DemoLimitManager.Instance.checkFreeEnableAndUpdate();

            InputPresenter = new InventoryInputPresenter(inventoryInputUserControl);
            RecordsPresenter = new InventoryRecordsPresenter(inventoryRecordsUserControl);
            inventoryInputUserControl.StateViewOnInit();
            inventoryRecordsUserControl.StateViewOnInit();
            // Comes after StateViewOnInit so the demo state overrides the initial one.
            if (DemoLimitManager.Instance.IsDemoVersionActiveAndFreeActionsDisabled)
                inventoryInputUserControl.StateViewOnDemoVersion();

            // Any status but Valid, including one left by a failed check, shows DEMO.
            Text = "Inwentaryzator v. " + Helpers.AppVersion +
                   (LicenseManager.Instance.LicenseStatusGetter == LicenseStatus.Valid ? "" : " - wersja DEMO");
        }

        /// <summary>
        /// Only the trial's verdict opens or closes writing to the count.
        /// </summary>
        public static void JoinTrialToDatabase(DBManager dbManager)
        {
            DemoLimitManager.Instance.onAllowAction += () => dbManager.setAllowActions(new CryptoRijndael().Encrypt("ValidLicenseIsOK"));
            // Passing null closes writing.
            DemoLimitManager.Instance.onDisableAction += () => dbManager.setAllowActions(null);
        }

        public InventoryInputPresenter InputPresenter { get; }

        public InventoryRecordsPresenter RecordsPresenter { get; }

        #region Component Designer generated code

        private SplitContainer splitContainer;
        private InventoryInputUserControl inventoryInputUserControl;
        private InventoryRecordsUserControl inventoryRecordsUserControl;

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.inventoryInputUserControl = new InventoryInputUserControl();
            this.inventoryRecordsUserControl = new InventoryRecordsUserControl();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.inventoryInputUserControl);
            this.splitContainer.Panel2.Controls.Add(this.inventoryRecordsUserControl);
            this.splitContainer.Size = new Size(1060, 900);
            this.splitContainer.SplitterDistance = 360;
            // 
            // MainForm
            // 
            this.ClientSize = new Size(1060, 900);
            this.Controls.Add(this.splitContainer);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Inwentaryzator";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
