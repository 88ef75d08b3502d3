/*
 * Converts inventory records between their view-data container and grid-row forms, and sorts grid
 * rows by a product-code column. ToObjectArray reads the container's public instance properties by
 * reflection into an array. ToInventoryRecordVdc reads a DataRowView's named columns back into a
 * new container. CustomProductCodeSorter orders two DataGridViewRows by code length first and
 * ordinal text second, then negates the result for descending order.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Inwentaryzator.Common.ViewDataContainers;

namespace Inwentaryzator.WinFormsGUI.CustomExts
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// This method retuns a inventory record (as an object array) from the dataset for a datagrid
        /// </summary>
        /// <param name="inventoryRecordVdc">Record data for datagrid</param>
        /// <returns>Given record as an object array</returns>
        public static object[] ToObjectArray(this InventoryRecordVdc inventoryRecordVdc)
        {
            // Only public instance properties are read, so static or non-public members get no
            // slot in the array.
            PropertyInfo[] props = typeof(InventoryRecordVdc).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var retVal = new object[props.Length];

            for (int i = 0; i < props.Length; i++)
            {
                // Element i holds the value of props[i]; the null argument means the getters take
                // no index parameters.
                retVal[i] = props[i].GetValue(inventoryRecordVdc, null);
            }

            return retVal;
        }

        /// <summary>
        /// This method converts DataRowView to InventoryRecordVdc
        /// </summary>
        public static InventoryRecordVdc ToInventoryRecordVdc(this DataRowView rowView)
        {
            // A null view gives null instead of a new record.
            if (rowView == null)
            {
                return null;
            }
            
            // Every column is looked up by name, so the view's table must contain all of them;
            // Convert throws on a DBNull or unparsable value in the numeric and date columns.
            var inventoryRecordVdc = new InventoryRecordVdc()
                                         {
                                             InventoryRecordId = Convert.ToInt32(rowView["InventoryRecordId"]),
                                             ProductCode = rowView["ProductCode"].ToString(),
                                             ProductName = rowView["ProductName"].ToString(),
                                             Amount = Convert.ToDouble(rowView["Amount"]),
                                             WarehauseAmount = Convert.ToDouble(rowView["WarehauseAmount"]),
                                             UnitShortName = rowView["UnitShortName"].ToString(),
                                             UnitPrice = Convert.ToDouble(rowView["UnitPrice"]),
                                             UnitPrice2 = Convert.ToDouble(rowView["UnitPrice2"]),
                                             Value = Convert.ToDouble(rowView["Value"]),
                                             Value2 = Convert.ToDouble(rowView["Value2"]),
                                             LastUpdate = Convert.ToDateTime(rowView["LastUpdate"])
                                         };
            return inventoryRecordVdc;
        }
    }

    //http://msdn.microsoft.com/en-us/library/system.windows.forms.datagridview.sort.aspx
    public class CustomProductCodeSorter : IComparer
    {
        /// <summary>
        /// Each sorter keeps the direction its constructor was given.
        /// </summary>
        private int sortOrderModifier = 1;
        private readonly int columnIndex;

        public CustomProductCodeSorter(SortOrder sortOrder, int columnIndex)
        {
            this.columnIndex = columnIndex;

            // Any other order, including SortOrder.None, sorts ascending.
            if(sortOrder == SortOrder.Descending)
                sortOrderModifier = -1;

            else
                sortOrderModifier = 1;
            
        }

        public int Compare(object x, object y)
        {
            var row1 = (DataGridViewRow) x;
            var row2 = (DataGridViewRow)y;

            
            // Each cell value is turned into text, so a null cell value makes the call throw.
            string productCode1 = row1.Cells[columnIndex].Value.ToString();
            string productCode2 = row2.Cells[columnIndex].Value.ToString();

            // Shorter codes sort first: for "99" and "100", lengths 2 < 3 give -1, so 99 precedes
            // 100, whereas plain text order would put "100" first.
            var compareResult = productCode1.Length == productCode2.Length ? 0 :
                                  productCode1.Length < productCode2.Length ?  - 1 : 1;
                
            if (compareResult == 0)
            {
                // Equal lengths fall back to an ordinal character-code comparison, e.g. "A09"
                // before "A10".
                compareResult = String.Compare(productCode1, productCode2, StringComparison.Ordinal);
            }
            
            // A modifier of -1 reverses every result for descending order, and a 0 result stays 0.
            return (compareResult * sortOrderModifier);
        }
    }

}
