/*
 * Supplies four selectable text encodings for import, each with an Id, a display Name and a Value
 * holding the encoding name, such as windows-1250.
 */
using System.Collections.Generic;

namespace Inventories.Domain.Import.ModelsDTO {
    public static class CodePageDef {
        /// <summary>
        /// Readonly fixes only the field's reference, so callers can still add or remove entries in
        /// this shared list.
        /// </summary>
        public static readonly List<DtoConstDefs> CodePages = new List<DtoConstDefs> {
            new DtoConstDefs {Id = 0, Name = "Unicode UTF-8", Value = "UTF-8"},
            new DtoConstDefs {Id = 1, Name = "Windows CP1250", Value = "windows-1250" },
            new DtoConstDefs {Id = 2, Name = "Windows CP1252", Value = "windows-1252" },
            new DtoConstDefs {Id = 3, Name = "ISO-8859-2", Value = "ISO-8859-2" }
        };
    }
}
