/*
 * WPF control for adding a MultiBom; the two-argument constructor builds a MultiBomAddViewModel
 * from the editable list view model and the given model and uses it as DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;

using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomAdd.xaml
    /// </summary>
    public partial class MultiBomAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the control inherits its parent's.
        /// </summary>
        public MultiBomAdd()
        {
            InitializeComponent();
        }

        public MultiBomAdd(MultiBomsEditableListViewModel editableListViewModel, MultiBomModel model)
        {
            // Set before InitializeComponent so XAML bindings find this view model as the markup
            // loads.
            DataContext = new MultiBomAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
