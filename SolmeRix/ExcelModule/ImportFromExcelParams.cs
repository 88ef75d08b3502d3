/*
 * File path and header row settings for ImportFromExcel.
 */
namespace SolmeRix.ExcelModule
{
    public class ImportFromExcelParams
    {
        public string Pathname { get; set; }

        public bool IsHeader { get; set; }

        public int NumberHeaderRows { get; set; }
    }
}
