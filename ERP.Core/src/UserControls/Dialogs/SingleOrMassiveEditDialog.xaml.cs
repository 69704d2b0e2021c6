/*
 * Gives a new view model the host window and this dialog, assigns it as DataContext and then loads
 * the XAML of this MahApps custom dialog.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for SingleOrMassiveEditDialog.xaml
    /// </summary>
    public partial class SingleOrMassiveEditDialog : CustomDialog
    {
        public SingleOrMassiveEditDialog(MetroWindow metroWindow)
        {
            DataContext = new SingleOrMassiveEditDialogViewModel(metroWindow, this);
            InitializeComponent();
        }
    }
}
