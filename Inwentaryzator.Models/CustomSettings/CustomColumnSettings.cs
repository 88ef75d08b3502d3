namespace Inwentaryzator.Models.CustomSettings
{
    /// <summary>
    /// Which columns the list shows and the print and PDF carry; by default the usual ones.
    /// </summary>
    public class CustomColumnSettings
    {
        public bool ShowProductCode { get; set; } = true;
        public bool ShowProductName { get; set; } = true;
        public bool ShowAmount { get; set; } = true;
        public bool ShowWhAmount { get; set; }
        public bool ShowUnitShortName { get; set; } = true;
        public bool ShowUnitPrice { get; set; } = true;
        public bool ShowUnitPrice2 { get; set; }
        public bool ShowValue { get; set; } = true;
        public bool ShowValue2 { get; set; }
        public string CustomNameUnitPrice2 { get; set; } = "2";
        public string CustomNameValue2 { get; set; } = "2";
        public bool PrintUnitPrice2 { get; set; }
        public bool PrintValue2 { get; set; }
        public bool ExportWhAmount { get; set; }
        public bool ExportUnitPrice2 { get; set; }
        public bool ExportValue2 { get; set; }
    }
}
