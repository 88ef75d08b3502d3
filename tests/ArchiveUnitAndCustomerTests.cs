using System;
using System.Collections.Generic;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.Data.Models;
using Xunit;

namespace Inwentaryzator.Tests
{
    public class ArchiveUnitAndCustomerTests
    {
        [Fact]
        public void ZeroingAmountsArchivesTheCountFirstAndTheArchiveCanBeDeleted()
        {
            var db = Database.Empty();
            // The archive total expected below is 7.5, which is 3 × 2.5 from this call.
            Database.Count(Database.Product("41", "Cukier"), 3, 2.5);

            // Zeroing must archive first: afterwards the amount is 0 but the archive still holds
            // 3.
            db.clearInventoryAmountValue();

            Assert.Equal(0, db.getAllInventoryRecords().Single().Amount);
            var archive = db.ArchiveInventory.GetAllArchiveInventory().First();
            Assert.Equal("Wyzeruj ilości wszystkich pozycji", archive.OpName);
            Assert.Equal(7.5, archive.TotalCountedAmount);
            var record = db.ArchiveInventory.GetDecompresedInventoryBackup(archive.Id).InventoryRecords.Single();
            Assert.Equal(3, record.Amount);
            Assert.Equal("Cukier", record.Product.Name);
            var compressed = db.ArchiveInventory.GetInventoryBackupCompresedString(archive.Id);
            Assert.NotEmpty(compressed);
            Assert.Equal(3, compressed.DecompresZipAndDeserialize<BackupInventoryRecord>().InventoryRecords.Single().Amount);
            // An unknown archive id gives a null or empty string rather than an exception.
            Assert.True(string.IsNullOrEmpty(db.ArchiveInventory.GetInventoryBackupCompresedString(-1)));

            db.ArchiveInventory.DeleteArchive(archive.Id);
            Assert.Null(db.ArchiveInventory.GetArchiveInventoryById(archive.Id));
            Assert.DoesNotContain(db.ArchiveInventory.GetAllArchiveInventory(), x => x.Id == archive.Id);
        }

        [Fact]
        public void UnitsAreAddedFoundMadeDefaultAndDeleted()
        {
            var units = Database.Manager.UnitOperator;
            var piece = units.GetUnitByShortName("szt");
            // IsDefault set on a new unit is not kept by AddOrUpdateUnit, as the next assert
            // shows.
            var box = new Unit { ShortName = "skrz", Name = "skrzynka", IsDefault = true };
            units.AddOrUpdateUnit(box);
            Assert.False(units.GetUnitByShortName("skrz").IsDefault);
            Assert.Equal(box.Id, units.GetUnitIdByShortName("skrz"));

            units.SetDefaultUnit(units.GetUnitByShortName("kg"));
            Assert.Equal("kg", units.GetDefaultUnit().ShortName);
            // SetDefaultUnit leaves exactly one default unit.
            Assert.Single(units.GetAllUnits(), x => x.IsDefault);
            // With no unit marked default, making one default adds no second set of units.
            var kg = units.GetUnitByShortName("kg");
            kg.IsDefault = false;
            units.AddOrUpdateUnit(kg);
            units.SetDefaultUnit(kg);
            Assert.Single(units.GetAllUnits(), x => x.ShortName == "szt");
            // A short name that does not exist resolves to the default unit's id.
            Assert.Equal(units.GetDefaultUnitId(), units.GetUnitIdByShortName("brak-takiej"));

            units.DeleteUnitByShorName("skrz");
            Assert.Null(units.GetUnitByShortName("skrz"));
            // Makes szt the default again for later tests using the same Database.Manager.
            units.SetDefaultUnit(piece);
            Assert.Equal(piece.Id, units.GetDefaultUnitId());
        }

        [Fact]
        public void CustomerWithItsLicencesIsSavedReadAndUpdated()
        {
            var licences = Database.Manager.LicenceDb;
            var customer = new Kontrahent
            {
                Guid = Guid.NewGuid(), Nazwa = "Sklep Żabka", Imie = "Jan", Nazwisko = "Kowalski", Email = "jan@example.com",
                Licencje = new List<Licence>
                {
                    new Licence { MachineId = "M1", ComputerName = "Kasa 1" },
                    new Licence { MachineId = "M2", ComputerName = "Kasa 2" }
                }
            };
            // Each licence must carry its customer's Guid before saving.
            customer.Licencje.ForEach(x => x.KontrahentGuid = customer.Guid);

            licences.SaveNewCustomerLicenceInformation(customer);
            var read = licences.GetCustomerInfo();
            Assert.Equal(customer.Guid, read.Guid);
            Assert.Equal("Sklep Żabka", read.Nazwa);
            Assert.Equal(new[] { "Kasa 1", "Kasa 2" }, read.Licencje.OrderBy(x => x.MachineId).Select(x => x.ComputerName));

            // The same customer as it comes from elsewhere, without the ids of this database.
            customer.Email = "biuro@example.com";
            customer.Licencje[1].ComputerName = "Zaplecze";
            licences.UpdateCustomerLicenceInformation(customer);
            var updated = licences.GetCustomerInfo();
            Assert.Equal("biuro@example.com", updated.Email);
            // The update keeps the stored customer and licence ids, so it edits the existing
            // records instead of adding new ones.
            Assert.Equal(read.Id, updated.Id);
            Assert.Equal(read.Licencje.Select(x => x.Id).OrderBy(x => x), updated.Licencje.Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { "Kasa 1", "Zaplecze" }, updated.Licencje.OrderBy(x => x.MachineId).Select(x => x.ComputerName));
        }
    }
}
