/*
 * Lot view for production order rows that only loads its markup, leaving the data context to the
 * host.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowLots
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowLots.xaml
    /// </summary>
    public partial class ProductionOrderRowLots : UserControl
    {
        public ProductionOrderRowLots()
        {
            InitializeComponent();
        }
    }
}
