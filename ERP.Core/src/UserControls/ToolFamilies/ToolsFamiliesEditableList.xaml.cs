/*
 * Code-behind for the tool families list control, which always creates its own
 * ToolsFamiliesEditableListViewModel, passing true, and sets it as DataContext before loading the
 * XAML.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolFamilies;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ToolFamilies
{
    /// <summary>
    /// Interaction logic for ToolsFamiliesEditableList.xaml
    /// </summary>
    public partial class ToolsFamiliesEditableList : UserControl, DynaUserControl
    {
        public ToolsFamiliesEditableList()
        {
            DataContext = new ToolsFamiliesEditableListViewModel(true);

            InitializeComponent();
        }

    }
}
