/*
 * Stores the inventory application's data in two local, password-protected SQLite files, served by
 * one lazily created shared instance. The main file holds inventory records, products, units, app
 * data, licences, archives and event history; the second holds product codes and units.
 * Construction picks the data folder, sets its permissions, notes which files are missing and
 * builds both NHibernate session factories, creating, validating or updating each schema. It then
 * reseeds the default units and gives the factories to the helper modules. Each public operation
 * opens its own short session. After commit, most writes raise events carrying the changed records
 * and recomputed totals, unless DisableEvents is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Alnefen.Networking.Crypt;
using Alnefen.Networking.Serializers;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using Inventories.DataAccess.Entities;
using Inventories.DataAccess.Mappings;
using Inventories.Domain.Export;
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Data.DBManagerModules;
using Inwentaryzator.Data.Entities;
using Inwentaryzator.Data.Entities.Definitions;
using Inwentaryzator.Data.Utils;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.CustomSettings;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Dialect.Function;
using NHibernate.Event;
using NHibernate.Linq;
using NHibernate.Tool.hbm2ddl;
using NHibernate.Type;
using NHibernate.Util;

namespace Inwentaryzator.Data
{
    public class DBManager
    {
        /// <summary>
        /// AppData key for the open-inventory marker. Its Value1 holds the opening date as
        /// current-culture text, and the code counts the inventory as open only while exactly one
        /// such row exists.
        /// </summary>
        private const string appData_Inventory = "Inventory";
        /// <summary>
        /// AppData key for import markers. Each row keeps the inventory opening date in Value1 and
        /// the import id in Value2. checkIfImportExists reads these rows and
        /// deleteAllInventoryRecords removes them all.
        /// </summary>
        private const string appData_ImportedInventoryId = "ImportedInventory";
        private const string appData_LicenseKey = "LicenseKey";
        private const string appData_LicenseOwnerName = "LicenseOwnerName";
        private const string appData_LicenseCompany = "LicenseCompany";

        /// <summary>
        /// Filled on the first read of Instance and returned by every later read, so the
        /// constructor and its database setup run once per process.
        /// </summary>
        private static DBManager instance;

        /// <summary>
        /// Used only by setAllowActions to decrypt the licence token it is given.
        /// </summary>
        private readonly ICryptoSymmetric cryptoSymmetric = new CryptoRijndael();
        private readonly LoggerManager logger = LoggerManager.Instance;

        /// <summary>
        /// Holds a bare file name until initDB prefixes it with the data folder. After construction
        /// it is the full path that checkIfNewDb and createSessionFactory read.
        /// </summary>
        private string dbFilename = "inwentaryzator.db";
        /// <summary>
        /// Same as dbFilename, but for the products file. initDB cannot override this name, only
        /// its folder.
        /// </summary>
        private string dbFilenameProducts = "products.db";
        /// <summary>
        /// Licence gate checked by throwIfNotAllowed. It starts false, so calls that add inventory
        /// records, and the parameterless openInventory, throw until setAllowActions accepts a
        /// token.
        /// </summary>
        private bool isAllowed = false;

        /// <summary>
        /// Set by checkIfNewDb and read by the schema callbacks during BuildSessionFactory. A true
        /// value makes them create the schema instead of validating it.
        /// </summary>
        private bool isNewDB;
        private bool isNewDBProducts;
        public ISessionFactory SessionFactory;
        public ISessionFactory SessionFactoryProducts;

        /// <summary>
        /// initDB has to run first, because every helper module is built around the session
        /// factories it creates. ProductDb is the one module that gets both the main and the
        /// products factory.
        /// </summary>
        private DBManager()
        {
            initDB(null, null);
            UnitOperator = new UnitDb(SessionFactory);
            LicenceDb = new LicenceDb(SessionFactory);
            ArchiveInventory = new ArchiveInventoryDb(SessionFactory);
            EventHistory = new EventHistoryDb(SessionFactory);
            ProductDb = new ProductDb(SessionFactory, SessionFactoryProducts);
        }

        public static DBManager Instance => instance ?? (instance = new DBManager());

        /// <summary>
        /// When true, every write method returns right after its commit. It then neither raises an
        /// event nor calls getAllInventoryValue for totals.
        /// </summary>
        public bool DisableEvents { get; set; }

        public UnitDb UnitOperator { get; }

        public LicenceDb LicenceDb { get; }

        public ArchiveInventoryDb ArchiveInventory { get; }

        private EventHistoryDb EventHistory { get; }

        public ProductDb ProductDb { get; }

        /// <summary>
        /// A null folder means the Inwentaryzator subfolder of CommonApplicationData. For example,
        /// "C:\ProgramData" becomes "C:\ProgramData\Inwentaryzator\inwentaryzator.db". A non-empty
        /// databaseFilename replaces only the main file name. The constructor passes null for both
        /// arguments.
        /// </summary>
        private void initDB(string folder, string databaseFilename)
        {
            var dataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)+ @"\Inwentaryzator";

            if (folder != null) dataDirectory = folder;
            if (!string.IsNullOrEmpty(databaseFilename)) dbFilename = databaseFilename;

            if (!Directory.Exists(dataDirectory)) Directory.CreateDirectory(dataDirectory);
            // A failure to change permissions is only logged. Setup goes on with whatever access
            // the folder already has.
            try
            {
                logger.trace(LoggerChannels.SYSTEM, "Zmiana uprawnień dla folderu " + dataDirectory);
                AccessPermissions.SetFullAccessPermissionsForBuiltinUsers(dataDirectory);
                logger.trace(LoggerChannels.SYSTEM, "Zmiana uprawnień dla folderu " + dataDirectory + " zakończona poprawnie");
            }
            catch (Exception ex)
            {
                logger.trace(LoggerChannels.SYSTEM, "Uprawnienia dla folderu " + dataDirectory);
                logger.logAppMainException(ex);
            }

            dbFilename = dataDirectory + @"\" + dbFilename;
            dbFilenameProducts = dataDirectory + @"\" + dbFilenameProducts;

            // The schema callbacks run inside BuildSessionFactory and can open connections that
            // create the files. So whether each file exists must be recorded before either factory
            // is built.
            checkIfNewDb();

            SessionFactory = createSessionFactory();
            SessionFactoryProducts = createSessionFactoryProducts();

            // Runs after both schemas exist, so the Unit table can be queried and written.
            checkAndRecreateDefaultUnitsList();
        }

        /// <summary>
        /// Brings the stored units in line with AppDbDefaults.unitsDefaults in one transaction.
        /// Each default updates the first stored unit that shares its Name or its ShortName, or a
        /// new Unit if none does. For example, a stored unit whose ShortName matches a default but
        /// whose Name differs is renamed to the default's Name. Stored units that match no default
        /// are left alone.
        /// </summary>
        private void checkAndRecreateDefaultUnitsList()
        {
            using (var session = SessionFactory.OpenSession())
            {
                var existingDefaults = session.Query<Unit>().ToList();
                using (var transaction = session.BeginTransaction())
                {
                    foreach (var unit in AppDbDefaults.unitsDefaults)
                    {
                        var currentStored = existingDefaults.FirstOrDefault(p => p.Name.Equals(unit.Name) || p.ShortName.Equals(unit.ShortName)) ?? new Unit();
                        currentStored.Name = unit.Name;
                        currentStored.ShortName = unit.ShortName;
                        currentStored.IsDefault = unit.IsDefault;
                        session.SaveOrUpdate(currentStored);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Every handler gets the affected records plus a fresh total. Item1 is the sum of Amount
        /// times UnitPrice and Item2 the sum of Amount times UnitPrice2, both as computed by
        /// getAllInventoryValue.
        /// </summary>
        public delegate void onAddImportInventoryRecordsHandler(List<InventoryRecord> updatedList, Tuple<double, double> allInventoryValue);

        public event onAddImportInventoryRecordsHandler onAddingImportInventoryRecords;

        public delegate void onAddInventoryRecordsHandler(List<InventoryRecord> addedList, Tuple<double, double> allInventoryValue);

        public event onAddInventoryRecordsHandler onAddInventoryRecords;

        public delegate void onDeleteAllInventoryHandler();

        public event onDeleteAllInventoryHandler onDeleteAllInventory;

        /// <summary>
        /// Handlers get only the ids that were deleted, since the entities are already gone, plus
        /// the recomputed totals.
        /// </summary>
        public delegate void onDeleteInventoryRecordsHandler(List<int> deletedIdsList, Tuple<double, double> allInventoryValue);

        public event onDeleteInventoryRecordsHandler onDeleteInventoryRecords;

        public delegate void onUpdateImportInventoryRecordsHandler(List<InventoryRecord> updatedList, Tuple<double, double> allInventoryValue);

        public event onUpdateImportInventoryRecordsHandler onUpdateImportInventoryRecords;

        public delegate void onUpdateInventoryRecordsHandler(List<InventoryRecord> updatedList, Tuple<double, double> allInventoryValue);

        public event onUpdateInventoryRecordsHandler onUpdateInventoryRecords;

        /// <summary>
        /// Builds the factory for the main file with eight entity maps and ReadCommitted isolation.
        /// ShowSql echoes the generated SQL, and buildSchema decides during the build whether the
        /// schema is created or updated.
        /// </summary>
        private ISessionFactory createSessionFactory()
        {
            return Fluently.Configure()
                .Database(SQLiteConfiguration.Standard.UsingFileWithPassword(dbFilename, "<database-password>").ShowSql())
                .Mappings(m =>
                {
                    m.FluentMappings.Add<AppDataEntityMap>();
                    m.FluentMappings.Add<ArchiveInventoryEntityMap>();
                    m.FluentMappings.Add<EventHistoryMap>();
                    m.FluentMappings.Add<KontrahentEntityMap>();
                    m.FluentMappings.Add<LicenceEntityMap>();
                    m.FluentMappings.Add<ProductEntityMap>();
                    m.FluentMappings.Add<UnitEntityMap>();
                    m.FluentMappings.Add<InventoryRecordEntityMap>();
                })
                .ExposeConfiguration(cfg => cfg.SetProperty("connection.isolation", "ReadCommitted"))
                .ExposeConfiguration(buildSchema)
                .BuildSessionFactory();
        }

        /// <summary>
        /// Builds the factory for the products file, which maps only product codes and units.
        /// UnitEntityMap is mapped here as well as in the main factory, so both files carry a unit
        /// table.
        /// </summary>
        private ISessionFactory createSessionFactoryProducts()
        {
            return Fluently.Configure()
                .Database(SQLiteConfiguration.Standard.UsingFileWithPassword(dbFilenameProducts, "<database-password>"))
                .Mappings(m =>
                {
                    m.FluentMappings.Add<ProductCodeEntityMap>();
                    m.FluentMappings.Add<UnitEntityMap>();
                })
                .ExposeConfiguration(cfg => cfg.SetProperty("connection.isolation", "ReadCommitted"))
                .ExposeConfiguration(buildSchemaProducts)
                .BuildSessionFactory();
        }

        /// <summary>
        /// Must run after initDB has turned the names into full paths and before either factory is
        /// built.
        /// </summary>
        private void checkIfNewDb()
        {
            isNewDB = !File.Exists(dbFilename);
            isNewDBProducts = !File.Exists(dbFilenameProducts);
        }

        /// <summary>
        /// For a new file, SchemaExport.Create(true, true) prints the DDL and runs it against the
        /// database. For an existing file it validates the mappings first. Only on a validation
        /// failure does it run SchemaUpdate, which adds missing tables and columns. Errors from
        /// that update are logged, and building the factory carries on.
        /// </summary>
        private void buildSchema(Configuration config)
        {
            if (isNewDB)
            {
                logger.trace(LoggerChannels.SYSTEM, "Utworzenie nowego schematu bazy danych");
                new SchemaExport(config).Create(true, true);
                return;
            }
            var isFailure = false;
            try
            {
                logger.trace(LoggerChannels.SYSTEM, "Sprawdzenie schematu bazy");
                new SchemaValidator(config).Validate();
            }
            catch
            {
                isFailure = true;
            }
            if (!isFailure)
                return;
            try
            {
                logger.trace(LoggerChannels.SYSTEM, "Aktualizacja schematu bazy");
                new SchemaUpdate(config).Execute(true, true);
            }
            catch (Exception e)
            {
                logger.error(LoggerChannels.SYSTEM, e.Message);
            }
        }

        /// <summary>
        /// Same create-or-validate-then-update flow as buildSchema, but for the products file,
        /// driven by isNewDBProducts.
        /// </summary>
        private void buildSchemaProducts(Configuration config)
        {
            if (isNewDBProducts)
            {
                logger.trace(LoggerChannels.SYSTEM, "Utworzenie nowego schematu bazy danych");
                new SchemaExport(config).Create(true, true);
                return;
            }
            var isFailure = false;
            try
            {
                logger.trace(LoggerChannels.SYSTEM, "Sprawdzenie schematu bazy");
                new SchemaValidator(config).Validate();
            }
            catch
            {
                isFailure = true;
            }
            if (!isFailure)
                return;
            try
            {
                logger.trace(LoggerChannels.SYSTEM, "Aktualizacja schematu bazy");
                new SchemaUpdate(config).Execute(true, true);
            }
            catch (Exception e)
            {
                logger.error(LoggerChannels.SYSTEM, e.Message);
            }
        }

        /// <summary>
        /// Called before writes that create inventory records and in the parameterless
        /// openInventory. Because it throws, the caller's transaction is never committed.
        /// </summary>
        private void throwIfNotAllowed()
        {
            if (!isAllowed)
                throw new Exception("Ograniczenie licencyjne!");
        }

        /// <summary>
        /// Each call replaces the previous state. A null token, a token that fails to decrypt, or
        /// decrypted text other than the fixed marker all clear the gate. Only an exact match of
        /// the marker sets it.
        /// </summary>
        public void setAllowActions(string encrypted)
        {
            if (encrypted == null)
            {
                isAllowed = false;
                return;
            }

            string decrypted;
            try
            {
                decrypted = cryptoSymmetric.Decrypt(encrypted);
            }
            catch
            {
                isAllowed = false;
                return;
            }

            if (decrypted.Equals("ValidLicenseIsOK"))
            {
                isAllowed = true;
                return;
            }

            isAllowed = false;
        }

        public ISession currentSession
        {
            get
            {
                if (SessionFactory == null)
                {
                    SessionFactory = createSessionFactory();
                }
                return null;
            }
        }

        /// <summary>
        /// Loads every inventory record into memory and sums both values, rounding only the final
        /// totals to 2 places. For example, records (Amount 2, UnitPrice 1.5, UnitPrice2 2) and (3,
        /// 0.333, 0.5) give 3 + 0.999 = 3.999, rounded to 4.0, and 4 + 1.5 = 5.5. An empty table
        /// gives (0, 0). It opens its own session, so it sees only committed data.
        /// </summary>
        public Tuple<double, double> getAllInventoryValue()
        {
            Tuple<double, double> ret;
            using (var session = SessionFactory.OpenSession())
            {
                var result = 0.0;
                var result2 = 0.0;
                session.Query<InventoryRecord>().ForEach(x =>
                {
                    result += (x.Amount * x.UnitPrice);
                    result2 += (x.Amount * x.UnitPrice2);
                });
                ret = new Tuple<double, double>(Math.Round(result, 2), Math.Round(result2, 2));
            }

            return ret;
        }

        /// <summary>
        /// A record with a positive Id counts as an update and gets a new LastUpdate. Id 0 counts
        /// as new and must pass the licence gate. The product check throws before anything is
        /// saved. A negative Id is saved without a timestamp and still raises the update event. The
        /// event is raised after the commit, while this session is still open, and carries totals
        /// read through a second session.
        /// </summary>
        public void addOrUpdateInventoryRecord(InventoryRecord inventoryRecord)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var isNew = false;
                if (inventoryRecord.Id > 0)
                {
                    inventoryRecord.LastUpdate = DateTime.Now;
                }
                if (inventoryRecord.Product.Id < 1)
                {
                    throw new Exception("Błąd bazy danych! inventoryRecord.ProductId < 1");
                }
                if (inventoryRecord.Id == 0)
                {
                    isNew = true;
                    throwIfNotAllowed();
                }
                // Commits the transaction opened above, so this method must not commit again.
                addOrUpdateRecord(inventoryRecord, session, transaction);
                logger.logTrace("BEFORE dbManager | addOrUpdateInventoryRecord | this.onInventoryRecordAdd if != null");
                if(DisableEvents) return;
                if (isNew == true && onAddInventoryRecords != null)
                {
                    logger.logTrace("BEFORE dbManager | addOrUpdateInventoryRecord | this.onInventoryRecordAdd");
                    onAddInventoryRecords?.Invoke(new List<InventoryRecord> { inventoryRecord }, getAllInventoryValue());
                    logger.logTrace("AFTER dbManager | addOrUpdateInventoryRecord | this.onInventoryRecordAdd");
                }
                else if (isNew == false)
                    onUpdateInventoryRecords?.Invoke(new List<InventoryRecord> { inventoryRecord }, getAllInventoryValue());
            }
        }

        /// <summary>
        /// The licence check runs inside the classifying loop, before any save. One new record
        /// without a licence therefore aborts the whole list, and nothing is written. Records with
        /// a negative Id join neither list but are still saved. If any record was added, only the
        /// add event fires, so the updated records of a mixed list raise no update event.
        /// </summary>
        public void addOrUpdateInventoryRecordList(List<InventoryRecord> inventoryRecordList)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var addedList = new List<InventoryRecord>();
                var updatedList = new List<InventoryRecord>();
                foreach (var record in inventoryRecordList)
                {
                    if (record.Id > 0)
                    {
                        record.LastUpdate = DateTime.Now;
                        updatedList.Add(record);
                    }
                    else if (record.Id == 0)
                    {
                        addedList.Add(record);
                        throwIfNotAllowed();
                    }
                }
                AddOrUpdateRecordList(inventoryRecordList, session, transaction);
                if(DisableEvents) return;
                logger.logTrace("BEFORE dbManager | addOrUpdateInventoryRecord LIST | this.onInventoryRecordAdd if != null");
                if (addedList.Count > 0)
                {
                    logger.logTrace("BEFORE dbManager | addOrUpdateInventoryRecord LIST | this.onInventoryRecordAdd");
                    onAddInventoryRecords?.Invoke(addedList, getAllInventoryValue());
                    logger.logTrace("AFTER dbManager | addOrUpdateInventoryRecord LIST | this.onInventoryRecordAdd");
                }
                else if (updatedList.Count > 0)
                    onUpdateInventoryRecords?.Invoke(updatedList, getAllInventoryValue());
            }
        }

        /// <summary>
        /// Writes imported records in chunks of 20, each in its own transaction on one shared
        /// session, and skips the licence check. For example, 45 records form chunks of 20, 20 and
        /// 5 (indices 0-19, 20-39 and 40-44). If a chunk fails, it is rolled back and retried
        /// record by record. Every record with Id of 0 or less counts as added. Records are listed
        /// before saving, so the events name every attempted record.
        /// </summary>
        public void addOrUpdateImportedInventoryRecordList(List<InventoryRecord> irRecords)
        {
            const int chunkSize = 20;
            // A null list throws, while an empty list returns at once without opening a session or
            // raising events.
            if (irRecords == null) throw new ArgumentNullException("List is null");
            if (irRecords.Count == 0) return;
            var chunks = irRecords.Select((x, i) => new {Index = i, Value = x})
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList()).ToList();
            var addedList = new List<InventoryRecord>();
            var updatedList = new List<InventoryRecord>();
            using (var session = SessionFactory.OpenSession())
            {
                foreach (var irList in chunks)
                {
                    using (var transaction = session.BeginTransaction())
                    {
                        try
                        {
                            foreach (var ir in irList)
                            {
                                if (ir.Id > 0)
                                {
                                    ir.LastUpdate = DateTime.Now;
                                    updatedList.Add(ir);
                                }
                                else
                                {
                                    addedList.Add(ir);
                                }
                                session.SaveOrUpdate(ir);
                            }
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            logger.error(LoggerChannels.SYSTEM, ex.Message);
                            logger.logAppMainException(ex);
                            Console.WriteLine(ex);
                            addOrUpdateImportedInventorySingleRecord(irList, session);
                        }
                    }
                }
            }
            // Events fire only after the session is closed, update before add. Each event has its
            // own totals query.
            if(DisableEvents) return;
            if (updatedList.Count > 0)
                onUpdateImportInventoryRecords?.Invoke(updatedList, getAllInventoryValue());
            if (addedList.Count > 0)
                onAddingImportInventoryRecords?.Invoke(addedList, getAllInventoryValue());
        }

        /// <summary>
        /// Retries a failed chunk one record at a time, each in its own transaction on the caller's
        /// session. An exception thrown inside the fresh-session retry is not caught here. It
        /// leaves the import method from inside its catch block, skipping the chunks that remain.
        /// </summary>
        private void addOrUpdateImportedInventorySingleRecord(List<InventoryRecord> inventoryRecords, ISession session)
        {
            foreach (var record in inventoryRecords)
            {
                using (var transaction = session.BeginTransaction())
                {
                    try
                    {
                        session.SaveOrUpdate(record);
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        // The caller's session stays open for the next chunks, emptied of the failed
                        // state; the record is written again in a session of its own.
                        session.Clear();
                        using (var newSession = SessionFactory.OpenSession())
                        using (var newTransaction = newSession.BeginTransaction())
                        {
                            newSession.Delete(record);
                            newSession.SaveOrUpdate(record);
                            newTransaction.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges records of the same product with equal UnitPrice and UnitPrice2 into the record
        /// whose Id matches the argument. For example, matches 5 (Amount 2), 9 (3) and 12 (1.5)
        /// with argument Id 9 leave record 9 at 6.5 and delete records 5 and 12. The amounts come
        /// from the database, not from the argument. If two or more records match, the argument's
        /// Id must be one of them, or First throws. No event is raised.
        /// </summary>
        public void unifyDoubleInventoryRecords(InventoryRecord inventoryRecord)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var foundList =
                    session.Query<InventoryRecord>()
                        .Where(
                            ir =>
                                ir.Product.Id == inventoryRecord.Product.Id && ir.UnitPrice == inventoryRecord.UnitPrice &&
                                ir.UnitPrice2 == inventoryRecord.UnitPrice2).ToList();
                if (foundList.Count <= 1)
                    return;
                var recordWithGoodId = foundList.First(x => x.Id == inventoryRecord.Id);
                foreach (var element in foundList)
                {
                    if (element.Id != recordWithGoodId.Id)
                    {
                        recordWithGoodId.Amount = recordWithGoodId.Amount + element.Amount;
                        session.Delete(element);
                    }
                }
                recordWithGoodId.LastUpdate = DateTime.Now;
                session.SaveOrUpdate(recordWithGoodId);
                transaction.Commit();
            }
        }

        /// <summary>
        /// An unknown id commits nothing and raises no event. The event lists the ids of the
        /// entities that were actually deleted.
        /// </summary>
        public void deleteInventoryRecord(int id)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var result = session.QueryOver<InventoryRecord>().Where(x => x.Id == id).List();
                if (result.Any())
                {
                    foreach (var record in result)
                        session.Delete(record);
                    transaction.Commit();
                    if (DisableEvents) return;
                    onDeleteInventoryRecords?.Invoke(result.Select(x => x.Id).ToList(), getAllInventoryValue());
                }
            }
        }

        /// <summary>
        /// Deletes only ids that match exactly one record. A failed Delete skips that id. All
        /// removals share one commit at the end. The delete event fires even when no id matched,
        /// carrying an empty list.
        /// </summary>
        public void deleteInventoryRecordList(IEnumerable<int> ids)
        {
            var successDeletedIdsList = new List<int>();
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                foreach (var id in ids)
                {
                    var result = session.Query<InventoryRecord>().Where(x => x.Id == id).ToList();
                    if (result.Count == 1)
                    {
                        try
                        {
                            session.Delete(result.First());
                            successDeletedIdsList.Add(result.First().Id);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
                transaction.Commit();
            }
            if (DisableEvents) return;
            onDeleteInventoryRecords?.Invoke(successDeletedIdsList, getAllInventoryValue());
        }

        /// <summary>
        /// A backup is taken before the wipe unless the call comes from a restore. The HQL delete
        /// removes every inventory record. Removing the open-inventory marker and all import
        /// markers in the same transaction closes the inventory, so getInventoryStatus returns
        /// false afterwards.
        /// </summary>
        public void deleteAllInventoryRecords(bool restoreBackup = false)
        {
            if(!restoreBackup)
            	ArchiveInventory.CreateBackup("Usuń wszystkie rekordy");

            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                session.Delete("from InventoryRecord");
                var toDelete = session.Query<AppData>().Where(x => x.KeyName == appData_Inventory).ToList();
                // The marker is deleted only when exactly one exists. Two or more rows are left in
                // place.
                if (toDelete.Count == 1)
                    session.Delete(toDelete[0]);

                toDelete = session.Query<AppData>().Where(x => x.KeyName == appData_ImportedInventoryId).ToList();
                foreach (var appRecord in toDelete)
                    session.Delete(appRecord);

                transaction.Commit();
            }
            if (DisableEvents) return;
            onDeleteAllInventory?.Invoke();
        }

        /// <summary>
        /// Inserts every record as new with Save in one transaction. An exception thrown by any
        /// record stops the method before the commit.
        /// </summary>
        public void addAppDataRecordsList(IEnumerable<AppData> records)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                foreach (var record in records)
                {
                    session.Save(record);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Returns null unless exactly one record has this id. The entity is used after its session
        /// has closed.
        /// </summary>
        public InventoryRecord getInventoryRecordById(int id)
        {
            InventoryRecord retVal;
            using (var session = SessionFactory.OpenSession())
            {
                var result = session.Query<InventoryRecord>().Where(x => x.Id == id).ToList();
                retVal = result.Count == 1 ? result[0] : null;
            }
            return retVal;
        }

        /// <summary>
        /// True only when exactly one open-inventory marker exists. No marker, or more than one,
        /// reads as closed.
        /// </summary>
        public bool getInventoryStatus()
        {
            using (var session = SessionFactory.OpenSession())
            {
                var result = session.Query<AppData>().Where(x => x.KeyName == appData_Inventory).ToList();
                if (result.Count == 1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The inner joins drop records whose product or unit is missing. Rows are sorted by
        /// product code as plain text. showOnlyDiff keeps only rows where the counted amount
        /// differs from the warehouse amount. Each Value is rounded per row. For example, Amount 3
        /// at UnitPrice 0.333 gives 0.999, shown as 1.0.
        /// </summary>
        public List<InventoryRecordVdc> getAllInventoryRecordsMapped(bool showOnlyDiff = false)
        {
            using (var session = SessionFactory.OpenSession())
            {
                var result = (from inventory in session.Query<InventoryRecord>()
                    join products in session.Query<Product>() on inventory.Product.Id equals products.Id
                    select new { inventory, products } into t
                    join units in session.Query<Unit>() on t.products.UnitId equals units.Id
                    orderby t.products.Code
                    select new { t, units }).AsQueryable();

                if (showOnlyDiff)
                {
                    result = result.Where(x => x.t.inventory.WarehauseAmount != x.t.inventory.Amount);
                }

                var finalResult = result.Select(t => new InventoryRecordVdc()
                {
                    InventoryRecordId = t.t.inventory.Id,
                    Amount = t.t.inventory.Amount,
                    WarehauseAmount = t.t.inventory.WarehauseAmount,
                    UnitPrice = t.t.inventory.UnitPrice,
                    UnitPrice2 = t.t.inventory.UnitPrice2,
                    ProductCode = t.t.products.Code,
                    ProductName = t.t.products.Name,
                    UnitShortName = t.units.ShortName,
                    Value = Math.Round(t.t.inventory.Amount * t.t.inventory.UnitPrice, 2),
                    Value2 = Math.Round(t.t.inventory.Amount * t.t.inventory.UnitPrice2, 2),
                    LastUpdate = t.t.inventory.LastUpdate
                });
                return finalResult.ToList();
            }
        }

        /// <summary>
        /// Same projection as the overload above, limited to one exact product code. With joined
        /// ordering and a single code, the sort has no visible effect.
        /// </summary>
        public List<InventoryRecordVdc> getAllInventoryRecordsMapped(string productCode, bool showOnlyDiff = false)
        {
            List<InventoryRecordVdc> finalResult;
            using (var session = SessionFactory.OpenSession())
            {
                var result = (from inventory in session.Query<InventoryRecord>()
                    join products in session.Query<Product>() on inventory.Product.Id equals products.Id
                    select new {inventory, products} into t
                    join units in session.Query<Unit>() on t.products.UnitId equals units.Id
                    where t.products.Code == productCode
                    orderby t.products.Code
                    select new {t, units}).AsQueryable();

                if (showOnlyDiff)
                {
                    result = result.Where(x => x.t.inventory.WarehauseAmount != x.t.inventory.Amount);
                }

                finalResult = result.Select(t => new InventoryRecordVdc
                {
                    InventoryRecordId = t.t.inventory.Id,
                    Amount = t.t.inventory.Amount,
                    WarehauseAmount = t.t.inventory.WarehauseAmount,
                    UnitPrice = t.t.inventory.UnitPrice,
                    UnitPrice2 = t.t.inventory.UnitPrice2,
                    ProductCode = t.t.products.Code,
                    ProductName = t.t.products.Name,
                    UnitShortName = t.units.ShortName,
                    Value = Math.Round(t.t.inventory.Amount*t.t.inventory.UnitPrice, 2),
                    Value2 = Math.Round(t.t.inventory.Amount*t.t.inventory.UnitPrice2, 2),
                    LastUpdate = t.t.inventory.LastUpdate
                }).ToList();
            }
            return finalResult;
        }

        /// <summary>
        /// Returns the raw entities, sorted by product id rather than by code, with no filtering.
        /// </summary>
        public List<InventoryRecord> getAllInventoryRecords()
        {
            List<InventoryRecord> resultList;
            using (var session = SessionFactory.OpenSession())
            {
                resultList = session.Query<InventoryRecord>().OrderBy(x => x.Product.Id).ToList();
            }

            return resultList;
        }

        /// <summary>
        /// Builds one projected column per entry of exportColumnsMaps, in list order, named by
        /// DisplayName. Property names this method does not know add no column. The two value
        /// columns are computed in SQL. The function has an empty start and end and uses "*" as its
        /// separator, so it renders as Amount * UnitPrice. With several columns, each row comes
        /// back as an object array.
        /// </summary>
        public IList<object> GetInventoryRecordsToExport(IList<ExportColumnsMap> exportColumnsMaps, bool onlyDiff = false)
        {
            InventoryRecord irAlias = null;
            Product productAlias = null;
            Unit unitAlias = null;
            var projectionList = Projections.ProjectionList();
            foreach(var column in exportColumnsMaps)
            {
                if (column.PropertyName.Equals("ProductCode")) projectionList.Add(Projections.Property(() => productAlias.Code).As(column.DisplayName));
                if (column.PropertyName.Equals("ProductName")) projectionList.Add(Projections.Property(() => productAlias.Name).As(column.DisplayName));
                if (column.PropertyName.Equals("InventoryAmount")) projectionList.Add(Projections.Property(() => irAlias.Amount).As(column.DisplayName));
                if (column.PropertyName.Equals("WarehauseAmount")) projectionList.Add(Projections.Property(() => irAlias.WarehauseAmount).As(column.DisplayName));
                if (column.PropertyName.Equals("UnitShortName")) projectionList.Add(Projections.Property(() => unitAlias.ShortName).As(column.DisplayName));
                if (column.PropertyName.Equals("InventoryUnitPrice")) projectionList.Add(Projections.Property(() => irAlias.UnitPrice).As(column.DisplayName));
                if (column.PropertyName.Equals("InventoryValue"))
                    projectionList.Add(
                        Projections.SqlFunction(
                            new VarArgsSQLFunction("", "*", ""),
                            NHibernateUtil.Double,
                            Projections.Property(() => irAlias.Amount),
                            Projections.Property(() => irAlias.UnitPrice)),
                        column.DisplayName);
                if (column.PropertyName.Equals("InventoryUnitPrice2"))
                    projectionList.Add(
                        Projections.Property(() => irAlias.UnitPrice2).As(column.DisplayName));
                if (column.PropertyName.Equals("InventoryValue2"))
                    projectionList.Add(
                        Projections.SqlFunction(
                            new VarArgsSQLFunction("", "*", ""),
                            NHibernateUtil.Double,
                            Projections.Property(() => irAlias.Amount),
                            Projections.Property(() => irAlias.UnitPrice2)),
                        column.DisplayName);
            }

            // Left joins keep records whose product or unit is missing, with null in those
            // columns, unlike the inner joins of the mapped queries.
            using (var session = SessionFactory.OpenSession())
            {
                var allResults = session.QueryOver(() => irAlias)
                    .Left.JoinAlias(x => x.Product, () => productAlias)
                    .Left.JoinAlias(() => productAlias.Unit, () => unitAlias)
                    .SelectList(
                        list => list.Select(projectionList));
                if (onlyDiff)
                    allResults.Where(x => x.WarehauseAmount != x.Amount);
                // Ordering by code length first and then by code puts numeric codes in natural
                // order. For example, "10", "9" and "100" come out as "9", "10" and "100".
                allResults = allResults
                    .OrderBy(Projections.SqlFunction("length", NHibernateUtil.Int32, Projections.Property(() => productAlias.Code))).Asc
                    .ThenBy(() => productAlias.Code).Asc;
                return allResults.List<object>();
            }
        }

        /// <summary>
        /// Inner joins drop records without a product or unit. The onlyDiff test is part of the
        /// query, so with false every row passes. Sorting happens in memory, first by code length
        /// and then by code, as in the export query above.
        /// </summary>
        public List<Inwentaryzator.DTO.InventoryExportRecord> GetInventoryExportRecords(bool onlyDiff)
        {
            using (var session = SessionFactory.OpenSession())
            {
                var result = from inventory in session.Query<InventoryRecord>()
                    join products in session.Query<Product>() on inventory.Product.Id equals products.Id
                    join units in session.Query<Unit>() on products.UnitId equals units.Id
                    where !onlyDiff || inventory.WarehauseAmount != inventory.Amount
                    select new Inwentaryzator.DTO.InventoryExportRecord
                    {
                        ProductCode = products.Code,
                        ProductName = products.Name,
                        InventoryAmount = inventory.Amount,
                        InventoryUnitPrice = inventory.UnitPrice,
                        InventoryUnitPrice2 = inventory.UnitPrice2,
                        UnitShortName = units.ShortName,
                        UnitName = units.Name,
                        WarehauseAmount = inventory.WarehauseAmount
                    };
                return result.ToList().OrderBy(x => x.ProductCode.Length).ThenBy(x => x.ProductCode).ToList();
            }
        }

        /// <summary>
        /// Takes a backup first, then sets every Amount to 0 on tracked entities. With
        /// FlushMode.Commit the changes reach the database as one batch at commit. For the event,
        /// the query runs again in the same session, so it returns the same zeroed instances.
        /// </summary>
        public void clearInventoryAmountValue()
        {
            ArchiveInventory.CreateBackup("Wyzeruj ilości wszystkich pozycji");
            using (var session = SessionFactory.OpenSession())
            {
                session.FlushMode = FlushMode.Commit;
                using (var transaction = session.BeginTransaction())
                {
                    var all = session.Query<InventoryRecord>();
                    all.ForEach(x => x.Amount = 0);
                    transaction.Commit();
                    if (DisableEvents) return;
                    onUpdateInventoryRecords?.Invoke(all.ToList(), getAllInventoryValue());
                }
            }
        }
        
        /// <summary>
        /// Same flow as clearInventoryAmountValue, but both unit prices are set to 0 and amounts
        /// stay as they are.
        /// </summary>
        public void clearInventoryPriceValue()
        {
            ArchiveInventory.CreateBackup("Wyzeruj Ceny wszystkich pozycji");
            using (var session = SessionFactory.OpenSession())
            {
                session.FlushMode = FlushMode.Commit;
                using (var transaction = session.BeginTransaction())
                {
                    var all = session.Query<InventoryRecord>();
                    all.ForEach(x =>
                    {
                        x.UnitPrice = 0;
                        x.UnitPrice2 = 0;
                    });
                    transaction.Commit();
                    if (DisableEvents) return;
                    onUpdateInventoryRecords?.Invoke(all.ToList(), getAllInventoryValue());
                }
            }
        }

        /// <summary>
        /// Returns null unless exactly one open marker exists. The text is parsed with the current
        /// culture, so the culture it was written in must match the one reading it.
        /// </summary>
        public DateTime? getInventoryOpenDate()
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var inventoryStarted = session.Query<AppData>().Where(x => x.KeyName == appData_Inventory).ToList();
                if (inventoryStarted.Count == 1)
                {
                    return DateTime.Parse(inventoryStarted[0].Value1);
                }
            }
            return null;
        }

        /// <summary>
        /// Requires the licence gate. The call does nothing when exactly one marker already exists.
        /// Otherwise it stores the current time as current-culture text, which keeps whole seconds
        /// but drops milliseconds.
        /// </summary>
        public void openInventory()
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                throwIfNotAllowed();
                var inventoryStarted = session.Query<AppData>().Where(x => x.KeyName == appData_Inventory).ToList();
                if (inventoryStarted.Count == 1)
                    return;
                var appDataRecord = new AppData()
                {
                    KeyName = appData_Inventory,
                    Value1 = DateTime.Now.ToString(System.Globalization.CultureInfo.CurrentCulture)
                };
                session.SaveOrUpdate(appDataRecord);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this one skips the licence check and throws when an
        /// inventory is already open.
        /// </summary>
        public void openInventory(DateTime openInventoryDate)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var inventoryStarted = session.Query<AppData>().Where(x => x.KeyName == appData_Inventory).ToList();
                if (inventoryStarted.Count == 1)
                    throw new Exception("Inventory already opened!!!");
                var appDataRecord = new AppData()
                {
                    KeyName = appData_Inventory,
                    Value1 = openInventoryDate.ToString(System.Globalization.CultureInfo.CurrentCulture)
                };
                session.SaveOrUpdate(appDataRecord);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Always writes a new marker, with no duplicate check. checkIfImportExists is what reads
        /// these rows.
        /// </summary>
        public void addInventoryImport(DateTime inventoryOpenDate, string importId)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var appDataRecord = new AppData()
                {
                    KeyName = appData_ImportedInventoryId,
                    Value1 = inventoryOpenDate.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    Value2 = importId
                };
                session.SaveOrUpdate(appDataRecord);
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// With no open inventory, GetValueOrDefault yields the default DateTime
        /// (DateTime.MinValue), and that value is written as the marker date.
        /// </summary>
        public void addInventoryImport(string importId)
        {
            var inventoryOpenDate = getInventoryOpenDate().GetValueOrDefault();
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var newAppDataRecord = new AppData()
                {
                    KeyName = appData_ImportedInventoryId,
                    Value1 = inventoryOpenDate.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    Value2 = importId
                };
                session.SaveOrUpdate(newAppDataRecord);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Key and import id are filtered in SQL, while the date text is parsed and compared in
        /// memory. Stored dates keep only whole seconds. So a query time of 12:30:15.500 does not
        /// equal a stored 12:30:15, which parses back as 12:30:15.000.
        /// </summary>
        public bool checkIfImportExists(string importId, DateTime importInventoryOpenDate)
        {
            bool exists;
            using (var session = SessionFactory.OpenSession())
            {
                exists =
                    session.Query<AppData>()
                        .Where(x => x.KeyName == appData_ImportedInventoryId && x.Value2 == importId)
                        .AsEnumerable()
                        .Where(x => DateTime.Parse(x.Value1).Equals(importInventoryOpenDate))
                        ?.Any() ?? false;
            }
            return exists;
        }

        /// <summary>
        /// Uses the current opening date, or the default DateTime when no inventory is open,
        /// matching what the single-argument addInventoryImport writes.
        /// </summary>
        public bool checkIfImportExists(string importId)
        {
            var importInventoryOpenDate = getInventoryOpenDate().GetValueOrDefault();

            return checkIfImportExists(importId, importInventoryOpenDate);
        }

        /// <summary>
        /// Commits the caller's transaction right after the delete, so the caller must not commit
        /// it again.
        /// </summary>
        private void deleteRecord(object record, ISession session, ITransaction transaction)
        {
            session.Delete(record);
            transaction.Commit();
        }

        /// <summary>
        /// The commit inside this method ends the caller's transaction. Anything the caller does
        /// afterwards runs outside any transaction.
        /// </summary>
        private void addOrUpdateRecord(object record, ISession session, ITransaction transaction)
        {
            session.SaveOrUpdate(record);
            transaction.Commit();
        }

        /// <summary>
        /// Saves every item in one transaction and commits once. A failure on any item leaves the
        /// whole list uncommitted.
        /// </summary>
        private void AddOrUpdateRecordList<T>(IEnumerable<T> recordsList, ISession session, ITransaction transaction)
        {
            foreach (var record in recordsList)
                session.SaveOrUpdate(record);
            transaction.Commit();
        }

        /// <summary>
        /// Loads and deletes every row of T but does not commit, leaving the commit to the caller's
        /// transaction.
        /// </summary>
        private void DeleteAllRecords<T>(ISession session, ITransaction transaction)
        {
            foreach (var record in session.Query<T>().ToList())
                session.Delete(record);
        }

        /// <summary>
        /// Reads Base64-wrapped JSON stored under the key "CustomColumSettings", which Save writes
        /// in the same spelling. A missing row, an empty value or any exception yields a fresh
        /// default settings object.
        /// </summary>
        public CustomColumnSettings GetCustomColumnSettings()
        {
            var settings = new CustomColumnSettings();
            try
            {
                using (var session = SessionFactory.OpenSession())
                {
                    var result = session.Query<AppData>().FirstOrDefault(x => x.KeyName == "CustomColumSettings");
                    if (result == null || String.IsNullOrEmpty(result.Value1))
                    {
                        return settings;
                    }
                    settings = new JsonSerializer().DeserializeBase64<CustomColumnSettings>(result.Value1);
                }
            }
            catch (Exception)
            {
            }
            return settings;
        }

        /// <summary>
        /// Deletes every row under the key and inserts one new row in the same transaction, so
        /// exactly one copy remains. Value2 keeps the save time as short date plus long time text.
        /// </summary>
        public void SaveCustomColumnSettings(CustomColumnSettings customColumnSettings)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var remove = session.Query<AppData>().Where(x => x.KeyName == "CustomColumSettings");
                foreach (var element in remove)
                    session.Delete(element);
                var serializer = new JsonSerializer();
                var serialized = serializer.SerializeBase64(customColumnSettings);
                var newAppData = new AppData()
                {
                    KeyName = "CustomColumSettings",
                    Value1 = serialized,
					Value2 = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()
				};
                session.SaveOrUpdate(newAppData);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Returns an empty list when no settings are stored. Unlike GetCustomColumnSettings,
        /// deserialization errors are not caught and reach the caller.
        /// </summary>
        public IList<ExportColumnsMap> GetExportColumnSettings()
        {
            using (var session = SessionFactory.OpenSession())
            {
                var result = session.Query<AppData>().FirstOrDefault(x => x.KeyName == "CsvExportColumns");
                if (result == null || String.IsNullOrEmpty(result.Value1))
                {
                    return new List<ExportColumnsMap>();
                }
                var deserialized = new JsonSerializer().DeserializeBase64<List<ExportColumnsMap>>(result.Value1);

                return deserialized;
            }
        }

        /// <summary>
        /// Replaces every stored copy with one new row in a single transaction, in the same Base64
        /// JSON format that GetExportColumnSettings reads.
        /// </summary>
        public void SaveExportColumnSettings(IList<ExportColumnsMap> customColumnSettings)
        {
            using (var session = SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var remove = session.Query<AppData>().Where(x => x.KeyName == "CsvExportColumns");
                foreach (var element in remove)
                    session.Delete(element);
                var serializer = new JsonSerializer();
                var serialized = serializer.SerializeBase64(customColumnSettings);
                var newAppData = new AppData()
                {
                    KeyName = "CsvExportColumns",
                    Value1 = serialized,
                    Value2 = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()
                };
                session.SaveOrUpdate(newAppData);
                transaction.Commit();
            }
        }
    }
}
