/*
 * Shows a data table as a report inside an embedded WebView2 page. When the window loads, it
 * starts the browser engine, maps a virtual host name onto the client's reports folder and opens
 * the viewer page from there. After that navigation succeeds, the constructor's table is turned
 * into a JSON payload and posted to the page as a web message. UpdateData sends later tables to
 * the page the same way.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Extensions;
using System;
using System.Data;
using System.Windows;

namespace ERP.Core.UserControls.DynaReports.DynaReportViewerWindow
{
    /// <summary>
    /// Logica di interazione per DynaReportViewerWindow.xaml
    /// </summary>
    public partial class DynaReportViewerWindow : DynaWindow
    {
        private readonly DataTable _reportData;

        public DynaReportViewerWindow(DataTable reportData) : base(null, false)
        {
            InitializeComponent();

            _reportData = reportData ?? throw new ArgumentNullException(nameof(reportData));

            // Browser setup waits until Loaded because the WebView2 core can only be created
            // asynchronously.
            this.Loaded += ReportViewerWindow_Loaded;
        }

        private async void ReportViewerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await WebViewReport.EnsureCoreWebView2Async();

            string folderPath = DynaAssetsManager.GetClientBaseReportsPath();

            WebViewReport.CoreWebView2.SetVirtualHostNameToFolderMapping(
                "dynareportviewer.local",
                folderPath,
                Microsoft.Web.WebView2.Core.CoreWebView2HostResourceAccessKind.Allow
            );

            // The handler is attached before Navigate so this first navigation is caught. If the
            // navigation fails, no data is sent.
            WebViewReport.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            WebViewReport.CoreWebView2.Navigate("https://dynareportviewer.local/DynaReportViewer.html");
        }

        private void CoreWebView2_NavigationCompleted(object sender,
            Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess == true)
            {
                SendPayload(_reportData);
            }
        }

        private void SendPayload(DataTable data)
        {
            // The null-conditional skips the post while the core is not yet created, so an
            // UpdateData call made before loading finishes sends nothing.
            WebViewReport.CoreWebView2?.PostWebMessageAsJson(data.ToAdvancedGridPayload());
        }

        public void UpdateData(DataTable nuoviDati)
        {
            SendPayload(nuoviDati);
        }
    }
}
