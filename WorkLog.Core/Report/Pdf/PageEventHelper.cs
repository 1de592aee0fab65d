/*
 * Stamps "Page N" on each PDF page as iText finishes it. OnOpenDocument stores the writer's direct
 * content and a 14-point Helvetica font in fields that OnEndPage then uses, so the helper must be
 * attached before the document opens. The text starts the right-margin width in from the left
 * edge, on the bottom margin line.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace WorkLog.Core.Report.Pdf
{
    public class PageEventHelper : PdfPageEventHelper
    {
        private PdfContentByte cb;
        private PdfTemplate template;
        private Font font14;

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            cb = writer.DirectContent;
            template = cb.CreateTemplate(50, 50);
            font14 = FontFactory.GetFont(FontFactory.HELVETICA, 14, Font.NORMAL);
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);

            int pageN = writer.PageNumber;
            var text = $"Page {pageN}";

            var rectangle = document.PageSize;

            cb.BeginText();
            cb.SetFontAndSize(font14.BaseFont, 14);
            cb.SetTextMatrix(document.RightMargin, rectangle.GetBottom(document.BottomMargin));
            cb.ShowText(text);
            cb.EndText();

            cb.AddTemplate(template, document.RightMargin, rectangle.GetBottom(document.BottomMargin));
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
        }
    }
}
