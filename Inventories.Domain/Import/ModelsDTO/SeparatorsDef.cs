/*
 * Supplies three CSV field separators (semicolon, comma and tab) with Polish display names, and
 * Value holds the separator as a string.
 */
using System.Collections.Generic;

namespace Inventories.Domain.Import.ModelsDTO {
    public static class SeparatorsDef {
        /// <summary>
        /// The property is get-only, yet the single list instance is shared and its entries can
        /// still be changed.
        /// </summary>
        public static List<DtoConstDefs> Separators { get; } = new List<DtoConstDefs> {
            new DtoConstDefs {Id = 0, Name = "Średnik", Value = ";"},
            new DtoConstDefs {Id = 1, Name = "Przecinek", Value = ","},
            new DtoConstDefs {Id = 2, Name = "Tablulator", Value = "\t"}
        };
    }
}
