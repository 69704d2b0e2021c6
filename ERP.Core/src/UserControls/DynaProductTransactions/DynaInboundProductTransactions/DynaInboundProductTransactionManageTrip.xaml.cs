/*
 * Hosts the trip management view for an inbound product transaction, backed by the same edit view
 * model type that the edit form uses.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionManageTrip.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionManageTrip : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionManageTrip()
        {
            InitializeComponent();
        }

        public DynaInboundProductTransactionManageTrip(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, int inboundProductTransactionId)
        {
            // Only the list view model and the id are passed, so any further optional arguments of
            // the edit view model keep their defaults.
            DataContext = new DynaInboundProductTransactionEditViewModel(editableListViewModel, inboundProductTransactionId);

            InitializeComponent();
        }
    }
}
