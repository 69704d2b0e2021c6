/*
 * Roles search list that only builds its XAML and sets no DataContext, so it uses one inherited
 * from its parent or set in XAML.
 */
namespace ERP.Core.UserControls.Roles
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RolesSearchList.xaml
    /// </summary>
    public partial class RolesSearchList : UserControl, DynaUserControl
    {
        public RolesSearchList()
        {
            InitializeComponent();
        }
    }
}
