/*
 * Hosts the report preview: binds to ReportVM, shows a PDFWebView built from PdfPath, and starts
 * loading during construction.
 */
using System;
using WorkLog.Forms.Report.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Report.Views
{
    public partial class ReportView : ContentView
    {
        public ReportVM ViewModel { get; set; }
        public ReportView(ReportVM reportVM)
        {
            ViewModel = reportVM;
            InitializeComponent();
            App.Tools.AppAnalytics.PageView(this);
            this.BindingContext = reportVM;

            // Subscribed before LoadCommand runs so the first notification is caught; any property
            // change rebuilds the web view.
            reportVM.PropertyChanged += (sender, e) =>
            {
                var webView = new Common.PDFWebView()
                {
                    IsPdf = true,
                    Uri = reportVM.PdfPath
                };
                contentView.Content = webView;
            };

            //Command open.
            reportVM.LoadCommand.Execute(null);

        }


    }
}
