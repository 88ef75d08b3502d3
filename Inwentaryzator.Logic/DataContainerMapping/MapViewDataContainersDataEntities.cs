/*
 * Turns data-access entities into view data containers for display. Inventory mappings collect the
 * distinct product ids of the records and look each product up, either from a full product list or
 * by id for small batches. They then call MappingProductInventoryVdc, which selects that product's
 * records and attaches its unit short name. Product mappings resolve each product's unit short
 * name, optionally for one page only. Database loads and mapping loops are timed and reported
 * through LoggerManager or the console, and all data comes from the shared DBManager instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;

namespace Inwentaryzator.Logic.DataContainerMapping
{
    public static class MapViewDataContainersDataEntities
    {
        private static readonly DBManager                            DbManager      = DBManager.Instance;

        /// <summary>
        /// Returns null when the product is null or has no records in allInventoryRecords, and
        /// callers skip such products. Each call scans the whole record sequence, so mapping many
        /// products costs products × records comparisons.
        /// </summary>
        public static ProductInventoryVDC MappingProductInventoryVdc(Product productFromInventory,
            IEnumerable<InventoryRecord> allInventoryRecords, IEnumerable<Unit> allUnits)
        {
            var stopper = Stopwatch.StartNew();
            if (null == productFromInventory)
            {
                return null;
            }

            var records = allInventoryRecords
                .Where(i => i.Product.Id == productFromInventory.Id).ToList();
            stopper.Stop();
            stopper.Reset();

            if (records.Count <= 0)
            {
                return null;
            }

            var productInventoryVdc = new ProductInventoryVDC()
            {
                Code         = productFromInventory.Code,
                Name         = productFromInventory.Name,
                UnitId       = productFromInventory.UnitId
            };

            stopper.Start();
            // First throws InvalidOperationException if no unit has the product's UnitId.
            productInventoryVdc.UnitShortName = allUnits.First(x => x.Id == productFromInventory.UnitId).ShortName;
            stopper.Stop();
            stopper.Reset();

            // Produces one InventoryVdc per matching record, in the order of allInventoryRecords,
            // with the product name copied into each.
            foreach (var inventoryRecord in records)
            {
                var inventoryVDC = new InventoryVdc()
                {
                    InventoryRecordId = inventoryRecord.Id,
                    Amount            = inventoryRecord.Amount,
                    WarehauseAmount   = inventoryRecord.WarehauseAmount,
                    UnitPrice         = inventoryRecord.UnitPrice,
                    UnitPrice2        = inventoryRecord.UnitPrice2,
                    ProductName       = productInventoryVdc.Name,
                    LastUpdate        = inventoryRecord.LastUpdate
                };
                productInventoryVdc.InventoryVDCList.Add(inventoryVDC);
            }

            return productInventoryVdc;
        }

        public static List<InventoryRecordVdc> MappingInventoryRecords(List<InventoryRecord> irList)
        {
            var retList = new List<InventoryRecordVdc>();
            // Empty input returns before any database load.
            if (irList.Count == 0)
            {
                return new List<InventoryRecordVdc>();
            }

            var stopper = Stopwatch.StartNew();

            List<Product> productListAll = null;
            stopper.Start();
            // The full product list is loaded regardless of how few records were passed.
            productListAll = DbManager.ProductDb.GetAllProducts();
            stopper.Stop();
            LoggerManager.Instance.logTimer(
                "dbManager.getAllProducts() count = " + productListAll.Count,
                stopper.ElapsedMilliseconds);
            stopper.Reset();

            stopper.Start();
            var unitsAll = DbManager.UnitOperator.GetAllUnits();
            stopper.Stop();
            LoggerManager.Instance.logTimer(
                "dbManager.getAllUnits() count = " + unitsAll.Count,
                stopper.ElapsedMilliseconds);
            stopper.Reset();

            stopper.Start();
            // Deduplicating ids maps each product once. For example, records for products 5, 5 and
            // 7 give two calls, and product 5 yields two rows, so output is grouped by product
            // rather than in irList order.
            var productsIds = new HashSet<int>();
            foreach (var inventoryRecord in irList)
            {
                productsIds.Add(inventoryRecord.Product.Id);
            }

            foreach (var tempProductId in productsIds)
            {
                // FirstOrDefault yields null for an id missing from the product list, which
                // MappingProductInventoryVdc turns into null and the loop skips.
                var product = MappingProductInventoryVdc(
                    productListAll.FirstOrDefault(x => x.Id == tempProductId),
                    irList,
                    unitsAll);

                if (null == product)
                {
                    continue;
                }
                var mapStopper = Stopwatch.StartNew();
                foreach (var inv in product.InventoryVDCList)
                {
                    // Value and Value2 are amount times each unit price; for example, Amount 3
                    // with UnitPrice 2.5 gives Value 7.5.
                    var inventoryViewData = new InventoryRecordVdc()
                    {
                        InventoryRecordId = inv.InventoryRecordId,
                        Amount            = inv.Amount,
                        WarehauseAmount   = inv.WarehauseAmount,
                        LastUpdate        = inv.LastUpdate,
                        UnitPrice         = inv.UnitPrice,
                        UnitPrice2        = inv.UnitPrice2,
                        ProductCode       = product.Code,
                        ProductName       = product.Name,
                        UnitShortName     = product.UnitShortName,
                        Value             = inv.Amount * inv.UnitPrice,
                        Value2            = inv.Amount * inv.UnitPrice2
                    };
                    retList.Add(inventoryViewData);
                }

                mapStopper.Stop();
            }

            stopper.Stop();
            LoggerManager.Instance.logTimer(
                "algorytm mappingAllInventoryRecords count = " + irList.Count,
                stopper.ElapsedMilliseconds);

            return retList;
        }

        public static List<InventoryRecordVdc> GetAllInventoryRecordsMapped(bool showOnlyDiff = false)
        {
            // Delegates entirely to DBManager, passing the diff-only filter through.
            return DbManager.getAllInventoryRecordsMapped(showOnlyDiff);
        }

        public static List<InventoryVdc> MappingAllInventoryRecordsToInventoryVdc()
        {
            return MappingInventoryRecordsToInventoryVdc(DbManager.getAllInventoryRecords());
        }

        public static List<InventoryVdc> MappingInventoryRecordsToInventoryVdc(List<InventoryRecord> irList)
        {
            var retList = new List<InventoryVdc>();
            // Up to 30 records fetch products one by one by id, more load the whole product list
            // once.
            bool isAtMost30 = irList.Count <= 30;
            // Empty input returns before any database load.
            if (irList.Count == 0)
            {
                return new List<InventoryVdc>();
            }

            var stopper = Stopwatch.StartNew();

            // Stays null in the small-batch path, where only GetProductById is used.
            List<Product> productListAll = null;
            if (!isAtMost30)
            {
                stopper.Start();
                productListAll = DbManager.ProductDb.GetAllProducts();
                stopper.Stop();
                LoggerManager.Instance.logTimer(
                    "dbManager.getAllProducts() count = " + productListAll.Count,
                    stopper.ElapsedMilliseconds);
                stopper.Reset();
            }

            stopper.Start();
            var unitsAll = DbManager.UnitOperator.GetAllUnits();
            stopper.Stop();
            LoggerManager.Instance.logTimer(
                "dbManager.getAllUnits() count = " + unitsAll.Count,
                stopper.ElapsedMilliseconds);

            if (irList.Count > 0)
            {
                stopper.Reset();
                stopper.Start();

                var productsIds = new HashSet<int>();
                foreach (var inventoryRecord in irList)
                {
                    productsIds.Add(inventoryRecord.Product.Id);
                }

                foreach (var tempProductId in productsIds)
                {
                    Product tempProduct;
                    if (isAtMost30)
                    {
                        // dużo szybsze kiedy zaznacza się mniej pozycji, ponieważ używa selecta z id (index) zamiast przeszukiwać całą listę
                        tempProduct = DbManager.ProductDb.GetProductById(tempProductId);
                    }
                    else
                    {
                        // First throws InvalidOperationException if a record's product id is
                        // absent from the full list.
                        tempProduct = productListAll.Where(x => x.Id == tempProductId).First();
                    }

                    var productInventoryVdc = MappingProductInventoryVdc(tempProduct, irList, unitsAll);

                    if (null == productInventoryVdc)
                    {
                        continue;
                    }

                    var mapStopper = Stopwatch.StartNew();

                    // Adds the InventoryVdc objects built by MappingProductInventoryVdc directly,
                    // grouped by product.
                    retList.AddRange(productInventoryVdc.InventoryVDCList);

                    mapStopper.Stop();
                }

                stopper.Stop();
                LoggerManager.Instance.logTimer(
                    "algorytm mappingAllInventoryRecords count = " + irList.Count,
                    stopper.ElapsedMilliseconds);
            }

            return retList;
        }

        /// <summary>
        /// Loads all units once and matches each product's UnitId in memory; First throws if a unit
        /// is missing. Elapsed time goes to the console, not the logger.
        /// </summary>
        public static List<ProductVDC> MappingProducts(List<Product> pList)
        {
            List<ProductVDC> retList = new List<ProductVDC>();
            List<Unit> unitsAll = DbManager.UnitOperator.GetAllUnits();
            Stopwatch stop = new Stopwatch();
            stop.Start();
            foreach (var tempProduct in pList)
            {
                var pVdc = new ProductVDC()
                {
                    Code = tempProduct.Code,
                    Id = tempProduct.Id,
                    Name = tempProduct.Name,
                    UnitShortName = unitsAll.First(x => x.Id == tempProduct.UnitId).ShortName
                };
                retList.Add(pVdc);
            }

            stop.Stop();
            Console.WriteLine("TIME: " + stop.ElapsedMilliseconds + "------------------------------------------");

            return retList;
        }

        public static List<ProductVDC> MappingAllProducts()
        {
            return MappingProducts(DbManager.ProductDb.GetAllProducts());
        }

        /// <summary>
        /// Pages are 1-based. With pageNumber 2 and recsPerPage 20, ini is 21 and fin is 40, so
        /// list indexes 20 to 39 are mapped. The loop also stops at the list count, so the last
        /// page may be short and a page past the end is empty.
        /// </summary>
        public static List<ProductVDC> MappingProducts(int pageNumber, int recsPerPage)
        {
            List<ProductVDC> retList = new List<ProductVDC>();
            var productListAll = DbManager.ProductDb.GetAllProducts();

            var ini = (pageNumber - 1) * recsPerPage + 1;
            var fin = pageNumber * recsPerPage;
     
            Stopwatch stopper = new Stopwatch();

            int count = 1;
            stopper.Start();
            if (productListAll.Count > 0)
            {
                for (int i = ini; i <= fin && i <= productListAll.Count; i++)
                {
                    var tempProduct = productListAll[i - 1];

                    var pVdc = new ProductVDC()
                    {
                        Code = tempProduct.Code,
                        Id = tempProduct.Id,
                        Name = tempProduct.Name,
                        UnitShortName = DbManager.UnitOperator.GetUnitById(tempProduct.UnitId).ShortName
                    };

                    retList.Add(pVdc);
                }
            }

            // The elapsed time is read before the stopwatch is stopped.
            Console.WriteLine("time: " + stopper.ElapsedMilliseconds + ", count = " + count);
            Console.WriteLine("------------------------------------------");

            stopper.Stop();
            return retList;
        }


    }
}
