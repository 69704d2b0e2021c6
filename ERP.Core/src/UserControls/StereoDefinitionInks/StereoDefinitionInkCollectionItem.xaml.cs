/*
 * Code-behind that only loads its XAML; it sets no DataContext, so WPF inherits one from the
 * containing element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionInks
{
    /// <summary>
    /// Interaction logic for StereoDefinitionInkCollectionItem.xaml
    /// </summary>
    public partial class StereoDefinitionInkCollectionItem : UserControl
    {
        public StereoDefinitionInkCollectionItem()
        {
            InitializeComponent();
        }
    }
}
