/*
 * MahApps dialog for confirming label printing with a selection; the pallet list, the host window
 * and this dialog instance all go to the view model that becomes DataContext before
 * InitializeComponent.
 */
using System.Collections.Generic;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmPrintLabelsWithSelectDialog.xaml
    /// </summary>
    public partial class ConfirmPrintLabelsWithSelectDialog : CustomDialog
    {

        public ConfirmPrintLabelsWithSelectDialog(MetroWindow window, List<Pallet> pallets)
        {
            DataContext = new ConfirmPrintLabelsWithSelectDialogViewModel(window, this, pallets);
            InitializeComponent();
        }
    }
}
