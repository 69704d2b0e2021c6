/*
 * Shows a view model in a window, linking the two in both directions before the XAML loads.
 */
using ERP.Core;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for BaseViewExportWindow.xaml
    /// </summary>
    public partial class BaseViewExportWindow : DynaWindow
    {
        public BaseViewExportWindow(BaseViewModel baseViewViewModel) : base(null, false)
        {
            baseViewViewModel.Window = this;
            this.DataContext = baseViewViewModel;
            InitializeComponent();

            // MainSnackbar exists only after InitializeComponent, so the inherited Snackbar can be
            // set only here.
            Snackbar = MainSnackbar;
        }
    }
}
