/*
 * Loads only the XAML layout and sets no DataContext, so bindings use the one inherited from the
 * parent element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Users
{
    /// <summary>
    /// Interaction logic for UserDatabasesPermissionSetter.xaml
    /// </summary>
    public partial class UserDatabasesPermissionSetter : UserControl
    {
        public UserDatabasesPermissionSetter()
        {
            InitializeComponent();
        }
    }
}
