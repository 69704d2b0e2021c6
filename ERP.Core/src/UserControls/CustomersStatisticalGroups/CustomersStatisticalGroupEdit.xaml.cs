/*
 * Edits the customers' statistical group with the given id. The id and the owning editable list's
 * view model go to an edit view model, which becomes the DataContext before the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersStatisticalGroups
{
    /// <summary>
    /// Interaction logic for CustomersStatisticalGroupEdit.xaml
    /// </summary>
    public partial class CustomersStatisticalGroupEdit : UserControl, DynaUserControl
    {
        public CustomersStatisticalGroupEdit(IEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup> editableListViewModel, int customersStatisticalGroupId)
        {
            DataContext = new CustomersStatisticalGroupEditViewModel(editableListViewModel, customersStatisticalGroupId);
            InitializeComponent();
        }
    }
}
