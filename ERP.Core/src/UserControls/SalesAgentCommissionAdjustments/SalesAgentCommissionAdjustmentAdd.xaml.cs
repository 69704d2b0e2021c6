/*
 * Code-behind for the add form of a commission adjustment: the full constructor builds the view
 * model the markup binds to, and any combo box wired to the drop-down handler cannot show its
 * list.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SalesAgentCommissionAdjustments
{
    /// <summary>
    /// Hist:
    /// 2024-06-02 Added new fields: AdjustmentValue, TransportDeduciton, RappresentationPercentage, OrderedQuantity
    /// </summary>
    public partial class SalesAgentCommissionAdjustmentAdd : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SalesAgentCommissionAdjustmentAdd()
        {
            InitializeComponent();
        }

        public SalesAgentCommissionAdjustmentAdd(SalesAgentCommissionAdjustmentsInnerEditableListViewModel innerEditableListViewModel, SalesAgentCommissionAdjustmentModel model, Action action)
        {
            // Assigned before InitializeComponent so bindings created while the markup loads
            // already see this view model.
            DataContext = new SalesAgentCommissionAdjustmentAddViewModel(innerEditableListViewModel, model, action);
            InitializeComponent();
        }

        #endregion

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var thisCombo = sender as ComboBox;
            // Closing it at once keeps the list from ever showing.
            thisCombo.IsDropDownOpen = false;
        }
    } // class
} // namespace
