/*
 * Runs counting scenarios on the main window: finding products by code or name, adding new ones,
 * counting with prices, editing and deleting list rows, sorting and filtering the list, and
 * reaching the trial limit. Count builds on Find, which resets the input view before typing a
 * code. Most scenarios start from Clear, so both the shared database and the list's own rows are
 * empty. Each step is given its dialog answers, and the assertions compare what steps return with
 * dialog type names or message counts. The trial scenario resets its counter and re-enables the
 * input in finally, because later scenarios reuse the same database and window.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Data;
using Inwentaryzator.OnlineLicencing;
using Inwentaryzator.WinFormsGUI;
using Inwentaryzator.WinFormsGUI.CustomControls;
using Inwentaryzator.WinFormsGUI.Dialogs;
using Microsoft.Win32;
using Xunit;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// The count input and the count list in the program's main window, used through their controls.
    /// </summary>
    [Collection("Central server")]
    public class GuiTests
    {
        private static InventoryInputUserControl Input(MainForm form) => Ui.Get<InventoryInputUserControl>(form, "inventoryInputUserControl");

        private static InventoryRecordsUserControl List(MainForm form) => Ui.Get<InventoryRecordsUserControl>(form, "inventoryRecordsUserControl");

        private static string Text(MainForm form, string box) => Ui.Get<Control>(Input(form), box).Text;

        /// <summary>
        /// Setting Text fires no key events, only a text change.
        /// </summary>
        private static void Type(MainForm form, string box, string text) => Ui.Get<Control>(Input(form), box).Text = text;

        /// <summary>
        /// PerformClick raises Click only when the button can be selected, so a disabled button
        /// does nothing.
        /// </summary>
        private static void Click(Control owner, string button) => Ui.Get<Button>(owner, button).PerformClick();

        /// <summary>
        /// The rows the list shows, in its order.
        /// </summary>
        private static List<DataRowView> Rows(MainForm form) => Ui.Get<BindingSource>(List(form), "_inventoryListBound").Cast<DataRowView>().ToList();

        /// <summary>
        /// ResetView comes first so a product or mode left by an earlier step cannot change the
        /// search; answer is the reply chosen for the search's dialogs.
        /// </summary>
        private static List<string> Find(MainForm form, string code, DialogResult answer = DialogResult.OK)
        {
            Input(form).Presenter.ResetView();
            Type(form, "txtBoxProductCode", code);
            return Ui.Answering(() => Click(Input(form), "btnProductAction"), f => answer);
        }

        /// <summary>
        /// Amounts and prices are typed with a decimal comma: "3,5" is read as 3.5, as the 10.5
        /// value below shows.
        /// </summary>
        private static List<string> Count(MainForm form, string code, string amount, string price)
        {
            Find(form, code);
            Type(form, "txtBoxAmountCounted", amount);
            Type(form, "txtBoxUnitPrice", price);
            return Ui.Answering(() => Click(Input(form), "btnSaveInventory"), f => DialogResult.OK);
        }

        /// <summary>
        /// The list control keeps its own rows, and the database is emptied with events off, so
        /// both must be cleared.
        /// </summary>
        private static void Clear(MainForm form)
        {
            Database.Empty();
            List(form).ClearAllData();
        }

        [Fact]
        public void StartShowsBothScreensWithDefaultUnitsAndTheCopyInTheTrial()
        {
            Ui.Run(form =>
            {
                Assert.True(Input(form).Visible && List(form).Visible);
                // The default unit's short name must be among the units offered.
                Assert.Contains(Input(form).Presenter.UnitTable, x => x.ShortName == Input(form).Presenter.DefaultUnitShortName());
                // Without a valid licence the program runs as a trial, and its title ends with the
                // DEMO marker.
                Assert.NotEqual(LicenseStatus.Valid, LicenseManager.Instance.LicenseStatusGetter);
                Assert.EndsWith("wersja DEMO", form.Text);
            });
        }

        [Fact]
        public void CountingAddsToTheRecordOfTheSamePriceAndASecondPriceIsChosenNextTime()
        {
            Ui.Run(form =>
            {
                Clear(form);
                Database.Product("5907", "Mąka");
                // Two counts at 3,5 merge into one record: amount 2 + 1 = 3, value 3 × 3.5 = 10.5.
                Count(form, "5907", "2", "3,5");
                Count(form, "5907", "1", "3,5");
                Assert.Equal(new[] { 3.0 }, Rows(form).Select(x => (double)x["Amount"]));
                Assert.Equal(10.5, (double)Rows(form)[0]["Value"]);

                // A different price makes a second record instead of merging.
                Count(form, "5907", "5", "4");
                Assert.Equal(2, Rows(form).Count);
                // With two records for one code, the search opens a choice dialog; accepting it
                // with OK shows amount 3.
                var dialogs = Find(form, "5907");
                Assert.Equal(new[] { nameof(ChooseInventoryRecordForm) }, dialogs);
                Assert.Equal("3", Ui.Get<Label>(Input(form), "lblCountedAmount").Text);

                // A wrong number is refused with a message and saves nothing.
                Assert.Single(Count(form, "5907", "abc", "4"));
                Assert.Equal(new[] { 3.0, 5.0 }, Rows(form).Select(x => (double)x["Amount"]).OrderBy(x => x));
            });
        }

        [Fact]
        public void UnknownCodeIsAddedAsNewProductAndTheCatalogueOrCentralBaseFillsTheName()
        {
            Ui.Run(form =>
            {
                Clear(form);
                // An unknown code brings one question, answered Yes to add the product; the name
                // is then typed and the action button pressed again before counting.
                Assert.Single(Find(form, "12121", DialogResult.Yes));
                Type(form, "txtBoxProductName", "Cukier");
                Click(Input(form), "btnProductAction");
                Count(form, "12121", "4", "2,5");
                Assert.Equal("Cukier", Rows(form).Single()["ProductName"]);
                // 4 × 2.5 = 10.
                Assert.Equal(10.0, (double)Rows(form).Single()["Value"]);

                // The code is saved straight into the product catalogue through its own session
                // and committed before the search.
                using (var session = DBManager.Instance.SessionFactoryProducts.OpenSession())
                using (var transaction = session.BeginTransaction())
                {
                    session.Save(new ProductCode { Code = "4455", Name = "Kawa z katalogu" });
                    transaction.Commit();
                }
                Find(form, "4455");
                Assert.Equal("Kawa z katalogu", Text(form, "txtBoxProductName"));
                // This code is added nowhere here, so the scenario relies on the central base
                // supplying its name.
                Find(form, "96385074");
                Assert.Equal("Woda mineralna 0,5 l", Text(form, "txtBoxProductName"));
            });
        }

        [Fact]
        public void NameFindsTheProductAndANameWithoutCodeGetsAFreeCode()
        {
            Ui.Run(form =>
            {
                Clear(form);
                Database.Product("801", "Sól kamienna");
                Assert.Contains(Input(form).Presenter.GetProductsListByPartialName("Sól"), x => x.Code == "801");

                // A suggestion picked with Enter fills the code, and its key coming up opens no new list.
                Input(form).Presenter.ResetView();
                var box = Ui.Get<AutoCompleteProductNamesTextBox>(Input(form), "txtBoxProductName");
                var suggestions = Ui.Get<DataGridView>(box, "_gridView");
                box.Text = "Sól";
                // Key up on a letter opens the suggestion grid for the typed text.
                Ui.Call(box, "this_KeyUp", null, new KeyEventArgs(Keys.L));
                Assert.True(suggestions.Visible);
                // Enter down picks the suggestion; the matching key up must then leave the grid
                // closed rather than search again.
                Ui.Call(box, "this_KeyDown", null, new KeyEventArgs(Keys.Return));
                Ui.Call(box, "this_KeyUp", null, new KeyEventArgs(Keys.Return));
                Assert.False(suggestions.Visible);
                Assert.Equal("801", Text(form, "txtBoxProductCode"));

                Input(form).Presenter.ResetView();
                Type(form, "txtBoxProductName", "Pieprz");
                // Enter in the name box searches; the search button stays off without a code.
                Assert.Equal(new[] { nameof(CreateCode) },
                    Ui.Answering(() => Ui.Call(Input(form), "txtBoxProductCode_KeyPress", null, new KeyPressEventArgs((char)Keys.Enter)), f => { Ui.Call(f, "btnOk_Click", null, null); return f.DialogResult; }));
                // The dialog's OK handler puts a new numeric code in the code box; it must be
                // above the existing 801 and not yet belong to any product.
                var code = Text(form, "txtBoxProductCode");
                Assert.True(int.Parse(code) > 801);
                Assert.False(DBManager.Instance.ProductDb.CheckIfCodeExists(code));
            });
        }

        [Fact]
        public void FoundProductIsEditedFromTheInputScreen()
        {
            Ui.Run(form =>
            {
                Clear(form);
                Database.Product("77", "Ryż");
                Count(form, "77", "1", "2");

                // A typed name that disagrees with the product's is reported, and the product's name stays.
                Input(form).Presenter.ResetView();
                Type(form, "txtBoxProductCode", "77");
                Type(form, "txtBoxProductName", "Kasza");
                Assert.Single(Ui.Answering(() => Click(Input(form), "btnProductAction"), f => DialogResult.OK));
                Assert.Equal("Ryż", Text(form, "txtBoxProductName"));

                Find(form, "77");
                // Between the two clicks the name and unit are changed; after the second click
                // both the database and the list row show them.
                Click(Input(form), "btnProductAction");
                Type(form, "txtBoxProductName", "Ryż biały");
                Ui.Get<ComboBox>(Input(form), "comboBoxProductUnit").SelectedValue = "kg";
                Click(Input(form), "btnProductAction");
                Assert.Equal("Ryż biały", DBManager.Instance.ProductDb.GetProductByCode("77").Name);
                Assert.Equal("Ryż biały", Rows(form).Single()["ProductName"]);
                Assert.Equal("kg", Rows(form).Single()["UnitShortName"]);
            });
        }

        [Fact]
        public void ListShowsFreshValuesSortsByCodeLengthFiltersEditsAndDeletes()
        {
            Ui.Run(form =>
            {
                Clear(form);
                // Three products, each counted 2 at 1.25 with 3 in the warehouse.
                foreach (var code in new[] { "100", "9", "10" })
                    Database.Count(Database.Product(code, "Towar " + code), 2, 1.25, 3);
                // Rows are compared as joined strings in sorted order, so only their content has
                // to match after reloading, not their order.
                var added = Rows(form).Select(x => string.Join("|", x.Row.ItemArray)).OrderBy(x => x).ToList();
                List(form).ClearAllData();
                // StateViewOnInit reloads the list from the database, and the values it builds
                // must equal those built as the records were added.
                List(form).StateViewOnInit();
                Assert.Equal(added, Rows(form).Select(x => string.Join("|", x.Row.ItemArray)).OrderBy(x => x));

                Ui.Call(List(form), "ChangeSortOrder", Ui.Get<DataGridViewColumn>(List(form), "colProductCode").Index);
                // Code sort gives 9, 10, 100, unlike the order 10, 100, 9 seen once sorting is
                // cleared.
                Assert.Equal(new[] { "9", "10", "100" }, Rows(form).Select(x => x["ProductCode"]));
                Ui.Get<TextBox>(List(form), "autosuggestSearcher").Text = "Towar 10";
                // "Towar 10" keeps the rows of codes 10 and 100, whose names both begin with it.
                Assert.Equal(new[] { "10", "100" }, Rows(form).Select(x => x["ProductCode"]));
                Ui.Get<TextBox>(List(form), "autosuggestSearcher").Text = "";
                // Sorting turned off from the header menu gives the rows back in the list's own order;
                // the same header then sorts the other way, and back.
                Ui.Call(List(form), "dataGridHeaderContextMenu_ItemClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem { Name = "ClearSort" }));
                Assert.Equal(new[] { "10", "100", "9" }, Rows(form).Select(x => x["ProductCode"]));
                Assert.Equal(SortOrder.None, Ui.Get<DataGridViewColumn>(List(form), "colProductCode").HeaderCell.SortGlyphDirection);
                Ui.Call(List(form), "ChangeSortOrder", Ui.Get<DataGridViewColumn>(List(form), "colProductCode").Index);
                Ui.Call(List(form), "ChangeSortOrder", Ui.Get<DataGridViewColumn>(List(form), "colProductCode").Index);

                // Edit the first row (code 9) through the dialog.
                var grid = Ui.Get<DataGridView>(List(form), "dataGridViewInventoryRecords");
                // CurrentCell picks the row the edit button acts on.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                // The dialog's save handler sets its DialogResult, which is returned as the
                // answer.
                Ui.Answering(() => Click(List(form), "btnEdit"), f =>
                {
                    Ui.Get<TextBox>(f, "txtBoxAmount").Text = "7";
                    Ui.Call(f, "btnSave_Click", null, null);
                    return f.DialogResult;
                });
                Assert.Equal(7.0, (double)Rows(form).Single(x => (string)x["ProductCode"] == "9")["Amount"]);

                // A code another product has is refused.
                var taken = Ui.Answering(() => Click(List(form), "btnEdit"), f =>
                {
                    // Forms other than the edit dialog, here the refusal message, are answered OK,
                    // so the refusal gives two dialogs in all.
                    if (!(f is EditInventoryRecordForm))
                        return DialogResult.OK;
                    Ui.Get<TextBox>(f, "txtBoxProductCode").Text = "10";
                    Ui.Call(f, "btnSave_Click", null, null);
                    return f.DialogResult;
                });
                Assert.Equal(2, taken.Count);
                // The product's name is unchanged, so nothing was saved.
                Assert.Equal("Towar 9", DBManager.Instance.ProductDb.GetProductByCode("9").Name);

                // Delete one, then the two others; a No keeps them.
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                // No keeps all three rows; Yes then deletes the selected first row, code 9.
                Ui.Answering(() => Click(List(form), "btnDelete"), f => DialogResult.No);
                Assert.Equal(3, Rows(form).Count);
                Ui.Answering(() => Click(List(form), "btnDelete"), f => DialogResult.Yes);
                Assert.Equal(new[] { "10", "100" }, Rows(form).Select(x => x["ProductCode"]));
                // Both remaining rows are selected and go in one delete, leaving the list and the
                // database empty.
                grid.Rows[0].Selected = grid.Rows[1].Selected = true;
                Ui.Answering(() => Click(List(form), "btnDelete"), f => DialogResult.Yes);
                Assert.Empty(Rows(form));
                Assert.Empty(DBManager.Instance.getAllInventoryRecords());
            });
        }

        [Fact]
        public void TrialLimitDisablesTheInputWithAMessage()
        {
            Ui.Run(form =>
            {
                Clear(form);
                Database.Product("31", "Olej");
                var counter = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Net3");
                try
                {
                    // Setting the counter one below the limit leaves room for one save, which is
                    // then followed by a message and a disabled input.
                    counter.SetValue("version", DemoLimitManager.Instance.FreeActionsLimitGetter - 1, RegistryValueKind.DWord);
                    Assert.Single(Count(form, "31", "1", "1"));
                    Assert.False(Ui.Get<GroupBox>(Input(form), "groupBoxView").Enabled);
                    Assert.Single(Rows(form));

                    // A further record is refused, and the trial's verdict closes writing to the database.
                    Assert.Single(Ui.Answering(() => Input(form).Presenter.SaveInventory("31", "1", "2", "0", "0"), f => DialogResult.OK));
                    Assert.Single(Rows(form));
                    // Once the limit is reached, opening the inventory throws.
                    Assert.Throws<System.Exception>(() => DBManager.Instance.openInventory());
                }
                finally
                {
                    // The counter goes back to zero and the check runs again, so later scenarios
                    // on the shared database can save.
                    counter.SetValue("version", 0, RegistryValueKind.DWord);
                    DemoLimitManager.Instance.checkFreeEnableAndUpdate();
                    Ui.Get<GroupBox>(Input(form), "groupBoxView").Enabled = true;
                }
            });
        }
    }
}
