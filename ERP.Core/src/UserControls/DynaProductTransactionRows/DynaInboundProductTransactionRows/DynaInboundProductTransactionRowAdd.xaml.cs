/*
 * Hosts the inbound transaction row add view and can be built in two ways: a parameterless
 * constructor that only loads the XAML, or one that wraps the parent list view model and a row
 * model in a new add view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows {
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionRowAdd.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionRowAdd : UserControl, DynaUserControl {

        /// <summary>
        /// Leaves DataContext unset, so it is inherited from the parent element or set by the
        /// caller.
        /// </summary>
        public DynaInboundProductTransactionRowAdd() {
            InitializeComponent();
        }

        public DynaInboundProductTransactionRowAdd(BaseInnerEditableListViewModel<DynaInboundProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel, DynaInboundProductTransactionRowModel model) {
            // Set before InitializeComponent so XAML bindings resolve against this view model as
            // soon as they are created.
            DataContext = new DynaInboundProductTransactionRowAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
