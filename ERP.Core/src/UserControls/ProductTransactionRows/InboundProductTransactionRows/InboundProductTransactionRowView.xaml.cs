/*
 * Shows an inbound product transaction row for viewing. Four constructor overloads accept
 * different list view models and each wraps it, together with the row model, in the same
 * InboundProductTransactionRowViewViewModel, so the row is presented the same way whichever list
 * opens it. A drop-down handler keeps combo boxes from showing their choices.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.InboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per InboundProductTransactionRowView.xaml
    /// </summary>
    public partial class InboundProductTransactionRowView : UserControl, DynaUserControl
    {
        /// <summary>
        /// Creates no view model; bindings use the DataContext inherited from the parent.
        /// </summary>
        public InboundProductTransactionRowView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This overload builds the row view model from the inner editable list and the row model.
        /// </summary>
        public InboundProductTransactionRowView(ProductTransactionRowsInnerEditableListViewModel editableListViewModel,ProductTransactionRowModel model)
        {
            DataContext = new InboundProductTransactionRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        /// <summary>
        /// Same construction as the overload above; only the type of the owning list differs, here
        /// and in the next two overloads.
        /// </summary>
        public InboundProductTransactionRowView(ProductTransactionRowsInnerViewEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new InboundProductTransactionRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        public InboundProductTransactionRowView(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new InboundProductTransactionRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        public InboundProductTransactionRowView(ProductTransactionRowsViewListViewModel viewListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new InboundProductTransactionRowViewViewModel(viewListViewModel, model);
            InitializeComponent();
        }

        /// <summary>
        /// Closes the combo box's list as soon as it opens, so its choices are never shown and no
        /// value can be picked from it.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
