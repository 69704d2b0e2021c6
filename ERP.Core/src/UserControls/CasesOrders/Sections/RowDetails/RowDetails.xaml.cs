/*
 * Code-behind for the row details section. It holds a sales scroll viewer and a production scroll
 * viewer, and links them only when CustomizedCode.IsMilalor() is true. A button handler reloads
 * the data context of the sales and production inner lists that are empty.
 */
using ERP.Core.Components;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails
{
    /// <summary>
    /// Interaction logic for RowDetails.xaml
    /// </summary>
    public partial class RowDetails : UserControl
    {
        public RowDetails()
        {
            InitializeComponent();

            // The pattern "is true" enables the linked scrolling only on a true result, and any
            // other result leaves the viewers independent.
            if (CustomizedCode.IsMilalor() is true)
            {
                // Each handler moves the other viewer to the offset that was just reached, so the
                // two stay vertically aligned.
                ProductionScroll.ScrollChanged += OnProductionScrollChanged;
                SalesScroll.ScrollChanged      += OnSalesScrollChanged;
            }
        }

        private void OnProductionScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            SalesScroll.ScrollToVerticalOffset(e.VerticalOffset);
        }

        private void OnSalesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ProductionScroll.ScrollToVerticalOffset(e.VerticalOffset);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A list is refreshed only when it has zero items and its DataContext is bound.
            // UpdateTarget then reloads that data context from the binding source.
            if (SalesOrderRowsInnerEditableListViewModel.Items.Count == 0 && SalesOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty) is not null)
                SalesOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty).UpdateTarget();
            if (ProductionOrderRowsInnerEditableListViewModel.Items.Count == 0 && ProductionOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty) is not null)
                ProductionOrderRowsInnerEditableListViewModel.GetBindingExpression(DataContextProperty).UpdateTarget();
        }
    }
}
