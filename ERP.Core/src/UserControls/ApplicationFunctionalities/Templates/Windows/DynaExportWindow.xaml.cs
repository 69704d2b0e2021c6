/*
 * Shows a view model in a window: the window and view model are linked before the XAML loads, and
 * MainSnackbar becomes Snackbar afterwards.
 */
using ERP.Core;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for DynaExportWindow.xaml
    /// </summary>
    public partial class DynaExportWindow : DynaWindow
    {
        public DynaExportWindow(BaseViewModel baseViewModel) : base(null, false)
        {
            baseViewModel.Window = this;
            this.DataContext = baseViewModel;
            InitializeComponent();

            Snackbar = MainSnackbar;
        }
    }
}
