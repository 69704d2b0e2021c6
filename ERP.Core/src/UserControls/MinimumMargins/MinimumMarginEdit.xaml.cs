/*
 * WPF control for editing one minimum margin; its second constructor builds an edit view model
 * from the list view model and the margin's id.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MinimumMargins
{
    public partial class MinimumMarginEdit : UserControl, DynaUserControl
    {
        public MinimumMarginEdit()
        {
            InitializeComponent();
        }

        public MinimumMarginEdit(MinimumMarginsEditableListViewModel editableListViewModel, int minimumMarginId)
        {
            DataContext = new MinimumMarginEditViewModel(editableListViewModel, minimumMarginId);
            InitializeComponent();
        }
    }
}
