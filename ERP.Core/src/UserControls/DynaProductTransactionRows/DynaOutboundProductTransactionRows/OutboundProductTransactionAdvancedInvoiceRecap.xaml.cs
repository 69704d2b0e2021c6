/*
 * Code-behind that binds its XAML to a view model built from a product transaction row id and a
 * database context supplied by the caller.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per OutboundProductTransactionAdvancedInvoiceRecap.xaml
    /// </summary>
    public partial class OutboundProductTransactionAdvancedInvoiceRecap : UserControl, DynaUserControl
    {
        public OutboundProductTransactionAdvancedInvoiceRecap(int advanceInvoceproductTransactionRowId, ErpDatabaseContainer dbContext)
        {
            // Both the row id and the database context go straight to the view model. This control
            // neither keeps them nor checks them.
            this.DataContext = new OutboundProductTransactionAdvancedInvoiceRecapViewModel(advanceInvoceproductTransactionRowId, dbContext);

            this.InitializeComponent();
        }
    }
}
