/*
 * WPF code-behind for the TransfersOrderItem control; the constructor only loads its XAML and
 * leaves the data context unset.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for TransfersOrderItem.xaml
    /// </summary>
    public partial class TransfersOrderItem : UserControl
    {
        public TransfersOrderItem()
        {
            InitializeComponent();
        }
    }
}
