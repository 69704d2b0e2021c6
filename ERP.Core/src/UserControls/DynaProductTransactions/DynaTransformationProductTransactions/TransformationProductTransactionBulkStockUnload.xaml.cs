/*
 * Code-behind for a bulk stock unload on a transformation product transaction. It wraps the given
 * transaction in its view model and sets that as the data context before loading the markup.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionBulkStockUnload.xaml
    /// </summary>
    public partial class TransformationProductTransactionBulkStockUnload : UserControl
    {
        /// <summary>
        /// This is the only constructor, so the control can only be built with a transaction to
        /// unload.
        /// </summary>
        public TransformationProductTransactionBulkStockUnload(ProductTransaction productTransaction)
        {
            DataContext = new TransformationProductTransactionBulkStockUnloadViewModel(productTransaction);

            InitializeComponent();
        }
    }
}
