/*
 * Hosts the tray assembly importer view for inbound product transactions. It creates its importer
 * view model from either an editable list view model or a transaction type model. DataContext is
 * assigned before InitializeComponent, so elements built from the XAML see the view model from the
 * start.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionsTrayAssemblyImporter.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionsTrayAssemblyImporter : UserControl
    {
        public DynaInboundProductTransactionsTrayAssemblyImporter(DynaInboundProductTransactionsEditableListViewModel dynaInboundProductTransactionsEditableListViewModel)
        {
            DataContext = new DynaInboundProductTransactionsTrayAssemblyImporterViewModel(dynaInboundProductTransactionsEditableListViewModel);
            this.InitializeComponent();
        }

        /// <summary>
        /// This variant has no list view model, so the importer view model receives only the
        /// transaction type model.
        /// </summary>
        public DynaInboundProductTransactionsTrayAssemblyImporter(DynaTransactionTypeModel transactionTypeModel)
        {
            DataContext = new DynaInboundProductTransactionsTrayAssemblyImporterViewModel(transactionTypeModel);
            this.InitializeComponent();
        }
    }
}
