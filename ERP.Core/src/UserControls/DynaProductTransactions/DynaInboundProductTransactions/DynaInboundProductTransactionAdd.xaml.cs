/*
 * Hosts the form for adding an inbound product transaction, giving it a view model built from the
 * list view model it reports to and the model being added.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionAdd.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionAdd : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is set before InitializeComponent so that bindings created while the XAML
        /// loads already find the view model.
        /// </summary>
        public DynaInboundProductTransactionAdd(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, DynaInboundProductTransactionModel model)
        {
            DataContext = new DynaInboundProductTransactionAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
