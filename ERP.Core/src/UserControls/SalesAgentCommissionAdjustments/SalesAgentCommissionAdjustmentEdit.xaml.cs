/*
 * Code-behind for the sales agent commission adjustment edit form; it creates a view model from
 * the inner list, the adjustment model and an action, and it keeps combo box drop-downs from
 * staying open.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesAgentCommissionAdjustments
{
    /// <summary>
    /// Logica di interazione per SalesAgentCommissionAdjustmentEdit.xaml
    /// </summary>
    public partial class SalesAgentCommissionAdjustmentEdit : UserControl, DynaUserControl
    {
        public SalesAgentCommissionAdjustmentEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The action is not called here; it is passed straight to the view model together with the
        /// list and the model.
        /// </summary>
        public SalesAgentCommissionAdjustmentEdit(SalesAgentCommissionAdjustmentsInnerEditableListViewModel innerEditableListViewModel, Models.SalesAgentCommissionAdjustmentModel model, System.Action action)
        {
            DataContext = new SalesAgentCommissionAdjustmentEditViewModel(innerEditableListViewModel, model, action);

            InitializeComponent();
        }
        /// <summary>
        /// The drop-down is shut again as soon as it opens, so a combo box using this handler
        /// cannot have an item picked from its list.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            ComboBox target = sender as ComboBox;
            target.IsDropDownOpen = false;
        }
    }
}
