/*
 * Code-behind for a control used to add an outbound row. Its second constructor wraps the owning
 * list view model and the row model in its own view model. The parameterless constructor only
 * builds the XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaOutboundProductTransactionRowAdd.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no DataContext set here, bindings use the DataContext inherited from the parent, or
        /// stay unresolved if there is none.
        /// </summary>
        public DynaOutboundProductTransactionRowAdd()
        {
            this.InitializeComponent();
        }

        public DynaOutboundProductTransactionRowAdd(BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel,
            DynaOutboundProductTransactionRowModel model)
        {
            // Both arguments go straight to the view model, which receives the owning list and the
            // row model. The control keeps no reference to either.
            this.DataContext = new DynaOutboundProductTransactionRowAddViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
