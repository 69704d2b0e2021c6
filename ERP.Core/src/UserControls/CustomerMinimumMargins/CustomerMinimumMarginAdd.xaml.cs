/*
 * Code-behind for the add-minimum-margin control, which either inherits its DataContext or,
 * through the second constructor, builds its own view model from the owning list and a margin
 * model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomerMinimumMargins
{
    /// <summary>
    /// Logica di interazione per CustomerMinimumMarginAdd.xaml
    /// </summary>
    public partial class CustomerMinimumMarginAdd : UserControl, DynaUserControl
    {
        public CustomerMinimumMarginAdd()
        {
            InitializeComponent();
        }

        public CustomerMinimumMarginAdd(CustomerMinimumMarginsInnerEditableListViewModel editableListViewModel, CustomerMinimumMarginModel model)
        {
            // The DataContext is set before InitializeComponent, so the XAML bindings already see
            // this view model when the elements are built.
            this.DataContext = new CustomerMinimumMarginAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
