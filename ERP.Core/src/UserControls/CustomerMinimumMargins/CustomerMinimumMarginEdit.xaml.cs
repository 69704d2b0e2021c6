/*
 * Code-behind for the edit-minimum-margin control, which mirrors the add control: it either
 * inherits its DataContext or builds an edit view model from the owning list view model and the
 * margin being edited.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomerMinimumMargins
{
    /// <summary>
    /// Logica di interazione per CustomerMinimumMarginEdit.xaml
    /// </summary>
    public partial class CustomerMinimumMarginEdit : UserControl, DynaUserControl
    {
        public CustomerMinimumMarginEdit()
        {
            InitializeComponent();
        }

        public CustomerMinimumMarginEdit(CustomerMinimumMarginsInnerEditableListViewModel editableListViewModel, CustomerMinimumMarginModel CustomerMinimumMarginModel)
        {
            // The view model is assigned before InitializeComponent, so the bindings declared in
            // XAML attach to it from the start.
            this.DataContext = new CustomerMinimumMarginEditViewModel(editableListViewModel, CustomerMinimumMarginModel); 
            InitializeComponent();
        }
    }
}
