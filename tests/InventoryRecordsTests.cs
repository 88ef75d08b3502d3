/*
 * Exercises the database manager directly on the shared test database: adding, updating, merging
 * and deleting counted records, building export rows, paging products and backing up the count.
 * Each test that checks records starts from Database.Empty, and Database.Product reuses any code
 * another test already added.
 */
using System.Collections.Generic;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Logic.DataContainerMapping;
using Xunit;

namespace Inwentaryzator.Tests
{
    public class InventoryRecordsTests
    {
        [Fact]
        public void RecordsAreAddedUpdatedMergedAndDeleted()
        {
            var db = Database.Empty();
            var added = new List<InventoryRecord>();
            // The event hands over the list of added records, so one saved record makes one entry.
            db.onAddInventoryRecords += (list, value) => added.AddRange(list);
            var product = Database.Product("5901234123457", "Mleko");

            var first = Database.Count(product, 2, 3.5);
            Assert.Single(added);
            // The total value 2 × 3.5 = 7 is the first item of the returned pair.
            Assert.Equal(7, db.getAllInventoryValue().Item1);

            first.Amount = 4;
            // Reading the record back by Id confirms the new amount reached the database.
            db.addOrUpdateInventoryRecord(first);
            Assert.Equal(4, db.getInventoryRecordById(first.Id).Amount);

            // A second record of the same product and prices is merged into the first.
            Database.Count(product, 1, 3.5);
            // Merging into first adds the amounts, 4 + 1 = 5, and the value becomes 5 × 3.5 =
            // 17.5.
            db.unifyDoubleInventoryRecords(first);
            var rows = db.getAllInventoryRecordsMapped();
            Assert.Single(rows);
            Assert.Equal(5, rows[0].Amount);
            Assert.Equal(17.5, rows[0].Value);
            Assert.Equal("Mleko", rows[0].ProductName);

            var other = Database.Count(Database.Product("123", "Chleb"), 1, 2);
            db.deleteInventoryRecordList(new[] { first.Id });
            Assert.Equal(new[] { other.Id }, db.getAllInventoryRecords().Select(x => x.Id));
            db.deleteInventoryRecord(other.Id);
            Assert.Empty(db.getAllInventoryRecords());
        }

        [Fact]
        public void ExportRecordsCarryProductAndUnitNamesAndKeepOnlyDifferencesWhenAsked()
        {
            var db = Database.Empty();
            Database.Count(Database.Product("22", "Masło"), 3, 6.2, 3);
            Database.Count(Database.Product("1", "Ser"), 2, 10, 5);

            var all = db.GetInventoryExportRecords(false);
            // Rows come ordered by code, "1" before "22", though 22 was counted first.
            Assert.Equal(new[] { "1", "22" }, all.Select(x => x.ProductCode));
            Assert.Equal("Ser", all[0].ProductName);
            Assert.Equal(db.UnitOperator.GetDefaultUnit().Name, all[0].UnitName);
            Assert.Equal(5, all[0].WarehauseAmount);

            // Keeping only differences drops Masło, counted 3 with 3 in the warehouse, and keeps
            // Ser, counted 2 against 5.
            var diff = db.GetInventoryExportRecords(true);
            Assert.Equal("1", Assert.Single(diff).ProductCode);
        }

        [Fact]
        public void TheFirstPageOfProductsStartsAtTheFirstProduct()
        {
            // The two products make sure a first page of two exists even when this test runs
            // alone.
            Database.Product("9001", "Pierwsza");
            Database.Product("9002", "Druga");
            // Page 1 with two per page must hold the same codes as the first two products of
            // GetAllProducts.
            Assert.Equal(Database.Manager.ProductDb.GetAllProducts().Take(2).Select(x => x.Code),
                         MapViewDataContainersDataEntities.MappingProducts(1, 2).Select(x => x.Code));
        }

        [Fact]
        public void BackupOfTheCountReadsBackEqual()
        {
            var db = Database.Empty();
            db.openInventory();
            Database.Count(Database.Product("7", "Kawa"), 2, 15.5);
            Database.Count(Database.Product("8", "Herbata"), 1, 4);

            db.ArchiveInventory.CreateBackup("test");

            var archive = db.ArchiveInventory.GetAllArchiveInventory().First();
            Assert.Equal("test", archive.OpName);
            // PositionAmount counts the records, 2; TotalCountedAmount is their value, 2 × 15.5 +
            // 1 × 4 = 35.
            Assert.Equal(2, archive.PositionAmount);
            Assert.Equal(35, archive.TotalCountedAmount);
            var backup = db.ArchiveInventory.GetDecompresedInventoryBackup(archive.Id);
            // The backup keeps the records' order and their product links, compared as pairs of
            // product id and amount.
            Assert.Equal(db.getAllInventoryRecords().Select(x => x.Product.Id + ":" + x.Amount),
                         backup.InventoryRecords.Select(x => x.Product.Id + ":" + x.Amount));
            Assert.Contains(backup.InventoryRecords, x => x.Product.Name == "Kawa");
            Assert.Equal(archive.ProductsCount, backup.Products.Count);
            Assert.Equal(archive.UnitsCount, backup.Units.Count);
            Assert.Contains(backup.AppDataRecords, x => x.KeyName == "Inventory");
        }
    }
}
