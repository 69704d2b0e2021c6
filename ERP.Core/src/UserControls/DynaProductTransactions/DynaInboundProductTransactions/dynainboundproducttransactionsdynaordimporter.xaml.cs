/*
 * Hosts the order importer view for inbound product transactions and gives it a new importer view
 * model as its DataContext. One constructor builds that view model from an open editable list view
 * model, the other from a transaction type model. Either way, the view model is set before the
 * XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionsDynaOrdImporter.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionsDynaOrdImporter : UserControl
    {
        /// <summary>
        /// Used when the importer works against an existing inbound editable list, whose view model
        /// is handed to the importer view model.
        /// </summary>
        public DynaInboundProductTransactionsDynaOrdImporter(DynaInboundProductTransactionsEditableListViewModel dynaInboundProductTransactionsEditableListViewModel)
        {
            DataContext = new DynaInboundProductTransactionsDynaOrdImporterViewModel(dynaInboundProductTransactionsEditableListViewModel);
            this.InitializeComponent();
        }

        public DynaInboundProductTransactionsDynaOrdImporter(DynaTransactionTypeModel transactionTypeModel)
        {
            DataContext = new DynaInboundProductTransactionsDynaOrdImporterViewModel(transactionTypeModel);
            this.InitializeComponent();
        }
    }
}
