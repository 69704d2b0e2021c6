/*
 * Builds a read-only recap of a cases order in code. A grid bound to the DataContext's Rows shows
 * each row's product code, quantity, price and amount, and a right-aligned line below it shows the
 * DataContext's AmountWithCharges. Every binding path is resolved against the DataContext set by
 * the host.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// The recap of a cases order (DataContext: CasesOrderRecapViewModel): its sales rows with
    /// their totals, and the order's total with the rows' charges.
    /// </summary>
    public class CasesOrderRecap : UserControl
    {
        public CasesOrderRecap()
        {
            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, Margin = new Thickness(8) };
            // Column generation is off, so each item in Rows must expose Entity.Product.Code,
            // Entity.Quantity, Entity.Price and Amount for the columns to fill.
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Rows"));
            grid.Columns.Add(new DataGridTextColumn { Header = ERP.Core.Properties.Resources.Entities_Product_Properties_Code_Label, Binding = new Binding("Entity.Product.Code") });
            grid.Columns.Add(new DataGridTextColumn { Header = ERP.Core.Properties.Resources.Entities_SalesOrderRow_Properties_Quantity_Label, Binding = new Binding("Entity.Quantity") { StringFormat = "N0" } });
            grid.Columns.Add(new DataGridTextColumn { Header = ERP.Core.Properties.Resources.Entities_SalesOrderRow_Properties_Price_Label, Binding = new Binding("Entity.Price") { StringFormat = "N4" } });
            grid.Columns.Add(new DataGridTextColumn { Header = ERP.Core.Properties.Resources.Entities_CasesOrderRecap_RowTotal_Text, Binding = new Binding("Amount") { StringFormat = "N2" } });

            var total = new TextBlock { Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            // The resource label is joined to the number format; with label L and 1234.5, the line
            // reads "L: 1,234.50" under an English culture.
            total.SetBinding(TextBlock.TextProperty, new Binding("AmountWithCharges") { StringFormat = ERP.Core.Properties.Resources.Entities_CasesOrderRecap_WithCharges_Text + ": {0:N2}" });

            var panel = new StackPanel();
            panel.Children.Add(grid);
            panel.Children.Add(total);
            Content = panel;
        }
    }
}
