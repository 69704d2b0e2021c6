/*
 * WPF list control for MultiBoms that builds its own MultiBomsEditableListViewModel, passing true,
 * and sets it as DataContext before loading its XAML.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsEditableList.xaml
    /// </summary>
    public partial class MultiBomsEditableList : UserControl, DynaUserControl
    {
        public MultiBomsEditableList()
        {
            // Each instance of the control creates a new view model.
            DataContext = new MultiBomsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
