/*
 * Sets up the paper previsions report control: a new view model, given a short code, becomes the
 * data context before components initialize.
 */
using MaterialDesignThemes.Wpf;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.PaperPrevisionsProductsDynaReport
{
    public partial class PaperPrevisionsProductsDynaReport : UserControl, DynaUserControl
    {
        public PaperPrevisionsProductsDynaReport()
        {
            DataContext = new PaperPrevisionsProductsDynaReportViewModel("PPP");
            InitializeComponent();
        }
    }
}
