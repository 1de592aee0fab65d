/*
 * Writes generated reports to files in the Documents folder and returns their name and path as a
 * ReportModel. Preview renders a PDF to one fixed file, overwriting the previous preview. Export
 * first empties a Share folder, then picks a format by substring of the type string and writes PDF
 * bytes from PdfReport or CSV bytes from CsvReport there. It returns null for a null, empty or
 * unmatched type.
 */
using System;
using System.IO;
using WorkLog.Core.Common;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Report.Csv;
using WorkLog.Core.Report.Models;
using WorkLog.Core.Report.Pdf;

namespace WorkLog.Core.Report.Services
{
    public class ReportService
    {
        public ReportModel Preview(XSettingsModel settingsModel, FormModel formModel, string formDirectory)
        {
            var myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var fileName = $"preview.pdf";
            var path = Path.Combine(myDocuments, fileName);

            var bytes = PdfReport.ExportToPdf(settingsModel, formModel, formDirectory);

            File.WriteAllBytes(path, bytes);

            return new ReportModel
            {
                FileName = fileName,
                FilePath = path
            };
        }

        public ReportModel Export(XSettingsModel settings, FormModel formModel, string type, string formDirectory)
        {
            if (string.IsNullOrEmpty(type))
            {
                return null;
            }

            var myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var tempDirectory = Path.Combine(myDocuments, "Share");

            // The Share folder is deleted with its contents on each export, so a file from an
            // earlier export is gone once a new one starts; errors here are ignored, so any
            // failure shows up at the write below.
            try
            {
                if (Directory.Exists(tempDirectory))
                {
                    Directory.Delete(tempDirectory, true);
                }
                Directory.CreateDirectory(tempDirectory);
            }
            catch (Exception)
            {
                //Ignore
            }

            // Checks run in the order pdf, csv, images and the first match wins, so a type such as
            // "pdf,csv" yields only the PDF.
            if (type.Contains("pdf"))
            {
                var pdfBytes = PdfReport.ExportToPdf(settings, formModel, formDirectory);
                var fileName = FileNameUtils.GetFileName(formModel, ".pdf");
                var path = Path.Combine(tempDirectory, fileName);

                File.WriteAllBytes(path, pdfBytes);

                return new ReportModel
                {
                    FileName = fileName,
                    FilePath = path
                };
            }

            if (type.Contains("csv"))
            {
                var csvBytes = CsvReport.Export(formModel, formDirectory);
                var fileName = FileNameUtils.GetFileName(formModel, ".csv");
                var path = Path.Combine(tempDirectory, fileName);

                File.WriteAllBytes(path, csvBytes);

                return new ReportModel
                {
                    FileName = fileName,
                    FilePath = path
                };
            }

            if (type.Contains("images"))
            {
                var fileName = ExportImages(formDirectory, formModel, tempDirectory);

                return new ReportModel
                {
                    FileName = Path.GetFileName(fileName),
                    FilePath = fileName
                };
            }

            return null;
        }

        private string ExportImages(string formDirectory, FormModel formModel, string tempDirectory)
        {
            return null;
        }
    }
}
