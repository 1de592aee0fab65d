/*
 * Renders a form's time sheet as PDF bytes with iTextSharp. ExportToPdf reads report switches from
 * the settings and draws a title row. It then walks the form's elements once, turning header,
 * hourly rate, day and total entries into rows of a three- or four-column table, with an optional
 * inline photo grid under an element. Photos are then repeated in a closing three-column table.
 * Private helpers build image and logo cells and set padding, alignment and borders, and
 * PageEventHelper adds page numbers when enabled.
 */
using System.IO;
using System.Linq;
using Foundation;
using iTextSharp.text;
using iTextSharp.text.pdf;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Core.Report.Pdf
{
    public class PdfReport
    {
        /// <summary>
        /// Looks the font up in the app bundle by splitting the name into base and extension, so
        /// "Body.ttf" is searched as "Body" with ".ttf". Throws FileNotFoundException when the
        /// bundle returns no path, and IDENTITY_H selects Unicode glyph encoding for text drawn
        /// with the font.
        /// </summary>
        public static BaseFont LoadFontFromResources(string fontFileName)
        {
            var fontPath = NSBundle.MainBundle.PathForResource(Path.GetFileNameWithoutExtension(fontFileName), Path.GetExtension(fontFileName));

            if (string.IsNullOrEmpty(fontPath))
            {
                throw new FileNotFoundException("Font file " + fontFileName + " not found in Resources.");
            }

            return BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED); // EMBEDDED means the font file will be embedded
        }

        /// <summary>
        /// Needs formModel.Elements to hold at least nine entries, because indexes 1 and 8 are set
        /// directly, and it changes their Hide flags on the caller's model. The result is the whole
        /// PDF file as a byte array.
        /// </summary>
        public static byte[] ExportToPdf(XSettingsModel settings, FormModel formModel, string formDirectory)
        {
            var myDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // The company logo file named in the settings is resolved against Documents/Settings.
            var settingsPath = Path.Combine(myDocuments, "Settings");

            var weekStartsOnMonday = XSettingsUtils.GetBool(settings, "general_week_starts_on_monday", true);
            var addWeekends = XSettingsUtils.GetBool(settings, "report_add_weekends", true);
            var addNotes = XSettingsUtils.GetBool(settings, "report_add_notes", true);
            var addPhotos = XSettingsUtils.GetBool(settings, "report_add_photos", true);
            var addHourlyRate = XSettingsUtils.GetBool(settings, "report_add_hourly_rate", true);
            var addPageNumbers = XSettingsUtils.GetBool(settings, "report_add_page_numbers", true);
            var currency = XSettingsUtils.Get(settings, "terms_currency", "");

            using (var stream = new MemoryStream())
            {
                var doc = new Document();
                var writer = PdfWriter.GetInstance(doc, stream);
                // Keeps doc.Close from closing the MemoryStream, so its bytes can still be read
                // with ToArray at the end.
                writer.CloseStream = false;

                // Must be attached before doc.Open, because PageEventHelper sets up its content
                // byte and font in OnOpenDocument and OnEndPage relies on them.
                if (addPageNumbers)
                {
                    writer.PageEvent = new PageEventHelper();
                }

                doc.Open();

                // Create fonts
                var helvetica = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.EMBEDDED);

                Font bigTitleFont = new Font(helvetica, 14, Font.BOLD);
                Font titleFont = new Font(helvetica, 11, Font.NORMAL);
                Font headerFont = new Font(helvetica, 10, Font.NORMAL);

                // Create colors
                BaseColor grayColor = new BaseColor(242, 242, 242);
                BaseColor greenColor = new BaseColor(144, 238, 144);
                BaseColor redColor = new BaseColor(233, 83, 75);
                BaseColor darkGreenColor = new BaseColor(22, 185, 34);

                // Create the title row: logo, title and an empty cell
                var titleTable = new PdfPTable(3);
                titleTable.WidthPercentage = 100;

                // Logo 
                var companyLogo = XSettingsUtils.Get(settings, "general_company_logo", "");
                var logoImagePath = "";

                if (!string.IsNullOrEmpty(companyLogo))
                {
                    var path = Path.Combine(settingsPath, companyLogo);
                    logoImagePath = File.Exists(path) ? path : "";
                }

                // With no logo setting, or a setting that names a missing file, the first cell
                // stays blank instead of loading an image.
                var logoImageCell = string.IsNullOrEmpty(logoImagePath)
                    ? new PdfPCell(new Phrase(string.Empty))
                    : InsertLogoToCellHelper(logoImagePath);

                SetUpCellProperties(logoImageCell, 10, 0, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                titleTable.AddCell(logoImageCell);

                // Time Sheet
                var timeSheetCell = new PdfPCell(new Paragraph(XSettingsUtils.Get(settings, "terms_title", "Hours Report"), bigTitleFont));
                SetUpCellProperties(timeSheetCell, 10, 0, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                titleTable.AddCell(timeSheetCell);

                // Empty
                var emptyCell = new PdfPCell(new Phrase(string.Empty));
                SetUpCellProperties(emptyCell, 10, 0, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                titleTable.AddCell(emptyCell);

                doc.Add(titleTable);

                // Every row added below supplies exactly this many cells, or one cell with a
                // matching Colspan, so the table's rows stay aligned; Notes adds the fourth
                // column.
                var table = new PdfPTable(addNotes ? 4 : 3);
                table.WidthPercentage = 100;

                // Exactly one of elements 1 and 8 is shown: when the week starts on Monday element
                // 1 is hidden and element 8 shown, and the reverse otherwise.
                formModel.Elements[1].Hide = weekStartsOnMonday;
                formModel.Elements[8].Hide = !weekStartsOnMonday;

                foreach (var element in formModel.Elements)
                {
                    // Hidden elements are skipped whole, including any inline photos under them.
                    if (element.Hide)
                    {
                        continue;
                    }

                    // A header emits a full-width gray title row followed by a row of column
                    // titles, and continue keeps it out of the photo block below.
                    if (element.Type == "header")
                    {
                        var headerCell = new PdfPCell(new Phrase(element.Text ?? "", titleFont));
                        headerCell.Colspan = addNotes ? 4 : 3;
                        headerCell.MinimumHeight = 25f;
                        headerCell.BackgroundColor = grayColor;
                        SetUpCellProperties(headerCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(headerCell);

                        var dayCell = new PdfPCell(new Phrase("Day", headerFont));
                        dayCell.FixedHeight = 25f;
                        dayCell.BackgroundColor = grayColor;
                        SetUpCellProperties(dayCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(dayCell);

                        var timeCell = new PdfPCell(new Phrase("Time", headerFont));
                        timeCell.FixedHeight = 25f;
                        timeCell.BackgroundColor = grayColor;
                        SetUpCellProperties(timeCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(timeCell);

                        var hoursCell = new PdfPCell(new Phrase("Hours", headerFont));
                        hoursCell.FixedHeight = 25f;
                        hoursCell.BackgroundColor = grayColor;
                        SetUpCellProperties(hoursCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(hoursCell);

                        if (addNotes)
                        {
                            var notesCell = new PdfPCell(new Phrase("Notes", headerFont));
                            notesCell.FixedHeight = 25f;
                            notesCell.BackgroundColor = grayColor;
                            SetUpCellProperties(notesCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                            table.AddCell(notesCell);
                        }

                        continue;
                    }

                    // Rate rows appear only when the setting allows them. Unlike the header
                    // branch, this block does not continue, so the rate element can still get an
                    // inline photo grid.
                    if (addHourlyRate && element.Type == "rate_hourly")
                    {
                        var textCell = new PdfPCell(new Phrase(element.Text, headerFont));
                        textCell.MinimumHeight = 25f;
                        SetUpCellProperties(textCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(textCell);

                        var dashCell = new PdfPCell(new Phrase(" - ", headerFont));
                        SetUpCellProperties(dashCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(dashCell);

                        // Worked example: rate "12.50" with currency "EUR" gives "$12.50 EUR per
                        // hour", then "12.50 EUR per hour" once the dollar sign is removed. With
                        // an empty currency the text stays "$12.50  per hour", and an empty value
                        // shows as 0.00.
                        var rate = string.IsNullOrEmpty(element.Value) ? "0.00" : element.Value;
                        var pay = $"${rate} {currency} per hour";

                        if (!string.IsNullOrEmpty(currency))
                        {
                            pay = pay.Replace("$", "");
                        }

                        var payCell = new PdfPCell(new Phrase(pay, headerFont));
                        payCell.MinimumHeight = 25f;
                        SetUpCellProperties(payCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(payCell);

                        if (addNotes)
                        {
                            var notesValueCell = new PdfPCell(new Phrase(string.IsNullOrEmpty(element.Notes) ? "-" : element.Notes, headerFont));
                            notesValueCell.MinimumHeight = 25f;
                            SetUpCellProperties(notesValueCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                            table.AddCell(notesValueCell);
                        }
                    }

                    if (element.Type == "day")
                    {
                        // Weekend days are matched by their short names "Sat" and "Sun"; continue
                        // drops the whole element, so its photos are left out of the inline grid
                        // too.
                        if (!addWeekends && (element.Day == "Sun" || element.Day == "Sat"))
                        {
                            continue;
                        }

                        var dayCell = new PdfPCell(new Phrase(string.IsNullOrEmpty(element.DayLong) ? element.Day : element.DayLong, headerFont));
                        dayCell.MinimumHeight = 25f;
                        SetUpCellProperties(dayCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(dayCell);

                        // A day marked NoWork shows a dash for its time and "0 h" for its hours,
                        // whatever its stored Start, End or Time.
                        var timeCell = new PdfPCell(new Phrase(!element.NoWork ? $"{TimeSpanToStr(element.Start)} - {TimeSpanToStr(element.End)}" : " - " , headerFont));
                        SetUpCellProperties(timeCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(timeCell);

                        var hoursCell = new PdfPCell(new Phrase(element.NoWork ? "0 h" : string.Format("{0} h", element.Time), headerFont));
                        hoursCell.MinimumHeight = 25f;
                        SetUpCellProperties(hoursCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(hoursCell);

                        if (addNotes)
                        {
                            var notesValueCell = new PdfPCell(new Phrase(string.IsNullOrEmpty(element.Notes) ? "-" : element.Notes, headerFont));
                            notesValueCell.MinimumHeight = 25f;
                            SetUpCellProperties(notesValueCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                            table.AddCell(notesValueCell);
                        }
                    }

                    if (element.Type == "total_time" || element.Type == "total_pay")
                    {
                        var timeTotalCell = new PdfPCell(new Phrase(element.Text, headerFont));
                        timeTotalCell.MinimumHeight = 25f;
                        SetUpCellProperties(timeTotalCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        timeTotalCell.BackgroundColor = grayColor;
                        table.AddCell(timeTotalCell);

                        var dashCell = new PdfPCell(new Phrase(" - ", headerFont));
                        SetUpCellProperties(dashCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        dashCell.BackgroundColor = grayColor;
                        table.AddCell(dashCell);

                        // Total time shows the value with an " h" suffix. Total pay uses the
                        // currency instead, and when a currency is set any "$" inside the value is
                        // stripped, so "$80" with "EUR" becomes "80 EUR".
                        var total = element.Value + " h";

                        if (element.Type == "total_pay")
                        {
                            total = $"{element.Value} {currency}";

                            if (!string.IsNullOrEmpty(currency))
                            {
                                total = total.Replace("$", "");
                            }
                        }

                        var totalCell = new PdfPCell(new Phrase(total, headerFont));
                        totalCell.MinimumHeight = 25f;
                        SetUpCellProperties(totalCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        totalCell.BackgroundColor = grayColor;
                        table.AddCell(totalCell);

                        if (addNotes)
                        {
                            // The Notes column of a totals row holds only a dash, keeping the row
                            // four cells wide.
                            var dashNoteValCell = new PdfPCell(new Phrase(" - ", headerFont));
                            SetUpCellProperties(dashNoteValCell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                            dashNoteValCell.BackgroundColor = grayColor;
                            table.AddCell(dashNoteValCell);
                        }
                    }


                    // Up to six inline photos per element, filled in rows of three in a grid that
                    // spans the whole row; each grid row must be completed or it is dropped.
                    if (addPhotos && element.Elements.Any())
                    {
                        // photoCount counts every child that has a value, while imageCounter stops
                        // at six, so the padding below is worked out from the full count.
                        var emptyCells = 0;
                        var imageCounter = 0;
                        var maxPhotos = 6;
                        var photoCount = element.Elements.Count(el => el.Value != null);
                        var photoTable = new PdfPTable(3);

                        foreach (var item in element.Elements)
                        {
                            if (imageCounter == maxPhotos)
                            {
                                break;
                            }

                            if (item.Value != null)
                            {
                                // The child's Value is taken as a file name relative to the form
                                // directory; a file that cannot be loaded gives an empty cell
                                // instead of an exception.
                                var cell = InsertImageToCellHelper(Path.Combine(formDirectory, item.Value));
                                // HideBorderHelper runs after SetUpCellProperties so the uniform
                                // border width does not overwrite its per-side widths.
                                SetUpCellProperties(cell, 5, 0.5f, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                                HideBorderHelper(cell, imageCounter);
                                photoTable.AddCell(cell);
                                imageCounter++;
                            }
                        }

                        // Worked example: 1 photo gives 2 blanks to fill the first row; 0 photos,
                        // when every child lacks a value, gives 3 blank cells.
                        if (photoCount < 3)
                        {
                            emptyCells = 3 - photoCount;
                        }

                        // Exactly 3 or 6 or more photos need no padding; children without a value
                        // add no photo and are not counted.
                        if (photoCount < maxPhotos && photoCount > 3)
                        {
                            // 4 photos give 2 blanks and 5 photos give 1, completing the second
                            // row of three.
                            emptyCells = maxPhotos - photoCount;
                        }

                        for (var i = 0; i < emptyCells; i++)
                        {
                            var emptyImageCell = new PdfPCell(new Phrase(string.Empty));
                            emptyImageCell.MinimumHeight = 25f;
                            // Blanks continue the same position count, so they get the border
                            // pattern of the slots they fill.
                            HideBorderHelper(emptyImageCell, imageCounter);
                            photoTable.AddCell(emptyImageCell);
                            imageCounter++;
                        }

                        var photoCell = new PdfPCell(photoTable);
                        photoCell.Colspan = addNotes ? 4 : 3;
                        SetUpCellProperties(photoCell, 0, 0, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                        table.AddCell(photoCell);
                    }
                }

                doc.Add(table);

                // The closing table is built from every element, including those skipped above as
                // hidden or as weekend days, so inline photos appear a second time here.
                if (addPhotos)
                {
                    var imageTable = AddImages(formModel, formDirectory);
                    doc.Add(imageTable);
                }

                doc.Close();

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Adds the span to today's midnight and formats it as a 12-hour clock with the current
        /// culture's AM/PM designator, e.g. 13:30 gives "01:30 PM". A span of a day or more wraps,
        /// so 25:00 gives "01:00 AM".
        /// </summary>
        private static string TimeSpanToStr(System.TimeSpan timeSpan)
        {
            return (System.DateTime.Today + timeSpan).ToString("hh:mm tt");
        }

        /// <summary>
        /// Adds one cell for each child with a value, with no cap on the count, then pads with
        /// borderless blank cells to a multiple of three. For example, 7 photos get 2 blanks for 9
        /// cells; with no photos the empty table is returned.
        /// </summary>
        private static PdfPTable AddImages(FormModel formModel, string formDirectory)
        {
            var imageTable = new PdfPTable(3);
            imageTable.WidthPercentage = 100;
            var counter = 0;

            foreach (var element in formModel.Elements)
            {
                if (element.Elements.Any())
                {
                    foreach (var item in element.Elements)
                    {
                        if (item.Value != null)
                        {
                            var cell = InsertImageToCellHelper(Path.Combine(formDirectory, item.Value));
                            SetUpCellProperties(cell, 5, 0, PdfPCell.ALIGN_CENTER, PdfPCell.ALIGN_MIDDLE);
                            imageTable.AddCell(cell);

                            counter++;
                        }
                    }
                }
            }

            if (counter == 0)
            {
                return imageTable;
            }

            if (counter % 3 != 0)
            {
                do
                {
                    var emptyImageCell = new PdfPCell(new Phrase(string.Empty));
                    emptyImageCell.MinimumHeight = 25f;
                    emptyImageCell.BorderWidth = 0f;
                    imageTable.AddCell(emptyImageCell);
                    counter++;
                }
                while (counter % 3 != 0);
            }

            return imageTable;
        }

        /// <summary>
        /// Positions 0 to 5 form a two-row, three-column grid. The left column keeps its left
        /// border, the right column its right border and the middle neither, so no vertical line
        /// appears between photos while top and bottom borders stay. Positions from 6 up are left
        /// unchanged.
        /// </summary>
        private static void HideBorderHelper(PdfPCell cell, int imageCounter)
        {
            if (imageCounter == 0 || imageCounter == 3)
            {
                //Draw border between elements but not right if is beginning of the row
                cell.BorderWidth = 0.5f;
                cell.BorderWidthRight = 0f;
            }

            if (imageCounter == 2 || imageCounter == 5)
            {
                //Draw border between elements but not left if is end of the row
                cell.BorderWidth = 0.5f;
                cell.BorderWidthLeft = 0f;
            }

            if (imageCounter == 1 || imageCounter == 4)
            {
                //Draw border between elements but not right/left if is in middle
                cell.BorderWidth = 0.5f;
                cell.BorderWidthLeft = 0f;
                cell.BorderWidthRight = 0f;
            }
        }

        /// <summary>
        /// Any exception from loading, such as a missing file, is swallowed and yields an empty
        /// cell. ScaleToFit keeps the aspect ratio, and the height argument works out to
        /// imageWidth, so by default the picture fits a square of 160 points.
        /// </summary>
        private static PdfPCell InsertImageToCellHelper(string imageUrl, float imageWidth = 160f)
        {
            Image image = null;

            try
            {
                image = Image.GetInstance(imageUrl);
            }
            catch (System.Exception)
            {
                //error access denied image not found
            }

            if (image == null)
            {
                return new PdfPCell();
            }

            image.ScaleToFit(imageWidth, imageWidth / image.Height * image.Height);
            return new PdfPCell(image);
        }

        /// <summary>
        /// Unlike the photo helper, a load failure here throws; the caller only passes a path that
        /// File.Exists confirmed. A square over 80 points becomes 80 by 80, and a smaller square
        /// keeps its size. A portrait image gets height 80, so 100 by 200 is fitted to 40 by 80. A
        /// landscape image gets a 160 by 160 box that ScaleToFit fills by width, so 400 by 200
        /// becomes 160 by 80.
        /// </summary>
        private static PdfPCell InsertLogoToCellHelper(string imageUrl)
        {
            var logo = Image.GetInstance(imageUrl);
            var logoSize = 160f;
            var width = logo.Width;
            var height = logo.Height;

            if (logo.Width == logo.Height && logo.Width > logoSize / 2)
            {
                width = height = logoSize / 2;
            }

            if (logo.Width < logo.Height)
            {
                height = logoSize / 2;
                width = logo.Width / logo.Height * height;
            }

            if (logo.Width > logo.Height)
            {
                height = logoSize / logo.Height * logo.Height;
                width = logoSize;
            }

            logo.ScaleToFit(width, height);
            return new PdfPCell(logo);
        }

        /// <summary>
        /// Sets the same border width on all four sides, so per-side changes must come after this
        /// call; a null cell is ignored.
        /// </summary>
        private static void SetUpCellProperties(PdfPCell cell, float padding, float borderWidth, int horizontalAlignment, int verticalAlignment)
        {
            if (cell == null)
            {
                return;
            }

            cell.VerticalAlignment = verticalAlignment;
            cell.HorizontalAlignment = horizontalAlignment;
            cell.Padding = padding;
            cell.BorderWidth = borderWidth;
        }
    }
}
