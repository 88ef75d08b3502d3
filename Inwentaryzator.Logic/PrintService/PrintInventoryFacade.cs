/*
 * Builds a print document from three new components, in order: title page, inventory table,
 * closing page. Each call creates new components, so database reads and timestamps are taken
 * again.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using SolmeRix.PrintService;

namespace Inwentaryzator.Logic.PrintService
{
    public static class PrintInventoryFacade
    {
        public static PrintDocument getPrintDocument()
        {
            List<IPrintableComponent> printableComponents = new List<IPrintableComponent>();

            printableComponents.Add(new InventoryPrintFirstPage());
            printableComponents.Add(new InventoryPrintTable());
            printableComponents.Add(new InventoryPrintLastPage());

            return PrintManager.Instance.getPrintDocument(printableComponents);
        }
    }
}
