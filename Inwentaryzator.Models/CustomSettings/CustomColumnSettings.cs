/*
 * Column switches for the list, the print and the PDF export, each reading its own group. The
 * Category and DisplayName attributes group and label each setting in the settings window.
 */
using System.ComponentModel;

namespace Inwentaryzator.Models.CustomSettings
{
    /// <summary>
    /// Which columns the list shows and the print and PDF carry; by default the usual ones.
    /// The names are those of the column settings window.
    /// </summary>
    public class CustomColumnSettings
    {
        [Category("Lista"), DisplayName("Kod produktu")]
        public bool ShowProductCode { get; set; } = true;
        [Category("Lista"), DisplayName("Nazwa")]
        public bool ShowProductName { get; set; } = true;
        [Category("Lista"), DisplayName("Ilość")]
        public bool ShowAmount { get; set; } = true;
        /// <summary>
        /// One switch covers three list columns: warehouse amount, difference and warehouse value.
        /// </summary>
        [Category("Lista"), DisplayName("Stan magazynu, różnica, wartość mag.")]
        public bool ShowWhAmount { get; set; }
        [Category("Lista"), DisplayName("JM")]
        public bool ShowUnitShortName { get; set; } = true;
        [Category("Lista"), DisplayName("Cena")]
        public bool ShowUnitPrice { get; set; } = true;
        [Category("Lista"), DisplayName("Cena 2")]
        public bool ShowUnitPrice2 { get; set; }
        [Category("Lista"), DisplayName("Wartość")]
        public bool ShowValue { get; set; } = true;
        [Category("Lista"), DisplayName("Wartość 2")]
        public bool ShowValue2 { get; set; }
        /// <summary>
        /// The text fills the place after Cena, as the label shows; the default reads Cena 2.
        /// </summary>
        [Category("Nazwy"), DisplayName("Nazwa ceny 2 (Cena …)")]
        public string CustomNameUnitPrice2 { get; set; } = "2";
        [Category("Nazwy"), DisplayName("Nazwa wartości 2 (Wartość …)")]
        public string CustomNameValue2 { get; set; } = "2";
        /// <summary>
        /// Print switches cover only the second price and value; the other printed columns are not
        /// chosen here.
        /// </summary>
        [Category("Wydruk"), DisplayName("Cena 2")]
        public bool PrintUnitPrice2 { get; set; }
        [Category("Wydruk"), DisplayName("Wartość 2")]
        public bool PrintValue2 { get; set; }
        /// <summary>
        /// Export switches cover the warehouse columns and the second price and value.
        /// </summary>
        [Category("PDF"), DisplayName("Stan magazynu, różnica, wartość mag.")]
        public bool ExportWhAmount { get; set; }
        [Category("PDF"), DisplayName("Cena 2")]
        public bool ExportUnitPrice2 { get; set; }
        [Category("PDF"), DisplayName("Wartość 2")]
        public bool ExportValue2 { get; set; }
    }
}
