/*
 * Builds its layout from XAML through InitializeComponent and adds no behaviour in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good
{
    public partial class Deliveries : UserControl, SolmelioUserControl
    {
        public Deliveries()
        {
            InitializeComponent();
        }
    }
}
