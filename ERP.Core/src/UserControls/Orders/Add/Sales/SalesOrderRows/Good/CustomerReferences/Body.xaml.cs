/*
 * Only calls InitializeComponent, so all content and bindings come from the matching XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good.CustomerReferences
{
    public partial class Body : UserControl, SolmelioUserControl
    {
        public Body()
        {
            InitializeComponent();
        }
    }
}
