/*
 * Hosts the edit form for an outbound product transaction row, whose view model is built from the
 * owning inner editable list and the row's id rather than from a row model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace ERP.Core.UserControls.ProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaOutboundProductTransactionRowEdit.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, and the control relies on a DataContext
        /// inherited from its parent.
        /// </summary>
        public DynaOutboundProductTransactionRowEdit()
        {
            InitializeComponent();
        }
        public DynaOutboundProductTransactionRowEdit(BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel, int outboundProductTransactionRowId)
        {
            DataContext = new DynaOutboundProductTransactionRowEditViewModel(innerEditableListViewModel, outboundProductTransactionRowId);
            InitializeComponent();
        }
    }
}
