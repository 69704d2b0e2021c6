/*
 * Code-behind for the commission adjustments list; it loads its XAML, leaves DataContext to its
 * parent and uses the same drop-down handler as the edit form.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesAgentCommissionAdjustments
{
    /// <summary>
    /// Logica di interazione per SalesAgentCommissionAdjustmentsEditableList.xaml
    /// </summary>
    public partial class SalesAgentCommissionAdjustmentsEditableList : UserControl, DynaUserControl
    {
        public SalesAgentCommissionAdjustmentsEditableList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Closing the drop-down inside the Opened event keeps the list from showing, so items
        /// cannot be picked from it.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            ComboBox target = sender as ComboBox;
            target.IsDropDownOpen = false;
        }
    }
}
