/*
 * Code-behind for a control that edits a purchase quote and implements DynaUserControl. The full
 * constructor builds a PurchaseQuoteEditViewModel from the owning editable list's view model and a
 * quote id, and a drop-down handler stops a combo box from staying open.
 */
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQuotes
{
    /// <summary>
    /// Interaction logic for PurchaseQuoteEdit.xaml
    /// </summary>
    public partial class PurchaseQuoteEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public PurchaseQuoteEdit()
        {
            InitializeComponent();
        }

        public PurchaseQuoteEdit(PurchaseQuotesEditableListViewModel editableListViewModel, int quoteId)
        {
            // The quote id is passed straight to the view model, which is responsible for
            // resolving it to a quote.
            DataContext = new PurchaseQuoteEditViewModel(editableListViewModel, quoteId);

            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Any time the drop-down opens, this handler immediately closes it again, so the user
        /// cannot pick an item from the open list.
        /// </summary>
        private void CustomersCombo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            comboBox.IsDropDownOpen = false;
        }

        #endregion Methods
    }
}
