/*
 * Drives the share screen: Load builds the export menu, ItemTap decides what a tapped row does,
 * and Export builds a report file and hands it to the share sheet. Export rows are marked locked
 * until the app is activated, and tapping one while locked opens the paywall instead. A successful
 * activation reruns Load so the rows pick up the new state. Reports are built from the form and
 * directory held by the WorkLogVM passed in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using WorkLog.Core.Form.Models;
using WorkLog.Core.Report.Models;
using WorkLog.Core.Report.Services;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Services;

using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Report.ViewModels;
using WorkLog.Forms.Share.Utils;
using WorkLog.Forms.WorkLog.ViewModels;

using App.Module.PayWall.Services;
using App.Module.AdMob.ViewModels;
using App.Module.PayWall.Views;
using App.Module.PayWall.Tools;


namespace WorkLog.Forms.Share.ViewModels
{
    public class ShareVM : BaseViewModel
    {                
        ReportVM _reportVM = null;
        WorkLogVM _workflowVM = null;

        public Command ItemTapCommand { get; set; }
        public List<XElementModel> ItemList { get; set; } = new List<XElementModel>();
        public ShareVM(WorkLogVM workflowVM, ReportVM reportVM) 
        {
            _workflowVM = workflowVM;                        
            _reportVM = reportVM;

            Title = "Share";

            // Load runs in the constructor so the menu and its lock state exist before the view
            // binds to this instance.
            Load();

            ItemTapCommand = new Command(
                async (param) => await ItemTap(param)
                );            
        }

        async Task TryToSubscribe()
        {
            // A null result from PayWallUtils.Init ends the attempt without showing any page.
            var paywall = await PayWallUtils.Init(App.Forms.App.PayWallId);
            if (paywall == null)
                return;
            
            PayWallVM payWallVM = new PayWallVM(paywall)
            {
                Navigation = Navigation
            };

            // Activation reruns Load so the rows are rebuilt with the current activation state.
            payWallVM.Activated += (ss, aa) =>
            {
                this.Load();
            };            

            await Navigation.PushModalAsync(new PayWallPage(payWallVM));
        }

        void Load()
        {
            var isLocked = !AppActivator.IsActivated();

            // A new list replaces the old one instead of being edited in place, so the
            // property-changed call below is what makes the bound list show the new rows.
            this.ItemList = new List<XElementModel>
            {   
                new XElementModel() { Text = "Share", Type = "listview_section", Name = "section",  Icon = "export_pdf.png" },
                new XElementModel() { Locked = isLocked, Text = "Export to PDF", Type = "listview_menuitem", Name = "pdf", Icon = "export_pdf.png" },
                new XElementModel() { Locked = isLocked, Text = "Export to CSV", Type = "listview_menuitem", Name = "csv",  Icon = "export_csv.png" },
            };

            OnPropertyChanged(nameof(ItemList));
        }

        async Task ItemTap(object param)
        {
            var xref = param as XElementModel;
            if (xref == null)
                return;

            // Both the row flag and the live activation state are checked, so a row built while
            // locked still exports if activation happened after Load ran.
            if (xref.Locked == true &&
                !AppActivator.IsActivated())
            {
                TryToSubscribe();
                return;
            }           

            // Header rows, whose Type ends in "section", do nothing when tapped.
            if (xref.Type.EndsWith("section"))
                return;

            // The row's Name, "pdf" or "csv", is passed on as the export format.
            await Export(xref.Name);
        }

        async Task Export(object param)
        {
            App.Tools.AppAnalytics.TrackKeyMetric();

            // A non-string argument gives an empty format, which still reaches the analytics event
            // as "export-" and is passed to the report service.
            string format = param as string ?? "";
            App.Tools.AppAnalytics.TrackEvent("export-" + format);

            FormModel form = this._workflowVM.FormVM.Form;
            string formDirectory = _workflowVM.FormDirectory;

            var settingsService = DependencyService.Get<XSettingsService>();
            var xSettingsModel = settingsService.Get();

            var reportService = DependencyService.Get<ReportService>();
            var reportModel = reportService.Export(xSettingsModel, form, format, formDirectory);

            // A null model or an empty FilePath counts as nothing to export and shows an info
            // dialog instead of sharing.
            if (reportModel == null || string.IsNullOrEmpty(reportModel.FilePath))
            {
                await DialogService.Info("No data to export.");

                return;
            }

            var title = "Hours Tracker - Weekly Report";
            var message = "Please find  report attached.";
            await ShareUtils.Share(title, message, reportModel.FilePath);
        }
    }    
}
