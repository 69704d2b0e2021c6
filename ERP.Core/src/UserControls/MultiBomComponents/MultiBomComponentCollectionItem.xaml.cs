/*
 * Code-behind for a WPF control whose constructor only loads its XAML; it sets no DataContext, so
 * it inherits its parent's.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBomComponents
{
    /// <summary>
    /// Interaction logic for MultiBomComponentCollectionItem.xaml
    /// </summary>
    public partial class MultiBomComponentCollectionItem : UserControl
    {
        public MultiBomComponentCollectionItem()
        {
            InitializeComponent();
        }
    }
}
