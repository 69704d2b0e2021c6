/*
 * Adds a customers' statistical group. The editable list's view model and the new group's model go
 * to an add view model, which becomes the DataContext before the XAML loads and its bindings
 * resolve.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersStatisticalGroups
{
    /// <summary>
    /// Interaction logic for CustomersStatisticalGroupAdd.xaml
    /// </summary>
    public partial class CustomersStatisticalGroupAdd : UserControl, DynaUserControl
    {
        public CustomersStatisticalGroupAdd(IEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup> editableListViewModel, CustomersStatisticalGroupModel model)
        {
            DataContext = new CustomersStatisticalGroupAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
