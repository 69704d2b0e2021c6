/*
 * Hosts the form for editing one stored inbound product transaction, found by its id, with a view
 * model that also gets the list view model and an optional list of user product groups.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionEdit.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionEdit : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When a caller omits userProductGroups, it is null, and that null is passed on to the
        /// view model.
        /// </summary>
        public DynaInboundProductTransactionEdit(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, int productTransactionId, List<int> userProductGroups = null)
        {
            DataContext = new DynaInboundProductTransactionEditViewModel(editableListViewModel, productTransactionId, userProductGroups);

            InitializeComponent();
        }
    }
}
