/*
 * Code-behind for a WPF user control that edits a purchase request. The constructor binds it to a
 * PurchaseRequestEditViewModel loaded by id, and a drop-down handler keeps combo boxes from
 * showing their lists.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.UserControls;

namespace ERP.Core.UserControls.PurchaseRequests
{
    public partial class ConsumePurchaseRequestEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        #region Constructor
        public ConsumePurchaseRequestEdit()
        {
            InitializeComponent();
        }

        public ConsumePurchaseRequestEdit(PurchaseRequestsEditableListViewModel editableListViewModel, int purchaseRequestId)
        {
            this.DataContext = new PurchaseRequestEditViewModel(editableListViewModel, purchaseRequestId);
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Shuts the list as soon as it opens, so the user cannot pick another item from any combo
        /// box wired to this handler.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            ComboBox control = sender as ComboBox;
            control.IsDropDownOpen = false;
        }
        #endregion
    }
}
