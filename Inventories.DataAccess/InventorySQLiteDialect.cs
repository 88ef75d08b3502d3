/*
 * SQLite dialect that registers DOUBLE for doubles, DATETIME for the date and time types and BOOL
 * for booleans, so schema DDL generated with this dialect uses those type names.
 */
using System.Data;
using NHibernate.Dialect;

namespace Inventories.DataAccess
{
    public class InventorySQLiteDialect : SQLiteDialect
    {
        public InventorySQLiteDialect()
        {
            this.RegisterColumnType(DbType.Double, "DOUBLE");
            this.RegisterColumnType(DbType.Date, "DATETIME");
            this.RegisterColumnType(DbType.DateTime, "DATETIME");
            this.RegisterColumnType(DbType.Time, "DATETIME");
            this.RegisterColumnType(DbType.Boolean, "BOOL");
        }
    }
}
