/*
 * A WinForms user control that is the view for inventory counting. The user types a product code
 * or name, the control passes the search to InventoryInputPresenter, and the presenter calls back
 * the State* methods to choose which fields and buttons are active. One action button changes
 * meaning with a private state (find, edit, save), and a second field keeps the state before the
 * latest change so the edit-cancel button knows where to go back to. Product saves parse prices
 * and warehouse amount here, while inventory saves pass raw text to the presenter. Presenter must
 * be set before StateViewOnInit or any handler that calls it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Presenter;
using Inwentaryzator.Presenter.Presenters;
using Inwentaryzator.Presenter.ViewInterfaces;
using Inventories.DataAccess.Entities;
using Inwentaryzator.WinFormsGUI.CustomControls;
using Inwentaryzator.WinFormsGUI.Dialogs;

namespace Inwentaryzator.WinFormsGUI
{
	/// <summary>
	/// UserControl: The View
	/// </summary>
	public class InventoryInputUserControl : UserControl, IInventoryInputView
	{
		/// <summary>
		/// Current meaning of btnProductAction, read by its click handler and the Enter-key
		/// handler. Until StateViewOnInit runs it holds FindProduct, the enum's default value.
		/// </summary>
		private ProductButtonActionState _productActionState;
		/// <summary>
		/// The state held before the latest SetNewProductButtonActionState call. Only
		/// btnCancelEdit_Click reads it.
		/// </summary>
		private ProductButtonActionState _productActionStatePrevious;

		public InventoryInputUserControl()
		{
			InitializeComponent();

			// Overrides the designer size of 654x352. StateViewOnInit later docks the control to
			// fill its parent anyway.
			Height = 435;
			Width = 874;


            // Subscribed after InitializeComponent, because txtBoxProductName is created there and
            // would still be null before it.
            txtBoxProductName.NameSelected += TxtBoxProductName_NameSelected;
		}

        void TxtBoxProductName_NameSelected(object sender, EventArgs e)
        {
            // Fills the code only when none was typed, so a name pick never overwrites an entered
            // code.
            if (txtBoxProductName.SelectedItem != null
                && string.IsNullOrEmpty(txtBoxProductCode.Text))
            {
                // The stored code is trimmed before it is put in the box, so surrounding spaces do
                // not reach the search.
                txtBoxProductCode.Text = txtBoxProductName.SelectedItem.Code.Trim();
            }
        }

		/// <summary>
		/// Also assigned through SetPresenter. Most state methods and button handlers dereference
		/// it without a null check.
		/// </summary>
		public InventoryInputPresenter Presenter { get; set; }

        /// <summary>
        /// The default argument hides the second price. The same flag goes to the name box through
        /// ShowUnitPrice2, so its suggestions follow the visible fields.
        /// </summary>
        private void SetControlsPrice2Visible(bool visible = false)
        {
            // label10 and label8 are the "Cena 2:" caption and the currency label next to the
            // second price.
            label10.Visible = visible;
            label8.Visible = visible;
            txtBoxUnitPrice2.Visible = visible;
            txtBoxProductName.ShowUnitPrice2 = visible;
        }


		#region IInventoryInputView Members

        /// <summary>
        /// Full reset used on start and by StateOnInputProductCode. Price 2 and warehouse
        /// visibility come from the presenter's settings before the controls are reset.
        /// </summary>
        public void StateViewOnInit()
        {
            SetControlsPrice2Visible(Presenter.GetCustomPrice2Settings());
            SetShowWarehouseAmount(Presenter.GetCustomWarehouseSettings());

            Dock = DockStyle.Fill;
            // Moves to FindProduct. The state being left becomes the previous state.
            SetNewProductButtonActionState(ProductButtonActionState.FindProduct);
            comboBoxProductUnit.Enabled = false;
            // DisplayMember and ValueMember must be set before SelectedValue, because the default
            // unit is matched by ShortName.
            comboBoxProductUnit.DataSource = Presenter.UnitTable;
            comboBoxProductUnit.DisplayMember = "ShortName";
            comboBoxProductUnit.ValueMember = "ShortName";
            // The presenter's default unit is selected by its ShortName, which is the ValueMember
            // set above.
            comboBoxProductUnit.SelectedValue = Presenter.DefaultUnitShortName();

            txtBoxProductCode.Enabled = true;
            txtBoxProductCode.Text = "";
            // Focus starts in the code box, the first field of a new search.
            txtBoxProductCode.Focus();

            txtBoxProductName.Enabled = true;
            txtBoxProductName.Text = "";

            // Passes the lookup as a delegate, so the name box queries the presenter for each
            // partial name.
            txtBoxProductName.SourceData =  Presenter.GetProductsListByPartialName;

            txtBoxWhAmount.Enabled = false;
            txtBoxWhAmount.Text = "0";

            // The button stays disabled until a change to the code box text fires TextChanged. A
            // name-only search can still start with Enter through the KeyPress handler.
            btnProductAction.Enabled = false;
            btnProductAction.Text = "Szukaj produktu";
            btnCancel.Enabled = true;
            btnCancelEdit.Visible = false;
            groupBoxInventoryCount.Enabled = false;
            lblCountedAmount.Text = "0";
            txtBoxAmountCounted.Text = "0";
            txtBoxUnitPrice.Text = "0";
            txtBoxUnitPrice2.Text = "0";
        }

		public void SetPresenter(IPresenter presenter)
		{
			// The cast throws if the presenter is not an InventoryInputPresenter.
			Presenter = (InventoryInputPresenter) presenter;
		}

		/// <summary>
		/// Refresh and Update repaint the disabled controls now, before control returns to the
		/// message loop, so they show as locked during the lookup.
		/// </summary>
		public void StateOnProductFinding()
		{
            comboBoxProductUnit.Enabled = false;
            txtBoxProductCode.Enabled = false;
            txtBoxWhAmount.Enabled = false;
            txtBoxProductName.Enabled = false;
            btnProductAction.Enabled = false;
            // Cancel is disabled too, so neither the action nor the reset can run until the
            // presenter sets the next state.
            btnCancel.Enabled = false;
            btnCancelEdit.Visible = false;
            groupBoxInventoryCount.Enabled = false;
            Refresh();
            Update();
		}

		/// <summary>
		/// Switching to SaveProductData from FindProduct makes FindProduct the previous state, so
		/// the edit-cancel button resets the view rather than searching again.
		/// </summary>
		public void StateOnAddNewProduct()
		{
            SetNewProductButtonActionState(ProductButtonActionState.SaveProductData);
            comboBoxProductUnit.Enabled = true;
            comboBoxProductUnit.DataSource = Presenter.UnitTable;

            comboBoxProductUnit.DisplayMember = "ShortName";
            comboBoxProductUnit.ValueMember = "ShortName";
            comboBoxProductUnit.SelectedValue = Presenter.DefaultUnitShortName();

            // The code box is locked but keeps the searched code, which the save later sends to
            // the presenter.
            txtBoxProductCode.Enabled = false;
            txtBoxWhAmount.Enabled = true;
            txtBoxProductName.Enabled = true;
            // The name is cleared so a new one can be typed for the product.
            txtBoxProductName.Text = "";
            btnProductAction.Enabled = true;
            btnProductAction.Text = "Zapisz";
            btnCancel.Enabled = true;
            btnCancelEdit.Visible = true;
            groupBoxInventoryCount.Enabled = false;
            lblCountedAmount.Text = "0";
            txtBoxAmountCounted.Text = "0";
            txtBoxUnitPrice.Text = "0";
            txtBoxUnitPrice2.Text = "0";
            txtBoxProductName.Focus();
		}

        /// <summary>
        /// Nullable values come from the found record. The unit is matched by Id in UnitTable and
        /// then selected by its ShortName, and the state becomes EditProduct so the action button
        /// offers editing.
        /// </summary>
        public void StateOnProductFound(string productName, int unitId, double? unitPrice, double? unitPrice2, double? amountCounted, double? warehouseAmount)
		{
            SetNewProductButtonActionState(ProductButtonActionState.EditProduct);
            comboBoxProductUnit.Enabled = false;
            comboBoxProductUnit.DataSource = Presenter.UnitTable;
            comboBoxProductUnit.DisplayMember = "ShortName";
            comboBoxProductUnit.ValueMember = "ShortName";

            // A unit id missing from UnitTable falls back to the default unit instead of leaving
            // the combo unselected.
            var foundUnit = Presenter.UnitTable.FirstOrDefault(x => x.Id == unitId);
            comboBoxProductUnit.SelectedValue = foundUnit != null ? foundUnit.ShortName : Presenter.DefaultUnitShortName();
            txtBoxProductCode.Enabled = false;

            txtBoxWhAmount.Enabled = false;
            txtBoxProductName.Enabled = false;
            txtBoxProductName.Text = productName;
            btnProductAction.Text = "Edytuj";
            btnProductAction.Enabled = true;
            btnCancel.Enabled = true;
            btnCancelEdit.Visible = false;
            groupBoxInventoryCount.Enabled = true;

            // A null amount leaves the label showing its previous value rather than 0.
            if (amountCounted != null)
                lblCountedAmount.Text = amountCounted?.ToString() ?? "0.0";
            
            // A null price shows "0.0". Other values use double.ToString with the current culture,
            // which matches the culture-based TryParse used on save.
            txtBoxUnitPrice.Text = unitPrice?.ToString() ?? "0.0";
            txtBoxUnitPrice2.Text = unitPrice2?.ToString() ?? "0.0";

            // A null warehouse amount likewise keeps the box's previous text.
            if(warehouseAmount.HasValue)
                txtBoxWhAmount.Text = warehouseAmount?.ToString() ?? "0";

            // Focus goes to the counted-amount box, ready for the next entry.
            txtBoxAmountCounted.Focus();
		}

		/// <summary>
		/// Returns true only for Yes. Any other result counts as No.
		/// </summary>
		public bool ShowConfirmationMessageOnProductNotFound(string productCode)
		{
			return MessageBox.Show("Produkt: " + productCode + " nie został odnaleziony!\n\n Czy dodać nowy produkt?", "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000) == DialogResult.Yes;
		}

		/// <summary>
		/// Runs the full reset, which also reads the price 2 and warehouse settings again from the
		/// presenter.
		/// </summary>
		public void StateOnInputProductCode()
		{
            StateViewOnInit();
		}

		public void StateOnEditProduct()
		{
            // Fields are not reset here, so the found name, unit and amounts stay in place for
            // editing.
            SetNewProductButtonActionState(ProductButtonActionState.SaveProductData);
            comboBoxProductUnit.Enabled = true;
            txtBoxProductCode.Enabled = false;
            txtBoxWhAmount.Enabled = true;
            txtBoxProductName.Enabled = true;
            btnProductAction.Enabled = true;
            btnProductAction.Text = "Zapisz";
            btnCancel.Enabled = true;
            btnCancelEdit.Visible = true;
            groupBoxInventoryCount.Enabled = false;
		}

		/// <summary>
		/// Shows the chooser modally with this control as owner. The result is read inside the
		/// using, before the form is disposed.
		/// </summary>
		public InventoryVdc ShowChooseInventoryUnitPrice(ProductInventoryVDC productInventoryVdc)
		{
		    using (var popupSelectProductInventoryForm = new ChooseInventoryRecordForm())
		    {
		        popupSelectProductInventoryForm.InitData(productInventoryVdc);
		        popupSelectProductInventoryForm.ShowDialog(this);

                return popupSelectProductInventoryForm.GetSelectedUnitPrice();
		    }
		}

        /// <summary>
        /// Same flow as the overload above, filled from a list of records instead of one product's
        /// data.
        /// </summary>
        public InventoryVdc ShowChooseInventoryUnitPrice(List<InventoryRecordVdc> inventoryRecordVdcList)
        {
            using (var popupSelectProductInventoryForm = new ChooseInventoryRecordForm())
            {
                popupSelectProductInventoryForm.InitData(inventoryRecordVdcList);
                popupSelectProductInventoryForm.ShowDialog(this);

                return popupSelectProductInventoryForm.GetSelectedUnitPrice();
            }
        }

		/// <summary>
		/// Kept for the view interface. Visibility is handled by the shared helper.
		/// </summary>
		public void SetShowValue2(bool showValue2)
		{
            SetControlsPrice2Visible(showValue2);
		}

		/// <summary>
		/// Writing the new code into the box fires TextChanged, which enables btnProductAction.
		/// </summary>
		public void CreateProductByName(string name)
		{
            using (var newFormCreateCode = new CreateCode())
            {
                // The code box changes only when the dialog returns OK. Cancelling keeps the current
                // text.
                if (newFormCreateCode.ShowDialog() == DialogResult.OK)
                {
                    txtBoxProductCode.Text = newFormCreateCode.NewProductCode;
                }
            }
		}

		/// <summary>
		/// Shows both names so the user can compare the typed name with the stored one.
		/// </summary>
		public void ShowMessageOnInconsistentNames(string code, string firstProductName, string name)
		{
            MessageBox.Show("Dla produktu o kodzie: " + code + "\nStwierdzono niespójność nazw\n\nNazwa wprowadzona: " + name + "\n\nNazwa w bazie: " + firstProductName, "Błąd spójności nazw");
		}

		public void SetShowWarehouseAmount(bool showWarehouseAmount)
		{
			// This affects visibility only. The warehouse text is still sent with each inventory
			// save.
			txtBoxWhAmount.Visible = showWarehouseAmount;
            label11.Visible = showWarehouseAmount;
		}

        public void ShowInfoAboutFindingProductNameInCentralBase(string productCode)
        {
            MessageBox.Show("Produkt: " + productCode + " został odnaleziony w centralnej bazie!");
        }


        /// <summary>
        /// Works like StateOnAddNewProduct, except that the name comes from the central base and
        /// the warehouse box is reset to "0". From FindProduct the previous state stays
        /// FindProduct, so the edit-cancel button resets the view.
        /// </summary>
        public void StateOnProductFoundInCentralBase(string productName)
        {
            SetNewProductButtonActionState(ProductButtonActionState.SaveProductData);
            comboBoxProductUnit.Enabled = true;
            comboBoxProductUnit.DataSource = Presenter.UnitTable;
            comboBoxProductUnit.DisplayMember = "ShortName";
            comboBoxProductUnit.ValueMember = "ShortName";
            comboBoxProductUnit.SelectedValue = Presenter.DefaultUnitShortName();
            txtBoxProductCode.Enabled = false;

            txtBoxWhAmount.Enabled = true;
            txtBoxWhAmount.Text = "0";
            txtBoxProductName.Enabled = true;
            txtBoxProductName.Text = productName;
            btnProductAction.Text = "Zapisz";
            btnProductAction.Enabled = true;
            btnCancel.Enabled = true;
            btnCancelEdit.Visible = true;
            groupBoxInventoryCount.Enabled = false;
            lblCountedAmount.Text = "0";
            txtBoxAmountCounted.Text = "0";
            txtBoxUnitPrice.Text = "0";
            txtBoxUnitPrice2.Text = "0";
            txtBoxProductName.Focus();
        }

        #endregion

		#region IView Members

		public void StateOnCancelEdit()
		{
			// Searches again with the current box contents, which include any name typed during
			// the edit.
			CheckIfCodeOrAndName();
		}

		/// <summary>
		/// The reset is left to the presenter rather than done on the controls here.
		/// </summary>
		public void StateOnCancelAddNewProduct()
		{
			Presenter.ResetView();
		}

		public void ShowInfoAboutWrongInputNumber(string unitPrice, string amountCounted)
		{
			MessageBox.Show("Błędnie wprowadzona ilość lub cena jednostkowa." + "\nSprawdź i popraw.");
		}

        public void StateViewOnDemoVersion()
        {
            // Disabling the outer group box disables every input on the screen.
            groupBoxView.Enabled = false;
        }

        public void ShowInfoAboutReachedLimitDemoVersion()
        {
            MessageBox.Show("Uwaga! Limit próbnej wersji demo został osiągnięty!");
        }

        #endregion

		#region Buttons / TextBoxes events

		/// <summary>
		/// Also wired to txtBoxWhAmount.TextChanged, but only the code box decides whether the
		/// action button is enabled.
		/// </summary>
		private void txtBoxProductCode_TextChanged(object sender, EventArgs e)
		{
			// Only an exact empty string disables the button. A code made only of spaces still
			// enables it.
			if (txtBoxProductCode.Text != "")
				btnProductAction.Enabled = true;
			else
				btnProductAction.Enabled = false;
		}

		/// <summary>
		/// Each state matches a button caption set by the State* methods: "Szukaj produktu",
		/// "Edytuj" and "Zapisz".
		/// </summary>
		private enum ProductButtonActionState
		{
			FindProduct,
			EditProduct,
			SaveProductData
		}

		private void btnProductAction_Click(object sender, EventArgs e)
		{
			switch (_productActionState)
			{
				case ProductButtonActionState.FindProduct:
					CheckIfCodeOrAndName();
					break;
				case ProductButtonActionState.EditProduct:
					// The presenter handles the switch to editing; the controls are not changed
					// here.
					Presenter.EnableEditProduct();
					break;
				case ProductButtonActionState.SaveProductData:

                    // A unit must be selected. SelectedItem is cast to Unit and its ShortName is
                    // read directly, so UnitTable items must be Unit instances.
                    var selectedUnit = (Unit) comboBoxProductUnit.SelectedItem;
                    double unitPrice;
                    // TryParse uses the current culture and leaves 0 when parsing fails. For
                    // example, "12,5" parses to 12.5 under a Polish culture, while "abc" is saved
                    // as 0.
                    double.TryParse(txtBoxUnitPrice.Text, out unitPrice);
                    double unitPrice2;
                    double.TryParse(txtBoxUnitPrice2.Text, out unitPrice2);
                    double warehouseAmount;
                    double.TryParse(txtBoxWhAmount.Text, out warehouseAmount);
                    // The code comes from the locked code box, which still holds the searched or
                    // generated code.
                    Presenter.SaveProductData(txtBoxProductCode.Text, txtBoxProductName.Text, selectedUnit.ShortName, unitPrice, unitPrice2, warehouseAmount);
					break;
			}
		}

		/// <summary>
		/// Same reset path as cancelling an add of a new product.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Presenter.ResetView();
		}

		private void btnSaveInventory_Click(object sender, EventArgs e)
		{
			// Unlike the product save, the counted amount and prices go to the presenter as raw
			// text, so their parsing and validation happen there.
			Presenter.SaveInventory(txtBoxProductCode.Text, txtBoxAmountCounted.Text, txtBoxUnitPrice.Text, txtBoxUnitPrice2.Text, txtBoxWhAmount.Text);
		}

		//Enter key pressed
		private void txtBoxProductCode_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Also wired to the name and warehouse boxes. Enter acts only while searching. With
			// both code and name blank it just moves focus. Otherwise it runs the search. Handled
			// stops the key from reaching the box.
			if (_productActionState == ProductButtonActionState.FindProduct && e.KeyChar == (char)Keys.Enter)
			{
			    // Blank means blank by IsNullEmptyWhite, so a box holding only spaces also counts
			    // as empty here.
			    if (txtBoxProductCode.Text.IsNullEmptyWhite() && txtBoxProductName.Text.IsNullEmptyWhite())
			    {
			        // SendKeys sends Tab to the active control, which moves focus to the next tab
			        // stop.
			        SendKeys.Send("{TAB}");
			    }
			    else
			    {
			        CheckIfCodeOrAndName();
			    }

			    e.Handled = true;
			} 
		} 

		/// <summary>
		/// Both texts are passed as typed, and either may be empty. The presenter decides whether
		/// to search by code, by name or by both.
		/// </summary>
		private void CheckIfCodeOrAndName()
		{
			Presenter.FindProductByCodeAndName(txtBoxProductCode.Text, txtBoxProductName.Text);
		}

		/// <summary>
		/// Wired to the price boxes, the counted-amount box and the unit combo, so Enter moves
		/// through them like Tab.
		/// </summary>
		private void onKeyPressEnter_GoToNextTabIndex(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				// Handled is set before SendKeys so the Enter itself is not processed by the box.
				e.Handled = true;
                SendKeys.Send("{TAB}");
				return;
			}
		}

		private void btnCancelEdit_Click(object sender, EventArgs e)
		{
			// The state before the switch to SaveProductData decides where cancel goes. From
			// FindProduct (new or central-base product) the view resets. From EditProduct the
			// product is looked up again. A previous state of SaveProductData throws.
			switch (_productActionStatePrevious)
			{
				case ProductButtonActionState.FindProduct:
					StateOnCancelAddNewProduct();
					break;
				case ProductButtonActionState.EditProduct:
					StateOnCancelEdit();
					break;
                case ProductButtonActionState.SaveProductData:
					// With the shown transitions this case means two saves in a row without a
					// search or edit state in between.
					throw new Exception("error productActionState_Prevoius");
			}
		}

		//zmiana descporytora wcześniejszego stanu z nowym
		private void SetNewProductButtonActionState(ProductButtonActionState newState)
		{
			// Copy the old state before overwriting it, because btnCancelEdit_Click reads it.
			// Setting a new state twice in a row loses the earlier one.
			_productActionStatePrevious = _productActionState;
			_productActionState = newState;
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Stays null unless designer components are added. Dispose checks it before use.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Outer container for every input. StateViewOnInDemoVersion disables it as a whole.
		/// </summary>
		private GroupBox groupBoxView;
		/// <summary>
		/// Holds the counted amount, prices, save and cancel. Its children, btnCancel included,
		/// respond only while this group is enabled, which StateOnProductFound does.
		/// </summary>
		private GroupBox groupBoxInventoryCount;
		private Button btnSaveInventory;
		private Label label4;
		private TextBox txtBoxAmountCounted;
		private Label label5;
		private Label label1;
		/// <summary>
		/// Holds the code, warehouse amount, unit, the action button and the edit-cancel button.
		/// </summary>
		private GroupBox groupBox2;
		private Button btnProductAction;
		private Label label2;
		private TextBox txtBoxProductCode;
		/// <summary>
		/// Custom box whose SourceData, ShowUnitPrice2, SelectedItem and NameSelected this control
		/// uses.
		/// </summary>
		private AutoCompleteProductNamesTextBox txtBoxProductName;
		private Label label3;
		private Label lblCountedAmount;
		private Label label9;
		private ComboBox comboBoxProductUnit;
		private TextBox txtBoxUnitPrice;
		private Label label7;
		private Label label6;
		private Button btnCancel;
		private Button btnCancelEdit;
		private TextBox txtBoxUnitPrice2;
		private Label label8;
		private Label label10;
		private Label label11;
		private TextBox txtBoxWhAmount;

		protected override void Dispose(bool disposing)
		{
			// Child controls in Controls are disposed by base.Dispose. Only the components
			// container is handled here.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires the shared handlers: the code, name and warehouse boxes share
		/// the Enter-search KeyPress handler, and the code and warehouse boxes share the
		/// TextChanged handler. Changing this wiring changes how the screen behaves.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxView = new GroupBox();
			this.txtBoxProductName = new AutoCompleteProductNamesTextBox();
			this.groupBoxInventoryCount = new GroupBox();
			this.btnCancel = new Button();
			this.txtBoxUnitPrice2 = new TextBox();
			this.label8 = new Label();
			this.txtBoxUnitPrice = new TextBox();
			this.label7 = new Label();
			this.label10 = new Label();
			this.label6 = new Label();
			this.lblCountedAmount = new Label();
			this.btnSaveInventory = new Button();
			this.label4 = new Label();
			this.txtBoxAmountCounted = new TextBox();
			this.label5 = new Label();
			this.label1 = new Label();
			this.groupBox2 = new GroupBox();
			this.btnCancelEdit = new Button();
			this.comboBoxProductUnit = new ComboBox();
			this.label9 = new Label();
			this.btnProductAction = new Button();
			this.label2 = new Label();
			this.txtBoxProductCode = new TextBox();
			this.label3 = new Label();
			this.txtBoxWhAmount = new TextBox();
			this.label11 = new Label();
			this.groupBoxView.SuspendLayout();
			this.groupBoxInventoryCount.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxView
			// 
			this.groupBoxView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBoxView.Controls.Add(this.txtBoxProductName);
			this.groupBoxView.Controls.Add(this.groupBoxInventoryCount);
			this.groupBoxView.Controls.Add(this.label1);
			this.groupBoxView.Controls.Add(this.groupBox2);
			this.groupBoxView.Location = new Point(5, -1);
			this.groupBoxView.Margin = new Padding(2);
			this.groupBoxView.Name = "groupBoxView";
			this.groupBoxView.Padding = new Padding(2);
			this.groupBoxView.Size = new Size(636, 349);
			this.groupBoxView.TabIndex = 0;
			this.groupBoxView.TabStop = false;
			// 
			// txtBoxProductName
			// 
			this.txtBoxProductName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtBoxProductName.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxProductName.Location = new Point(203, 86);
			this.txtBoxProductName.Margin = new Padding(2);
			this.txtBoxProductName.Name = "txtBoxProductName";
			this.txtBoxProductName.ShowUnitPrice2 = false;
			this.txtBoxProductName.Size = new Size(410, 28);
			this.txtBoxProductName.TabIndex = 1;
			this.txtBoxProductName.TextAlign = HorizontalAlignment.Center;
			this.txtBoxProductName.KeyPress += new KeyPressEventHandler(this.txtBoxProductCode_KeyPress);
			// 
			// groupBoxInventoryCount
			// 
			this.groupBoxInventoryCount.Anchor = AnchorStyles.Top;
			this.groupBoxInventoryCount.Controls.Add(this.btnCancel);
			this.groupBoxInventoryCount.Controls.Add(this.txtBoxUnitPrice2);
			this.groupBoxInventoryCount.Controls.Add(this.label8);
			this.groupBoxInventoryCount.Controls.Add(this.txtBoxUnitPrice);
			this.groupBoxInventoryCount.Controls.Add(this.label7);
			this.groupBoxInventoryCount.Controls.Add(this.label10);
			this.groupBoxInventoryCount.Controls.Add(this.label6);
			this.groupBoxInventoryCount.Controls.Add(this.lblCountedAmount);
			this.groupBoxInventoryCount.Controls.Add(this.btnSaveInventory);
			this.groupBoxInventoryCount.Controls.Add(this.label4);
			this.groupBoxInventoryCount.Controls.Add(this.txtBoxAmountCounted);
			this.groupBoxInventoryCount.Controls.Add(this.label5);
			this.groupBoxInventoryCount.Enabled = false;
			this.groupBoxInventoryCount.Location = new Point(9, 183);
			this.groupBoxInventoryCount.Margin = new Padding(2);
			this.groupBoxInventoryCount.Name = "groupBoxInventoryCount";
			this.groupBoxInventoryCount.Padding = new Padding(2);
			this.groupBoxInventoryCount.Size = new Size(620, 158);
			this.groupBoxInventoryCount.TabIndex = 1;
			this.groupBoxInventoryCount.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.btnCancel.Location = new Point(461, 58);
			this.btnCancel.Margin = new Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(141, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Anuluj";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// txtBoxUnitPrice2
			// 
			this.txtBoxUnitPrice2.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxUnitPrice2.Location = new Point(452, 18);
			this.txtBoxUnitPrice2.Margin = new Padding(2);
			this.txtBoxUnitPrice2.Name = "txtBoxUnitPrice2";
			this.txtBoxUnitPrice2.Size = new Size(94, 28);
			this.txtBoxUnitPrice2.TabIndex = 2;
			this.txtBoxUnitPrice2.Text = "0";
			this.txtBoxUnitPrice2.TextAlign = HorizontalAlignment.Right;
			this.txtBoxUnitPrice2.KeyPress += new KeyPressEventHandler(this.onKeyPressEnter_GoToNextTabIndex);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.label8.Location = new Point(550, 21);
			this.label8.Margin = new Padding(2, 0, 2, 0);
			this.label8.Name = "label8";
			this.label8.Size = new Size(27, 24);
			this.label8.TabIndex = 8;
			this.label8.Tag = "";
			this.label8.Text = "zł";
			// 
			// txtBoxUnitPrice
			// 
			this.txtBoxUnitPrice.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxUnitPrice.Location = new Point(193, 18);
			this.txtBoxUnitPrice.Margin = new Padding(2);
			this.txtBoxUnitPrice.Name = "txtBoxUnitPrice";
			this.txtBoxUnitPrice.Size = new Size(94, 28);
			this.txtBoxUnitPrice.TabIndex = 1;
			this.txtBoxUnitPrice.Text = "0";
			this.txtBoxUnitPrice.TextAlign = HorizontalAlignment.Right;
			this.txtBoxUnitPrice.KeyPress += new KeyPressEventHandler(this.onKeyPressEnter_GoToNextTabIndex);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.label7.Location = new Point(291, 21);
			this.label7.Margin = new Padding(2, 0, 2, 0);
			this.label7.Name = "label7";
			this.label7.Size = new Size(27, 24);
			this.label7.TabIndex = 8;
			this.label7.Tag = "";
			this.label7.Text = "zł";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.label10.Location = new Point(384, 23);
			this.label10.Margin = new Padding(2, 0, 2, 0);
			this.label10.Name = "label10";
			this.label10.Size = new Size(64, 20);
			this.label10.TabIndex = 7;
			this.label10.Tag = "";
			this.label10.Text = "Cena 2:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.label6.Location = new Point(4, 23);
			this.label6.Margin = new Padding(2, 0, 2, 0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(144, 20);
			this.label6.TabIndex = 7;
			this.label6.Tag = "";
			this.label6.Text = "Cena jednostkowa:";
			// 
			// lblCountedAmount
			// 
			this.lblCountedAmount.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.lblCountedAmount.Location = new Point(172, 57);
			this.lblCountedAmount.Margin = new Padding(2, 0, 2, 0);
			this.lblCountedAmount.Name = "lblCountedAmount";
			this.lblCountedAmount.Size = new Size(271, 38);
			this.lblCountedAmount.TabIndex = 5;
			this.lblCountedAmount.Tag = "";
			this.lblCountedAmount.Text = "0";
			this.lblCountedAmount.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btnSaveInventory
			// 
			this.btnSaveInventory.Font = new Font("Microsoft Sans Serif", 19.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.btnSaveInventory.Location = new Point(461, 98);
			this.btnSaveInventory.Margin = new Padding(2);
			this.btnSaveInventory.Name = "btnSaveInventory";
			this.btnSaveInventory.Size = new Size(141, 46);
			this.btnSaveInventory.TabIndex = 3;
			this.btnSaveInventory.Text = "ZAPISZ";
			this.btnSaveInventory.UseVisualStyleBackColor = true;
			this.btnSaveInventory.Click += new EventHandler(this.btnSaveInventory_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.label4.Location = new Point(4, 63);
			this.label4.Margin = new Padding(2, 0, 2, 0);
			this.label4.Name = "label4";
			this.label4.Size = new Size(139, 24);
			this.label4.TabIndex = 4;
			this.label4.Tag = "";
			this.label4.Text = "Ilość policzona:";
			// 
			// txtBoxAmountCounted
			// 
			this.txtBoxAmountCounted.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxAmountCounted.Location = new Point(305, 98);
			this.txtBoxAmountCounted.Margin = new Padding(2);
			this.txtBoxAmountCounted.Name = "txtBoxAmountCounted";
			this.txtBoxAmountCounted.Size = new Size(139, 44);
			this.txtBoxAmountCounted.TabIndex = 0;
			this.txtBoxAmountCounted.Text = "0";
			this.txtBoxAmountCounted.TextAlign = HorizontalAlignment.Center;
			this.txtBoxAmountCounted.KeyPress += new KeyPressEventHandler(this.onKeyPressEnter_GoToNextTabIndex);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Microsoft Sans Serif", 16.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label5.Location = new Point(3, 106);
			this.label5.Margin = new Padding(2, 0, 2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new Size(290, 26);
			this.label5.TabIndex = 6;
			this.label5.Tag = "";
			this.label5.Text = "Dodaj do ilości policzonej:";
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Top;
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 19.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new Point(221, 15);
			this.label1.Margin = new Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(218, 31);
			this.label1.TabIndex = 2;
			this.label1.Text = "Wprowadź ilość";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox2.Controls.Add(this.btnCancelEdit);
			this.groupBox2.Controls.Add(this.comboBoxProductUnit);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.btnProductAction);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.txtBoxWhAmount);
			this.groupBox2.Controls.Add(this.txtBoxProductCode);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Location = new Point(9, 54);
			this.groupBox2.Margin = new Padding(2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new Padding(2);
			this.groupBox2.Size = new Size(620, 125);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// btnCancelEdit
			// 
			this.btnCancelEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancelEdit.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.btnCancelEdit.Location = new Point(346, 84);
			this.btnCancelEdit.Margin = new Padding(2);
			this.btnCancelEdit.Name = "btnCancelEdit";
			this.btnCancelEdit.Size = new Size(88, 28);
			this.btnCancelEdit.TabIndex = 4;
			this.btnCancelEdit.Text = "Anuluj";
			this.btnCancelEdit.UseVisualStyleBackColor = true;
			this.btnCancelEdit.Visible = false;
			this.btnCancelEdit.Click += new EventHandler(this.btnCancelEdit_Click);
			// 
			// comboBoxProductUnit
			// 
			this.comboBoxProductUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxProductUnit.Enabled = false;
			this.comboBoxProductUnit.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.comboBoxProductUnit.Location = new Point(194, 84);
			this.comboBoxProductUnit.Margin = new Padding(2);
			this.comboBoxProductUnit.Name = "comboBoxProductUnit";
			this.comboBoxProductUnit.Size = new Size(68, 30);
			this.comboBoxProductUnit.TabIndex = 3;
			this.comboBoxProductUnit.KeyPress += new KeyPressEventHandler(this.onKeyPressEnter_GoToNextTabIndex);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label9.Location = new Point(190, 66);
			this.label9.Margin = new Padding(2, 0, 2, 0);
			this.label9.Name = "label9";
			this.label9.Size = new Size(82, 17);
			this.label9.TabIndex = 6;
			this.label9.Tag = "";
			this.label9.Text = "Jednostka";
			// 
			// btnProductAction
			// 
			this.btnProductAction.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnProductAction.Enabled = false;
			this.btnProductAction.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.btnProductAction.Location = new Point(452, 84);
			this.btnProductAction.Margin = new Padding(2);
			this.btnProductAction.Name = "btnProductAction";
			this.btnProductAction.Size = new Size(150, 28);
			this.btnProductAction.TabIndex = 2;
			this.btnProductAction.Text = "Szukaj produktu";
			this.btnProductAction.UseVisualStyleBackColor = true;
			this.btnProductAction.Click += new EventHandler(this.btnProductAction_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label2.Location = new Point(4, 14);
			this.label2.Margin = new Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(105, 17);
			this.label2.TabIndex = 5;
			this.label2.Tag = "";
			this.label2.Text = "Kod produktu";
			// 
			// txtBoxProductCode
			// 
			this.txtBoxProductCode.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxProductCode.Location = new Point(8, 32);
			this.txtBoxProductCode.Margin = new Padding(2);
			this.txtBoxProductCode.Name = "txtBoxProductCode";
			this.txtBoxProductCode.Size = new Size(169, 28);
			this.txtBoxProductCode.TabIndex = 0;
			this.txtBoxProductCode.TextAlign = HorizontalAlignment.Center;
			this.txtBoxProductCode.TextChanged += new EventHandler(this.txtBoxProductCode_TextChanged);
			this.txtBoxProductCode.KeyPress += new KeyPressEventHandler(this.txtBoxProductCode_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label3.Location = new Point(190, 14);
			this.label3.Margin = new Padding(2, 0, 2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new Size(55, 17);
			this.label3.TabIndex = 4;
			this.label3.Tag = "";
			this.label3.Text = "Nazwa";
			// 
			// txtBoxWhAmount
			// 
			this.txtBoxWhAmount.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.txtBoxWhAmount.Location = new Point(8, 84);
			this.txtBoxWhAmount.Margin = new Padding(2);
			this.txtBoxWhAmount.Name = "txtBoxWhAmount";
			this.txtBoxWhAmount.Size = new Size(169, 28);
			this.txtBoxWhAmount.TabIndex = 0;
			this.txtBoxWhAmount.Text = "0";
			this.txtBoxWhAmount.TextAlign = HorizontalAlignment.Center;
			this.txtBoxWhAmount.TextChanged += new EventHandler(this.txtBoxProductCode_TextChanged);
			this.txtBoxWhAmount.KeyPress += new KeyPressEventHandler(this.txtBoxProductCode_KeyPress);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.label11.Location = new Point(4, 66);
			this.label11.Margin = new Padding(2, 0, 2, 0);
			this.label11.Name = "label11";
			this.label11.Size = new Size(119, 17);
			this.label11.TabIndex = 5;
			this.label11.Tag = "";
			this.label11.Text = "Stan magazynu";
			// 
			// InventoryInputUserControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxView);
			this.Margin = new Padding(2);
			this.Name = "InventoryInputUserControl";
			this.Size = new Size(654, 352);
			this.groupBoxView.ResumeLayout(false);
			this.groupBoxView.PerformLayout();
			this.groupBoxInventoryCount.ResumeLayout(false);
			this.groupBoxInventoryCount.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}


}
