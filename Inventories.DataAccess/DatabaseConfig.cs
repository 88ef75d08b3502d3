/*
 * Builds and holds the NHibernate session factory for an SQLite database file kept in a folder
 * under the machine-wide application data directory. The factory is built lazily the first time
 * SessionFactory is read, which runs InitDatabase. InitDatabase prepares the folder, makes the
 * file name a full path, builds the configuration (creating or updating the schema on the way) and
 * binds one open session to the calling thread. OpenSession gives a new, unbound session.
 * GetCurrentSession returns the session bound to the current thread, which the thread-static
 * context keeps separately for each thread.
 */
using System;
using System.IO;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Context;
using NHibernate.Tool.hbm2ddl;
using Inventories.DataAccess.Mappings;

namespace Inventories.DataAccess
{
    public class DatabaseConfig
    {
        public string ConnectionString { get; }
        private ISessionFactory sessionFactory;
        private string dbFilename = "inwentaryzator.db";
        private string productsDbFilename = "products.db";

        public DatabaseConfig(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public ISessionFactory SessionFactory
        {
            get
            {
                // The first read triggers InitDatabase with the connection string given to the
                // constructor; after that, the same factory is returned.
                if (this.sessionFactory == null)
                {
                    this.InitDatabase(this.ConnectionString);
                }

                return this.sessionFactory;
            }
        }

        public void InitDatabase(string connectionString)
        {
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }

            var programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Inwentaryzator";
            if (!System.IO.Directory.Exists(programDataPath))
            {
                System.IO.Directory.CreateDirectory(programDataPath);
            }

            // Giving the built-in Users group full control lets any local user create and write
            // the database file. If setting the ACL fails, the exception is swallowed and
            // initialization goes on with the folder's existing permissions.
            try
            {
                AccessPermissions.SetFullAccessPermissionsForBuiltinUsers(programDataPath);
            }
            catch (Exception)
            {

            }

            // The names must be absolute before the configuration is built, because the schema
            // check runs File.Exists on dbFilename and SQLite opens that same path.
            this.dbFilename = programDataPath + @"\" + this.dbFilename;
            this.productsDbFilename = programDataPath + @"\" + this.productsDbFilename;

            var configuration = this.CreateConfiguration(connectionString);
            this.sessionFactory = configuration.BuildSessionFactory();

            // auto-bind the new session
            if (!CurrentSessionContext.HasBind(this.sessionFactory))
            {
                CurrentSessionContext.Bind(this.OpenSession());
            }
        }

        private NHibernate.Cfg.Configuration CreateConfiguration(string connectionString)
        {
            return Fluently.Configure()
                .Database(SQLiteConfiguration.Standard.UsingFileWithPassword(this.dbFilename, "YOUR_DB_PASSWORD").ShowSql())
                .CurrentSessionContext<ThreadStaticSessionContext>()
                .Mappings(m =>
                {
                    m.FluentMappings.Add<AppDataEntityMap>();
                    m.FluentMappings.Add<ArchiveInventoryEntityMap>();
                    m.FluentMappings.Add<InventoryRecordEntityMap>();
                    m.FluentMappings.Add<ProductEntityMap>();
                    m.FluentMappings.Add<UnitEntityMap>();
                })
                .ExposeConfiguration(cfg => {

                    cfg.SetProperty("connection.isolation","ReadCommitted");

                    // The ExposeConfiguration callback runs during BuildConfiguration, so the
                    // schema is checked, created or updated before BuildSessionFactory runs.
                    this.ValidateSchemaForConfiguration(cfg);

                })
                .BuildConfiguration()
                .SetProperty("transaction.factory_class", "NHibernate.Transaction.AdoNetTransactionFactory");

        }

        private void ValidateSchemaForConfiguration(NHibernate.Cfg.Configuration config)
        {
            // With no file, SchemaExport.Create prints the DDL and runs it, which creates the file
            // with every mapped table. With an existing file, a failed validation falls through to
            // SchemaUpdate, which adds missing tables and columns.
            if (!File.Exists(this.dbFilename))
            {
                // This just quickly creates a new database with the schema.
                new SchemaExport(config).Create(true, true);
            }
            else
            {
                var isSchemaUpdateNeeded = false;

                try
                {
                    new SchemaValidator(config).Validate();
                }
                catch
                {
                    isSchemaUpdateNeeded = true;
                }

                if (isSchemaUpdateNeeded)
                {
                    // An update error is passed on, so the factory is not built on a
                    // schema that still mismatches.
                    try
                    {
                        new SchemaUpdate(config).Execute(true, true);
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }


            }
        }

        public ISession OpenSession()
        {
            return this.SessionFactory.OpenSession();
        }

        public ISession GetCurrentSession()
        {
            return this.SessionFactory.GetCurrentSession();

        }
    }
}
