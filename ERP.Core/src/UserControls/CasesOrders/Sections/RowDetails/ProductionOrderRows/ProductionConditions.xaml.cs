/*
 * Production conditions section that only loads its XAML and sets no DataContext, so one comes
 * from its parent or the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per ProductionConditions.xaml
    /// </summary>
    public partial class ProductionConditions : UserControl, DynaUserControl
    {
        public ProductionConditions()
        {
            InitializeComponent();
        }
    }
}
