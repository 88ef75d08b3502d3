/*
 * Adds a footer to every PDF page, with "Strona N z " at the left margin, a placeholder template
 * after it, and the application version ending at the right margin. The page count is unknown
 * while pages are written. Each page's template is therefore kept in the list and filled with the
 * total only when the document closes.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Inwentaryzator.Common;
using System.Collections.Generic;

namespace Inwentaryzator.Logic.PdfService
{
    public class PdfGeneratorPageEventHelper : PdfPageEventHelper
    {
        private PdfContentByte cb;
        private readonly List<PdfTemplate> templates;

        public PdfGeneratorPageEventHelper()
        {
            templates = new List<PdfTemplate>();
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            // DirectContentUnder draws the footer beneath the page's own content layer.
            cb = writer.DirectContentUnder;

            PdfTemplate t = cb.CreateTemplate(50, 50);
            templates.Add(t);

            // The baseline sits 10 points below the bottom margin line; with a bottom margin of 36
            // it lands at y = 26.
            float textBase = document.PageSize.GetBottom(document.BottomMargin - 10);
            float posEnd = document.PageSize.GetRight(document.RightMargin);

            int pageN = writer.CurrentPageNumber;
            const string pageS = "Strona "+ "{0}" + " z ";
            string text = pageS.Replace("{0}", pageN.ToString());
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            float len = bf.GetWidthPoint(text, 8);
            // The version text is measured at the same font and size so that its right end meets
            // the right margin.
            float len2 = bf.GetWidthPoint("Inwentaryzator v. " + CommonTools.VersionEntryAssembly, 8);

            cb.BeginText();
            cb.SetFontAndSize(bf, 8);
            cb.SetTextMatrix(document.LeftMargin, textBase);
            cb.ShowText(text);
            cb.SetTextMatrix(posEnd - len2, textBase);
            cb.ShowText("Inwentaryzator v. " + CommonTools.VersionEntryAssembly);
            cb.EndText();
            // The template is placed right after the measured left text, so the total appears
            // directly after " z ".
            cb.AddTemplate(t, document.LeftMargin + len, textBase);
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);

            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

            foreach (PdfTemplate t in templates)
            {
                t.BeginText();
                t.SetFontAndSize(bf, 8);
                t.SetTextMatrix(0, 0);
                // By close time PageNumber has moved past the last page: one less is the total,
                // the same for every template.
                int pageN = writer.PageNumber - 1;
                t.ShowText("" + pageN);
                t.EndText();
            }
        }
    }
}
