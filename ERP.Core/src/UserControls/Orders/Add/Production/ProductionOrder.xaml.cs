/*
 * Builds its layout from XAML through InitializeComponent and adds no behaviour in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production
{
    public partial class ProductionOrder : UserControl, SolmelioUserControl
    {
        public ProductionOrder()
        {
            InitializeComponent();
        }
    }
}
