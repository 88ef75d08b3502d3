/*
 * Flat summary of one archive row, filled by the ArchiveInventoryDb projections; the Display
 * attributes give the user-facing labels, while ProductsCount and UnitsCount carry none.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class ArchiveInventoryViewItem
    {
        public int Id { get; set; }
        [Display(Name = "Nazwa operacji")]
        public string OpName { get; set; }
        /// <summary>
        /// Holds the number of inventory records, taken from ArchiveInventory.InventoryCount.
        /// </summary>
        [Display(Name = "Ilość pozycji")]
        public int PositionAmount { get; set; }
        [Display(Name = "Wartość inwentaryzacji")]
        public double TotalCountedAmount { get; set; }
        [Display(Name = "Utworzony")]
        public DateTime CreatedAt { get; set; }
        public int ProductsCount { get; set; }
        public int UnitsCount { get; set; }
    }
}
