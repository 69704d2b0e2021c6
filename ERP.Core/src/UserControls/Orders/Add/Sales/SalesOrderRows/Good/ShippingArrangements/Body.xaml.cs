/*
 * Code-behind that only builds its XAML-defined layout through InitializeComponent; it has no
 * handlers or fields.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good.ShippingArrangements
{
    public partial class Body : UserControl, SolmelioUserControl
    {
        public Body()
        {
            InitializeComponent();
        }
    }
}
