/*
 * Checks what Database.Manager stores and reads back for column and export settings, and how
 * SessionContext binds and releases an NHibernate session over the program's database file. Both
 * tests change shared state, either the saved settings or the database file itself, and put it
 * back before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventories.DataAccess;
using Inventories.DataAccess.Entities;
using Inventories.Domain.Export;
using Inwentaryzator.Models.CustomSettings;
using NHibernate.Context;
using NHibernate.Linq;
using Xunit;

namespace Inwentaryzator.Tests
{
    public class SettingsAndSessionTests
    {
        [Fact]
        public void ColumnSettingsAndExportColumnsComeBackAsSaved()
        {
            var db = Database.Manager;
            // ShowValue false checks that a false flag survives the round trip too, not only the
            // true ones.
            db.SaveCustomColumnSettings(new CustomColumnSettings { ShowWhAmount = true, ShowValue = false, CustomNameUnitPrice2 = "Cena zakupu" });
            var settings = db.GetCustomColumnSettings();
            Assert.True(settings.ShowWhAmount);
            Assert.False(settings.ShowValue);
            Assert.Equal("Cena zakupu", settings.CustomNameUnitPrice2);

            db.SaveExportColumnSettings(new List<ExportColumnsMap>
            {
                new ExportColumnsMap { Id = 1, PropertyName = "ProductCode", DisplayName = "Kod", MappedToPropertyName = "Kod towaru" },
                new ExportColumnsMap { Id = 2, PropertyName = "Amount", DisplayName = "Ilość", IsGenerated = true }
            });
            var columns = db.GetExportColumnSettings();
            // A map saved without MappedToPropertyName reads back as null, and the list keeps the
            // order in which it was saved.
            Assert.Equal(new[] { "Kod towaru", null }, columns.Select(x => x.MappedToPropertyName));
            Assert.Equal(new[] { "Kod", "Ilość" }, columns.Select(x => x.DisplayName));
            Assert.True(columns[1].IsGenerated);

            // The other tests count on the defaults.
            db.SaveCustomColumnSettings(new CustomColumnSettings());
            db.SaveExportColumnSettings(new List<ExportColumnsMap>());
        }

        [Fact]
        public void SessionContextWritesToTheProgramsDatabaseFile()
        {
            // DatabaseConfig opens the program's file with a password of its own, so DBManager's file is set aside
            // while it makes and fills a file of its own at the same path.
            Assert.NotNull(Database.Manager);
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Inwentaryzator", "inwentaryzator.db");
            // The real file is moved aside. In finally, the test's file is deleted and the
            // original moved back, whether or not an assertion failed.
            File.Move(file, file + ".bak");
            try
            {
                var config = new DatabaseConfig("inwentaryzator");
                var row = new AppData("SessionContextTest") { Value1 = "nowe" };
                using (var context = new SessionContext(config))
                {
                    config.GetCurrentSession().Save(row);
                    // A nested context leaves this one's session open.
                    using (new SessionContext(config)) { }
                    row.Value1 = "zapisane";
                    // The change made after Save is written only by Flush, because the session
                    // still tracks the row. Reading zapisane later therefore shows that the
                    // session stayed open through the nested context.
                    context.Flush();
                }
                // Disposing the outer context unbinds its session from the factory.
                Assert.False(CurrentSessionContext.HasBind(config.SessionFactory));
                using (var session = config.OpenSession())
                {
                    // A fresh session reads the row by its key to see what actually reached the
                    // file.
                    Assert.Equal("zapisane", session.Query<AppData>().Single(x => x.KeyName == "SessionContextTest").Value1);
                }
            }
            finally
            {
                File.Delete(file);
                File.Move(file + ".bak", file);
            }
        }
    }
}
