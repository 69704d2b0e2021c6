/*
 * Only loads its XAML-defined layout through InitializeComponent; there is no logic in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales
{
    public partial class SalesOrder : UserControl, SolmelioUserControl
    {
        public SalesOrder()
        {
            InitializeComponent();
        }
    }
}
