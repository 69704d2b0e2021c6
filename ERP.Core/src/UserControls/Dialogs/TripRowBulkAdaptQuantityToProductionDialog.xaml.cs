/*
 * Opens a MahApps custom dialog over a collection of TripRowAdaptQuantityToProductionItemViewModel
 * entries. The constructor's parameter named item is that whole collection. It is passed with the
 * window and this dialog to a TripRowAdaptQuantityToProductionDialogViewModel, which becomes
 * DataContext before the XAML loads.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for TripRowBulkAdaptQuantityToProductionDialog.xaml
    /// </summary>
    public partial class TripRowBulkAdaptQuantityToProductionDialog : CustomDialog
    {
        public TripRowBulkAdaptQuantityToProductionDialog(ObservableCollection<TripRowAdaptQuantityToProductionItemViewModel> item, MetroWindow window)
        {
            this.DataContext = new TripRowAdaptQuantityToProductionDialogViewModel(
                tripRowAdaptQuantityToProductionItems: item,
                window: window,
                customDialog: this);

            InitializeComponent();
        }
    }
}
