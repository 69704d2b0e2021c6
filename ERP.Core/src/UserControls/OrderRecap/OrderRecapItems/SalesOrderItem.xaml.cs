/*
 * WPF code-behind for the SalesOrderItem control; its constructor only loads the XAML and sets no
 * data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for SalesOrderItem.xaml
    /// </summary>
    public partial class SalesOrderItem : UserControl
    {
        public SalesOrderItem()
        {
            InitializeComponent();
        }
    }
}
