/*
 * Code-behind for a control that adds a purchase quote and implements DynaUserControl. The full
 * constructor builds a PurchaseQuoteAddViewModel from the owning editable list's view model and a
 * quote model, and a drop-down handler stops a combo box from staying open.
 */
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQuotes
{
    /// <summary>
    /// Interaction logic for PurchaseQuoteAdd.xaml
    /// </summary>
    public partial class PurchaseQuoteAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public PurchaseQuoteAdd()
        {
            InitializeComponent();
        }

        public PurchaseQuoteAdd(PurchaseQuotesEditableListViewModel editableListViewModel, Models.PurchaseQuoteModel model)
        {
            // Passing the editable list's view model in links the new add form to that list's view
            // model instance.
            DataContext = new PurchaseQuoteAddViewModel(editableListViewModel, model);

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
