/*
 * Code-behind that only calls InitializeComponent to build the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows
{
    public partial class Body : UserControl, SolmelioUserControl
    {
        public Body()
        {
            InitializeComponent();
        }
    }
}
