/*
 * Shares one program database among all tests. It is built once per run from an emptied data
 * folder, with the trial joined to it as the main window does. Helpers empty the count, fetch or
 * add a product by code, and save a counted record.
 */
using System;
using System.IO;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Data;
using Inwentaryzator.OnlineLicencing;
using Inwentaryzator.WinFormsGUI;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// The program's database, new for this run, with writing opened by the program's own join:
    /// through the trial's verdict.
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// Lazy runs this once even when tests start in parallel, so the folder is wiped only
        /// before the first use.
        /// </summary>
        private static readonly Lazy<DBManager> manager = new Lazy<DBManager>(() =>
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Inwentaryzator");
            // The folder must go before DBManager.Instance is first read.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            var db = DBManager.Instance;
            MainForm.JoinTrialToDatabase(db);
            DemoLimitManager.Instance.checkFreeEnableAndUpdate();
            return db;
        });

        public static DBManager Manager => manager.Value;

        /// <summary>
        /// An empty count.
        /// </summary>
        public static DBManager Empty()
        {
            // Events are off during the delete, so listeners such as the list control are not told
            // of it.
            Manager.DisableEvents = true;
            Manager.deleteAllInventoryRecords(true);
            Manager.DisableEvents = false;
            return Manager;
        }

        public static Product Product(string code, string name)
        {
            // An existing product is returned as it is, so the name argument is ignored for a code
            // already present.
            var product = Manager.ProductDb.GetProductByCode(code);
            if (product != null)
                return product;
            product = new Product(code) { Name = name, Unit = Manager.UnitOperator.GetDefaultUnit() };
            Manager.ProductDb.AddOrUpdateProduct(product);
            return product;
        }

        public static InventoryRecord Count(Product product, double amount, double price, double warehouseAmount = 0)
        {
            var record = new InventoryRecord { Product = product, Amount = amount, UnitPrice = price, WarehauseAmount = warehouseAmount };
            Manager.addOrUpdateInventoryRecord(record);
            return record;
        }
    }
}
