/*
 * Creates its own BomStatusEditableListViewModel, passing true, and sets it as the data context
 * before the XAML loads, so bindings see it.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomStatus
{
    /// <summary>
    /// Interaction logic for BomStatusEditableList.xaml
    /// </summary>
    public partial class BomStatusEditableList : UserControl, DynaUserControl
    {
        public BomStatusEditableList()
        {
            this.DataContext = new ViewModels.BomStatusEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
