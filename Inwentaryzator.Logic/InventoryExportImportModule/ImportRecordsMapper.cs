/*
 * Merges an imported inventory container into the database. Execute picks a path from the
 * inventory status that dbManager reports. With no inventory open, it opens one at the container's
 * open date, registers the import and adds the records. With one open, it first refuses a
 * container whose Id and open date are already registered as an import. Both paths end in
 * AddRecordsLogic: one stateless session creates missing units and products and commits, then a
 * second session adds amounts to matching inventory records or inserts new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    class ImportRecordsMapper
    {
        private readonly DBManager dbManager = DBManager.Instance;
        private readonly LoggerManager logger = LoggerManager.Instance;
        private readonly List<Product> productListFromImport = new List<Product>();

        private readonly InventoryExportContainer inventoryExportContainer;

        public ImportRecordsMapper(InventoryExportContainer inventoryExportContainer)
        {
            this.inventoryExportContainer = inventoryExportContainer;
        }

        /// <summary>
        /// Returns false only when the open-inventory path finds the import already registered; the
        /// no-inventory path always yields true. InventoryImporter treats false as a duplicate
        /// import.
        /// </summary>
        public bool Execute()
        {
            var result = true;

            if (dbManager.getInventoryStatus())
            {
                result = ExecuteOn_OpenInventory();
            }
            else
            {
                ExecuteOn_NoInventory();
            }
            return result;
        }

        private void ExecuteOn_NoInventory()
        {
            // The inventory is opened before the import is registered and before any record is
            // written, and every step uses the container's open date.
            dbManager.openInventory(inventoryExportContainer.InventoryOpenDate);
            dbManager.addInventoryImport(inventoryExportContainer.InventoryOpenDate, inventoryExportContainer.Id);
            AddRecordsLogic();
        }

        private bool ExecuteOn_OpenInventory()
        {
            // The duplicate check runs before anything is written, so a rejected file leaves the
            // database untouched.
            if (dbManager.checkIfImportExists(inventoryExportContainer.Id, inventoryExportContainer.InventoryOpenDate))
            {
                logger.logTrace("Selected file is already imported");
                return false;
            }
            dbManager.addInventoryImport(inventoryExportContainer.InventoryOpenDate, inventoryExportContainer.Id);
            AddRecordsLogic();

            return true;
        }

        private void AddRecordsLogic()
        {
            // In a stateless session, inserts and updates go to the database at once with no
            // change tracking, and nothing persists unless Commit is reached.
            using (var session = dbManager.SessionFactory.OpenStatelessSession())
            using (var transaction = session.BeginTransaction())
            {
                //utwórz nowe jednostki
                foreach (var unit in inventoryExportContainer.Records.Select(x => new { x.UnitShortName, x.UnitName }).Distinct().ToList())
                {
                    // Lookup is by short name only. Anonymous types compare by value, so two
                    // records with the same short name but different names give two entries; the
                    // second finds the unit the first one inserted in this transaction and adds
                    // nothing.
                    var unitList = session.QueryOver<Unit>()
                    .Where(x => x.ShortName == unit.UnitShortName)
                    .List();

                    if (!unitList.Any())
                    {
                        var newUnit = new Unit()
                        {
                            IsDefault = false,
                            ShortName = unit.UnitShortName,
                            Name = unit.UnitName
                        };

                        session.Insert(newUnit);
                    }
                }

                //utwórz nowe produkty
                var unitListForProducts = session.QueryOver<Unit>().List();
                // Example: record codes A, B, A, with only B already stored, give newProductsCode
                // [A], so each new code is inserted once.
                var productsCode = inventoryExportContainer.Records.Select(x => x.ProductCode).Distinct().ToList();

                var dbProductsCode = session.Query<Product>()
                    .Select(x => x.Code)
                    .ToList();

                var newProductsCode = productsCode.Where(x => dbProductsCode.All(y => y != x)).ToList();
                foreach (var newProductCode in newProductsCode)
                {
                    // The first record carrying a code supplies the product's name and unit; later
                    // records with the same code do not change them.
                    var importedProduct = inventoryExportContainer.Records.FirstOrDefault(x => x.ProductCode == newProductCode);
                    if (importedProduct != null)
                    {
                        // Unit is the loaded unit with the same short name, else the unit marked
                        // default, else null when neither exists.
                        var newProduct = new Product()
                        {
                            Code = importedProduct.ProductCode,
                            Name = importedProduct.ProductName,
                            Unit = unitListForProducts.FirstOrDefault(x => x.ShortName.Equals(importedProduct.UnitShortName)) ?? unitListForProducts.FirstOrDefault(x => x.IsDefault)
                        };

                        session.Insert(newProduct);
                    }
                }
                // Committed before the second session starts, because the record phase finds
                // products by code and must see the ones just created.
                transaction.Commit();
            }

            using (var session = dbManager.SessionFactory.OpenStatelessSession())
            using (var transaction = session.BeginTransaction())
            {
                foreach (var record in inventoryExportContainer.Records)
                {
                    if (record != null)
                    {
                        InventoryRecord inventoryRecord = null;
                        Product product = null;
                        // Existing records match on product code and on both unit prices by exact
                        // equality; the left join makes product.Code usable in the filter. The
                        // same product at a different price gets a separate record.
                        var iventoryRecords = session.QueryOver<InventoryRecord>(() => inventoryRecord)
                            .Left.JoinAlias(() => inventoryRecord.Product, () => product)
                            .Where(x => x.UnitPrice == record.InventoryUnitPrice && x.UnitPrice2 == record.InventoryUnitPrice2)
                            .Where(() => product.Code == record.ProductCode)
                            .List();

                        if (iventoryRecords.Count >= 1)
                        {
                            // Only the first match is updated. Example: a stored Amount of 5 and
                            // an imported InventoryAmount of 3 give Amount 8; the warehouse amount
                            // is summed the same way.
                            var inventoryRecordForUpdate = iventoryRecords.First();
                            inventoryRecordForUpdate.Amount += record.InventoryAmount;
                            inventoryRecordForUpdate.WarehauseAmount += record.WarehauseAmount;

                            session.Update(inventoryRecordForUpdate);
                        }
                        else if(!iventoryRecords.Any())
                        {
                            // A record whose product code is not in the database is skipped
                            // without error.
                            var productForNewRecord = session.QueryOver<Product>().Where(x => x.Code == record.ProductCode).SingleOrDefault();

                            if (productForNewRecord != null)
                            {
                                var newInventoryRecord = new InventoryRecord()
                                {
                                    Amount = record.InventoryAmount,
                                    UnitPrice = record.InventoryUnitPrice,
                                    UnitPrice2 = record.InventoryUnitPrice2,
                                    WarehauseAmount = record.WarehauseAmount,
                                    Product = productForNewRecord
                                };

                                session.Insert(newInventoryRecord);
                            }

                        }
                    }
                }
                // This phase's updates and inserts are kept only if the loop finishes; an
                // exception skips Commit, while the units and products committed by the first
                // phase stay stored.
                transaction.Commit();
            }
        }
    }
}
