/*
 * Only calls InitializeComponent, so all content and bindings come from the matching XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good
{
    public partial class SalesConditions : UserControl, SolmelioUserControl
    {
        public SalesConditions()
        {
            InitializeComponent();
        }
    }
}
