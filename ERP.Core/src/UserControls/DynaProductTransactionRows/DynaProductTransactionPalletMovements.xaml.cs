/*
 * Shows pallet movements for one product transaction by wrapping a new view model built from the
 * transaction, the database context and an optional callback.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaProductTransactionPalletMovements : UserControl, DynaUserControl
    {
        public DynaProductTransactionPalletMovements(ProductTransaction productTransaction, ErpDatabaseContainer dbContext, Action action = null)
        {
            // The view model is assigned before InitializeComponent, so XAML bindings find it as
            // the tree is built.
            this.DataContext = new DynaProductTransactionPalletMovementsViewModel(productTransaction, dbContext, action);

            this.InitializeComponent();
        }
    }
}
