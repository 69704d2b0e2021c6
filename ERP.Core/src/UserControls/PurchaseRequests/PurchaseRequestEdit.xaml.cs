/*
 * Edit form for a single purchase request. The edit view model receives the editable list's view
 * model and the request id, and it becomes the data context.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests
{
    /// <summary>
    /// Interaction logic for PurchaseRequestEdit.xaml
    /// </summary>
    public partial class PurchaseRequestEdit : UserControl, DynaUserControl
    {
        public PurchaseRequestEdit()
        {
            InitializeComponent();
        }
        public PurchaseRequestEdit(PurchaseRequestsEditableListViewModel editableListViewModel, int purchaseRequestId)
        {
            DataContext = new PurchaseRequestEditViewModel(editableListViewModel, purchaseRequestId);
            InitializeComponent();
        }

        /// <summary>
        /// Closes the drop-down as soon as it opens, so the combo box shows its value but its list
        /// cannot be used to pick another.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var senderComboBox = sender as ComboBox;
            senderComboBox.IsDropDownOpen = false;
        }
    }
}
