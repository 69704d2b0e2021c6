/*
 * Displays a Crystal Reports report in a window, set up in one of three ways. It can start empty,
 * take a ReportDocument as the viewer's report source, or take a view model that is linked to the
 * window, receives the viewer control and is then initialized.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for CrystalViewerWindow.xaml
    /// </summary>
    public partial class CrystalViewerWindow : DynaWindow
    {
        public CrystalViewerWindow() : base(null, false)
        {
            InitializeComponent();
        }

        public CrystalViewerWindow(CrystalDecisions.CrystalReports.Engine.ReportDocument report) : base(null, false)
        {
            InitializeComponent();

            Snackbar = MainSnackbar;
            CrystalReportsViewer.ViewerCore.ReportSource = report;
        }

        public CrystalViewerWindow(ICrystalViewerViewModel viewModel) : base(null, false)
        {
            InitializeComponent();

            Snackbar = MainSnackbar;
            this.DataContext = viewModel;

            // With a null view model, no link is made and no initialization runs.
            if (this.DataContext != null)
            {
                (this.DataContext as BaseViewModel).Window = this;
                // InitializeViewModel runs only after the view model holds the viewer control.
                viewModel.CrystalReportsViewer = CrystalReportsViewer;
                viewModel.InitializeViewModel();
            }
        }
    }
}
