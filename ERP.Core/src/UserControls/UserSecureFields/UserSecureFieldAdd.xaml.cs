/*
 * Builds a user secure field add view model from the owning editable list and the model, and sets
 * it as DataContext before loading the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UserSecureFields
{
    public partial class UserSecureFieldAdd : UserControl, DynaUserControl
    {
        public UserSecureFieldAdd()
        {
            InitializeComponent();
        }
        public UserSecureFieldAdd(UserSecureFieldsEditableListViewModel editableListViewModel, Models.UserSecureFieldModel model)
        {
            DataContext = new UserSecureFieldAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
