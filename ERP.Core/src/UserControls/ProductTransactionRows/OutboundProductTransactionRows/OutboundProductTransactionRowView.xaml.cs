/*
 * Builds the read-only outbound row control, accepting any of three owning list view models and
 * wrapping it with the row model in an OutboundProductTransactionRowViewViewModel. Unlike the Add
 * and Edit controls, it leaves SecondGrid untouched.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.OutboundProductTransactionRows
{
    /// <summary>
    /// Interaction logic for OutboundProductTransactionRowView.xaml
    /// </summary>
    public partial class OutboundProductTransactionRowView : UserControl, DynaUserControl
    {
        public OutboundProductTransactionRowView()
        {
            // No DataContext is set here, so bindings use one inherited from the containing
            // element.
            this.InitializeComponent();
        }

        public OutboundProductTransactionRowView(ProductTransactionRowsInnerViewEditableListViewModel innerViewEditableListViewModel, ProductTransactionRowModel model)
        {
            // Used when the row sits inside an inner view list; the view model is assigned before
            // InitializeComponent so bindings resolve at once.
            this.DataContext = new OutboundProductTransactionRowViewViewModel(innerViewEditableListViewModel, model);
            this.InitializeComponent();           
        }

        public OutboundProductTransactionRowView(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            // Same view model type, here owned by an editable list.
            this.DataContext = new OutboundProductTransactionRowViewViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }

        public OutboundProductTransactionRowView(ProductTransactionRowsViewListViewModel viewListViewModel, ProductTransactionRowModel model)
        {
            // Same view model type, here owned by a view-only list; only the parent list type
            // differs between these three constructors.
            this.DataContext = new OutboundProductTransactionRowViewViewModel(viewListViewModel, model);
            this.InitializeComponent();
        }
    }
}
