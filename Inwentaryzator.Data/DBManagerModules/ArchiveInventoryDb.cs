/*
 * Reads and writes archive rows that hold a whole inventory count, using NHibernate. CreateBackup
 * loads every unit, product, inventory record and app-data row, then saves them as one compressed
 * string together with summary totals. The read methods return either that stored string, its
 * decoded BackupInventoryRecord, or summary view items. Each method opens and disposes its own
 * session, so the session factory is the only shared state and no call order is needed. Read
 * methods return projected values or strings rather than tracked entities, so their results do not
 * depend on the closed session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.Data.Models;
using Inwentaryzator.LoggerModule;
using NHibernate;
using NHibernate.Linq;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class ArchiveInventoryDb
    {
        /// <summary>
        /// Used only to open one short-lived session per call; every method dereferences it, so it
        /// must be non-null.
        /// </summary>
        private readonly ISessionFactory _sessionFactory;
        private readonly LoggerManager _logger = LoggerManager.Instance;

        public ArchiveInventoryDb(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        /// <summary>
        /// Returns the stored XmlInventory string unchanged, or null when no row has recordId;
        /// SingleOrDefault throws if more than one row matches.
        /// </summary>
        public string GetInventoryBackupCompresedString(int recordId)
        {
            string xmlString;
            using (var session = _sessionFactory.OpenSession())
            {
                xmlString = session.Query<ArchiveInventory>()
                                   .Where(x => x.Id == recordId)
                                   .Select(x => x.XmlInventory)
                                   .SingleOrDefault();
            }

            return xmlString;
        }

        /// <summary>
        /// Same lookup as GetInventoryBackupCompresedString; the string is handed to
        /// DecompresZipAndDeserialize only after the session is disposed, since decoding needs no
        /// session.
        /// </summary>
        public BackupInventoryRecord GetDecompresedInventoryBackup(int id)
        {
            string xmlInventory;
            using(var session = _sessionFactory.OpenSession())
            {
                xmlInventory = session.Query<ArchiveInventory>()
                    .Where(x => x.Id == id)
                    .Select(x => x.XmlInventory)
                    .SingleOrDefault();
            }
            return xmlInventory.DecompresZipAndDeserialize<BackupInventoryRecord>();
        }

        /// <summary>
        /// Projects every archive row into a view item, newest CreatedAt first; an empty table
        /// yields an empty list, not null.
        /// </summary>
        public List<ArchiveInventoryViewItem> GetAllArchiveInventory()
        {
            List<ArchiveInventoryViewItem> result;
            using (var session = _sessionFactory.OpenSession())
            {
                result = session.Query<ArchiveInventory>()
                                .Select(x => new ArchiveInventoryViewItem
                                {
                                    Id = x.Id,
                                    OpName = x.OpName,
                                    PositionAmount = x.InventoryCount,
                                    TotalCountedAmount = x.TotalCountedAmount,
                                    ProductsCount = x.ProductsCount,
                                    UnitsCount = x.UnitsCount,
                                    CreatedAt = x.CreatedAt
                                })
                                .OrderByDescending(x => x.CreatedAt)
                                .ToList();
            }
            return result;
        }

        /// <summary>
        /// The long id is compared against the entity Id; the result is null when no row matches.
        /// </summary>
        public ArchiveInventoryViewItem GetArchiveInventoryById(long id)
        {
            ArchiveInventoryViewItem result;
            using (var session = _sessionFactory.OpenSession())
            {
                result = session.Query<ArchiveInventory>()
                                .Where(x => x.Id == id)
                                .Select(x => new ArchiveInventoryViewItem
                                {
                                    Id = x.Id,
                                    OpName = x.OpName,
                                    PositionAmount = x.InventoryCount,
                                    TotalCountedAmount = x.TotalCountedAmount,
                                    ProductsCount = x.ProductsCount,
                                    UnitsCount = x.UnitsCount,
                                    CreatedAt = x.CreatedAt
                                })
                                .SingleOrDefault();
            }
            return result;
        }

        /// <summary>
        /// Stores the whole count (records, products, units, app data) compressed as a new archive.
        /// </summary>
        public void CreateBackup(string opName)
        {
            // The four reads and the insert share one transaction, so the stored counts and the
            // compressed copy describe the same state of the tables; if anything throws before
            // Commit, the disposed transaction commits nothing.
            using (var session = _sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                // Units and products are loaded first, so the records refer to them and not to proxies.
                var backup = new BackupInventoryRecord
                {
                    Units = session.Query<Unit>().ToList(),
                    Products = session.Query<Product>().ToList(),
                    InventoryRecords = session.Query<InventoryRecord>().ToList(),
                    AppDataRecords = session.Query<AppData>().ToList()
                };
                // Totals are derived from the loaded lists: records of 2 × 4.5 and 3 × 1.333 give
                // 9 + 3.999 = 12.999, rounded to 13.00, and with no records Sum gives 0; CreatedAt
                // is local clock time.
                session.Save(new ArchiveInventory
                {
                    OpName = opName,
                    CreatedAt = DateTime.Now,
                    InventoryCount = backup.InventoryRecords.Count,
                    TotalCountedAmount = Math.Round(backup.InventoryRecords.Sum(x => x.Amount * x.UnitPrice), 2),
                    ProductsCount = backup.Products.Count,
                    UnitsCount = backup.Units.Count,
                    XmlInventory = backup.SerializeAndCompresZip()
                });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes in a transaction; any failure, including a missing id, is rolled back and
        /// passed on to the caller.
        /// </summary>
        public void DeleteArchive(int id)
        {
            using(var session = _sessionFactory.OpenSession())
            {
                using(var transaction = session.BeginTransaction())
                {
                    try
                    {
                        // Single throws both when the id is missing and when it matches more than
                        // one row, and either exception lands in the catch below.
                        var invDb = session.Query<ArchiveInventory>()
                                           .Single(x => x.Id == id);

                        session.Delete(invDb);

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // The rollback runs before the bare throw, which passes on the original
                        // exception with its stack trace.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
