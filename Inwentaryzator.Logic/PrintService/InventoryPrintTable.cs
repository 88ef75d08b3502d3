/*
 * Configures BaseTable for the printed inventory table: fonts, footer text and flags in init,
 * column headers and widths in initHeaderCells, and one row per export record in addRows. Which
 * columns appear depends on the print settings PrintUnitPrice2 and PrintValue2, unlike the PDF,
 * which uses the export settings and can add warehouse columns. Header cells and each row's cells
 * are added under the same conditions and in the same order, so the Nth cell of a row falls under
 * the Nth header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Inwentaryzator.Logic.InventoryExportImportModule;
using Inwentaryzator.DTO;
using Inwentaryzator.Data;
using Inwentaryzator.Common.Extensions;
using SolmeRix.PrintService.Table;
using Inwentaryzator.Models.CustomSettings;

namespace Inwentaryzator.Logic.PrintService
{
    public sealed class InventoryPrintTable : BaseTable
    {
        /// <summary>
        /// Loaded in init and read by initHeaderCells and addRows, so init has to run first.
        /// </summary>
        private CustomColumnSettings columnSettings;
        private readonly DBManager dbManager = DBManager.Instance;

        protected override void init()
        {
            columnSettings = dbManager.GetCustomColumnSettings();
            //stopka strony z nr strony i datą
            pageNrFontSize = 8;
            pageNrFont = new Font("Courier New", pageNrFontSize);
            pageNrBrush = new SolidBrush(Color.Black);

            currDateFontSize = 8;
            currDateFont = new Font("Courier New", currDateFontSize);
            currDateBrush = new SolidBrush(Color.Black);
            currDateText = DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString();

            //tytuł strony
            titleFontSize = 16;
            titleFont = new Font("Microsoft Sans Serif", titleFontSize);
            titleBrush = new SolidBrush(Color.Black);
            titleOffset = 0;
            // The open date must exist when init runs, because its Value is read without a check.
            titleText = "Inwentaryzacja otwarta dnia " + dbManager.getInventoryOpenDate().Value.ToShortDateString();

            //tytuł tabeli
            tableHeaderFontSize = 7;
            tableHeaderFont = new Font("Microsoft Sans Serif", tableHeaderFontSize, FontStyle.Bold);
            tableHeaderBrush = new SolidBrush(Color.Black);
            // The header row offset is twice the header font size, so 14.
            tableHeaderOffset = tableHeaderFontSize*2;

            tableRowFontSize = 7;
            tableRowFont = new Font("Microsoft Sans Serif", tableRowFontSize);
            tableRowBrush = new SolidBrush(Color.Black);

            tableLinePen = new Pen(Color.Gray);

            footerLeftText = @"Inwentaryzator v. " + Helpers.AppVersion;
            spaceAfterLastRow = 15;

            footerTextOffsetY = 30;
            IsCurrentDate = false;
            IsFooterLeftText = true;
            IsPageNumber = true;
            IsTitle = false;
        }

        protected override void initHeaderCells()
        {
            // The total width stays fixed because the optional columns take their width out of
            // Nazwa. The base widths add up to 763. With both optional columns on, spacing is 125
            // and Nazwa drops from 437 to 312; the added 55 and 70 bring the total back to 763.
            uint spacing = (uint)(columnSettings.PrintUnitPrice2 ? 55 : 0);
            spacing += (uint)(columnSettings.PrintValue2 ? 70 : 0);

            addHeaderCell(new HeaderCell("Lp.", 32));
            addHeaderCell(new HeaderCell("Kod produktu", 75));
            addHeaderCell(new HeaderCell("Nazwa", 437 - spacing));
            addHeaderCell(new HeaderCell("Ilość", 25));
            addHeaderCell(new HeaderCell("JM", 18));
            addHeaderCell(new HeaderCell("Cena [zł]", 46));
            addHeaderCell(new HeaderCell("Wartość [zł]", 60));
            if (columnSettings.PrintUnitPrice2)
            {
                addHeaderCell(new HeaderCell("Cena 2 [zł]", 55));
            }

            if (columnSettings.PrintValue2)
            {
                addHeaderCell(new HeaderCell("Wartość 2 [zł]", 70));
            }
            addHeaderCell(new HeaderCell("Uwagi", 70));
        }

        protected override void addRows()
        {
            GetInventoryExportContainerService exportService = new GetInventoryExportContainerService();
            // Passing false asks the service for records in normal mode, as the PDF does outside
            // difference mode.
            InventoryExportContainer exportContainer = exportService.GetInventoryContainerData(false);

            // Ordinal printed in the first column, starting at 1.
            int lp = 1;
            foreach (InventoryExportRecord rec in exportContainer.Records)
            {
                List<Cell> cells = new List<Cell>
                {
                    new Cell(lp.ToString()),
                    new Cell(rec.ProductCode),
                    new Cell(rec.ProductName),
                    new Cell(rec.InventoryAmount.ToString()),
                    new Cell(rec.UnitShortName),
                    new Cell(rec.InventoryUnitPrice.ToStringAsCurrencyFormat()),
                    new Cell((rec.InventoryAmount*rec.InventoryUnitPrice).ToStringAsCurrencyFormat())
                };
                if (columnSettings.PrintUnitPrice2)
                {
                    cells.Add(new Cell(rec.InventoryUnitPrice2.ToStringAsCurrencyFormat()));
                }
                if (columnSettings.PrintValue2)
                {
                    cells.Add(new Cell((rec.InventoryAmount * rec.InventoryUnitPrice2).ToStringAsCurrencyFormat()));
                }

                // Empty remarks cell, always last, under the Uwagi header.
                cells.Add(new Cell(""));

                Row row = new Row();
                // Emptied so the row holds exactly the cells built above.
                row.Cells.Clear();
                row.Cells.AddRange(cells);
                addRow(row);
                lp++;
            }
        }
    }
}
