/*
 * Builds a MahApps custom dialog and passes the host window, itself and the caller's
 * hasProductionOrderRowId flag to its view model, which becomes DataContext before the XAML is
 * loaded.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for PromptCreateProductionOrderTypeSelectorDialog.xaml
    /// </summary>
    public partial class PromptCreateProductionOrderTypeSelectorDialog : CustomDialog
    {
        public PromptCreateProductionOrderTypeSelectorDialog(MetroWindow window, bool hasProductionOrderRowId)
        {
            DataContext = new PromptCreateProductionOrderTypeSelectorDialogViewModel(
                customDialog: this, window: window, hasProductionOrderRowId: hasProductionOrderRowId);

            InitializeComponent();
        }
    }
}
