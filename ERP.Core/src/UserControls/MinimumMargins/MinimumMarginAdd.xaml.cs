/*
 * WPF control for adding a minimum margin; its second constructor builds an add view model from
 * the given list view model and margin model and binds it.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MinimumMargins
{
    public partial class MinimumMarginAdd : UserControl, DynaUserControl
    {
        public MinimumMarginAdd()
        {
            InitializeComponent();
        }

        public MinimumMarginAdd(MinimumMarginsEditableListViewModel editableListViewModel, MinimumMarginModel model)
        {
            // Set before InitializeComponent so the view model is already in place when the XAML
            // elements and their bindings are created.
            DataContext = new MinimumMarginAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
