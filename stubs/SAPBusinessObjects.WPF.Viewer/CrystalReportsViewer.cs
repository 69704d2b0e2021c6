// Stand-in for SAPBusinessObjects.WPF.Viewer.CrystalReportsViewer (Crystal Reports WPF viewer, not on NuGet): a plain control that holds the report it is given and names its template.
using System.Windows;
using System.Windows.Controls;
using CrystalDecisions.CrystalReports.Engine;

namespace SAPBusinessObjects.WPF.Viewer
{
    public class CrystalReportsViewer : ContentControl
    {
        public CrystalReportsViewer()
        {
            ViewerCore = new ViewerCore(this);
        }

        public ViewerCore ViewerCore { get; }

        internal void ShowReport(object reportSource)
        {
            Content = reportSource is ReportDocument report
                ? new TextBlock { Text = report.FileName, Margin = new Thickness(8) }
                : null;
        }
    }

    public class ViewerCore
    {
        private readonly CrystalReportsViewer _viewer;
        private object _reportSource;

        internal ViewerCore(CrystalReportsViewer viewer)
        {
            _viewer = viewer;
        }

        /// <summary>The report shown (a ReportDocument).</summary>
        public object ReportSource
        {
            get => _reportSource;
            set
            {
                _reportSource = value;
                _viewer.ShowReport(value);
            }
        }
    }
}
