/*
 * Code-behind for a MahApps custom dialog. The host window and the dialog itself go to a new view
 * model, which is set as DataContext before InitializeComponent loads the XAML.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectTripPdfDialog.xaml
    /// </summary>
    public partial class SelectTripPdfDialog : CustomDialog
    {
        public SelectTripPdfDialog(MetroWindow metroWindow)
        {
            base.DataContext = new SelectTripPdfDialogViewModel(
                window: metroWindow,
                customDialog: this);

            InitializeComponent();
        }
    }
}
