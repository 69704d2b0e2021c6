/*
 * Builds the charges layout from XAML through InitializeComponent; no event handlers or state.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good
{
    public partial class Charges : UserControl, SolmelioUserControl
    {
        public Charges()
        {
            InitializeComponent();
        }
    }
}
