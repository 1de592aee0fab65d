/*
 * Produces a report preview and publishes its location for display. LoadCommand runs Load, which
 * reads XSettingsModel from XSettingsService, passes it with FormVM.Form and
 * WorkLogVM.FormDirectory to ReportService.Preview, and stores the resulting file path in PdfPath.
 * On Android the path is wrapped in a bundled viewer page URL. Load then raises PropertyChanged.
 * OpenSettingsCommand pushes a CustomizePage.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Report.Models;
using WorkLog.Core.Report.Services;
using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Customize.Views;
using WorkLog.Forms.Form.ViewModels;
using WorkLog.Forms.Settings.ViewModels;
using WorkLog.Forms.WorkLog.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Report.ViewModels
{
    public class ReportVM : BaseViewModel
    {
        public string PdfPath { get; set; }
        public Command LoadCommand { get; set; }
        public Command OpenSettingsCommand { get; set; }
        public SettingsVM SettingsVM { get; set; }

        public ReportVM(WorkLogVM workflowVM, FormVM formVM)
        {
            FormVM = formVM;
            WorkLogVM = workflowVM;

            //Command
            LoadCommand = new Command(async (obj) => await Load());
            // The command parameter is forwarded, but OpenSettings does not use it.
            OpenSettingsCommand = new Command(async (obj) => await OpenSettings(obj));
        }

        private async Task OpenSettings(object param)
        {
            var page = new CustomizePage();
            await Navigation.PushAsync(page);
        }

        private async Task Load()
        {
            XSettingsModel settings = DependencyService.Get<Core.Form.Services.XSettingsService>().Get();
            var report = DependencyService.Get<ReportService>().Preview(settings, FormVM.Form, WorkLogVM.FormDirectory);
            // With no report or no path, Load returns without notifying, so listeners are not told
            // and the view keeps its current content.
            if (report is null || string.IsNullOrEmpty(report.FilePath))
                return;
            PdfPath = report.FilePath;

            if (Device.RuntimePlatform == Device.Android)
            {
                // The local path becomes the viewer's file query value, URL-encoded so spaces or
                // slashes stay inside that one parameter.
                PdfPath = "file:///android_asset/pdfjs/web/viewer.html?file=" + WebUtility.UrlEncode(PdfPath);
            }

            // PdfPath is an auto-property and raises nothing itself, so notification happens here,
            // after any Android rewrite, so listeners read the final value.
            OnPropertyChanged(nameof(PdfPath));
        }

        public FormVM FormVM { get; }
        public WorkLogVM WorkLogVM { get; }

        public event EventHandler FileSaveRequest;
    }
}
