/*
 * Builds a user secure field edit view model from the owning editable list and the field id, and
 * sets it as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UserSecureFields
{
    public partial class UserSecureFieldEdit : UserControl, DynaUserControl
    {
        public UserSecureFieldEdit()
        {
            InitializeComponent();
        }
        public UserSecureFieldEdit(UserSecureFieldsEditableListViewModel editableListViewModel, int UserSecureFieldId)
        {
            DataContext = new UserSecureFieldEditViewModel(editableListViewModel, UserSecureFieldId);
            InitializeComponent();
        }
    }
}
