/*
 * Cells of one table row, matched to header columns by index.
 */
using System.Collections.Generic;

namespace SolmeRix.PrintService.Table
{
    public class Row
    {
        private List<Cell> cells = new List<Cell>();
        public List<Cell> Cells
        {
            get { return cells; }
        }
    }
}
