/*
 * Holds the four lists that CreateBackup loads in one transaction; SerializeAndCompresZip turns it
 * into the XmlInventory string, and DecompresZipAndDeserialize rebuilds it.
 */
using System;
using System.Collections.Generic;
using Inventories.DataAccess.Entities;

namespace Inwentaryzator.Data.Models
{
    [SerializableAttribute]
    public class BackupInventoryRecord
    {
        public List<InventoryRecord> InventoryRecords { get; set; }

        public List<Product> Products { get; set; }

        public List<Unit> Units { get; set; }

        public List<AppData> AppDataRecords { get; set; }
    }
}
