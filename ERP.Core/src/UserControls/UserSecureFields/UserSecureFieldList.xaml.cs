/*
 * Creates its own editable list view model with isEditable set to true as DataContext, even when
 * built without arguments.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.UserSecureFields
{
    public partial class UserSecureFieldsEditableList : UserControl, DynaUserControl
    {
        public UserSecureFieldsEditableList()
        {
            DataContext = new UserSecureFieldsEditableListViewModel(isEditable: true);
            InitializeComponent();
        }
    }
}
