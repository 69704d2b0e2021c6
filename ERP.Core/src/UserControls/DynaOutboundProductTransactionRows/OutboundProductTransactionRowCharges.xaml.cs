using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Lógica de interacción para OutboundProductTransactionRowCharges.xaml.
    /// </summary>
    public partial class OutboundProductTransactionRowCharges : DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutboundProductTransactionRowCharges"/> class.
        /// </summary>
        /// <param name="productTransactionRow">The product transaction row.</param>
        /// <param name="dbContext">The DB context.</param>
        public OutboundProductTransactionRowCharges(DynaOutboundProductTransactionRowModel productTransactionRow, ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent so that bindings in the
            // charges grid already find their source when the XAML is loaded, instead of binding
            // first to an inherited context. The row and context are handed on unchanged to the
            // view model.
            DataContext = new DynaOutboundProductTransactionRowChargesViewModel(productTransactionRow, dbContext);
            InitializeComponent();
        }
    }
}
