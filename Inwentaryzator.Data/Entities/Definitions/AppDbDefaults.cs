/*
 * Holds a static list of unit definitions shared by the whole process; exactly one entry, the one
 * with ShortName "szt", has IsDefault set to true.
 */
using System.Collections.Generic;
using Inventories.DataAccess.Entities;

namespace Inwentaryzator.Data.Entities.Definitions
{
    public class AppDbDefaults
    {
        /// <summary>
        /// The field is public, static and not readonly, so any caller can replace or change the
        /// list, and every reader sees the same Unit instances.
        /// </summary>
        public static List<Unit> unitsDefaults = new List<Unit>
        {
            new Unit {ShortName = "-", Name = "brak", IsDefault = false},
            new Unit {ShortName = "szt", Name = "sztuka", IsDefault = true},
            new Unit {ShortName = "kg", Name = "kilogram", IsDefault = false},
            new Unit {ShortName = "mb", Name = "metr bieżący", IsDefault = false},
            new Unit {ShortName = "cm", Name = "centymetr", IsDefault = false},
            new Unit {ShortName = "l", Name = "litr", IsDefault = false},
            new Unit {ShortName = "par", Name = "para", IsDefault = false},
            new Unit {ShortName = "opak.", Name = "opakwanie", IsDefault = false},
            new Unit {ShortName = "zest.", Name = "zestaw", IsDefault = false}
        };
    }
}
