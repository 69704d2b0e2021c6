/*
 * Code-behind for the roll-cut row details, which hold a sales row list and a production row list.
 * Under one customization it keeps the vertical scroll positions of the two lists aligned. A
 * button makes any list that shows no items re-read its DataContext binding.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
namespace ERP.Core.UserControls.RollCutOrders.Sections.RowDetails
{
    /// <summary>
    ///     Interaction logic for RowDetails.xaml
    /// </summary>
    public partial class RowDetails : UserControl
    {
        public RowDetails()
        {
            InitializeComponent();
            // Scroll syncing is wired only for the IsMilalor customization; elsewhere the two
            // lists scroll independently.
            if (CustomizedCode.IsMilalor())
            {
                ProductionScroll.ScrollChanged += OnProductionScrollChanged;
                SalesScroll.ScrollChanged += OnSalesScrollChanged;
            }
        }
        private void OnProductionScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Every ScrollChanged event copies this vertical offset to the sales list, including
            // events raised by extent or viewport changes.
            SalesScroll.ScrollToVerticalOffset(e.VerticalOffset);
        }
        private void OnSalesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // This mirrors the production handler, so scrolling either list moves the other one.
            ProductionScroll.ScrollToVerticalOffset(e.VerticalOffset);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (SalesOrderRowsInnerEditableListViewModel.Items.Count == 0)
            {
                // When a list is empty, its DataContext binding is pushed from source to target
                // again. That lets the list pick up a source that was filled after the binding
                // first resolved.
                var bindingExpr = SalesOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty);
                bindingExpr.UpdateTarget();
            }

            // The production list is checked on its own, so the button refreshes either list,
            // both, or neither.
            if (ProductionOrderRowsInnerEditableListViewModel.Items.Count == 0)
            {
                var bindingExpr = ProductionOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty);
                bindingExpr.UpdateTarget();
            }
        }
    }
}
