/*
 * Carries one exported inventory (an Id, the inventory open date and its records), which
 * InventoryExporter writes encrypted and InventoryImporter reads back.
 */
using System;
using System.Collections.Generic;
using Inwentaryzator.DTO;

namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    public class InventoryExportContainer
    {
        public string Id { get; set; }
        public DateTime InventoryOpenDate { get; set; }
        public List<InventoryExportRecord> Records { get; set; }
    }
}
