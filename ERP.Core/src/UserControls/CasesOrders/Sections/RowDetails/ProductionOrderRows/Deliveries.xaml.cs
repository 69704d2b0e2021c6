/*
 * Delivery section for a production order row that only loads its XAML; it sets no DataContext, so
 * its parent or the caller must supply one.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per Deliveries.xaml
    /// </summary>
    public partial class Deliveries : UserControl, DynaUserControl
    {
        public Deliveries()
        {
            InitializeComponent();
            
        }
    }
}
