/*
 * Code-behind for a WPF control that only loads its XAML; it assigns no DataContext, so it
 * inherits its parent's.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomWindowActions.xaml
    /// </summary>
    public partial class MultiBomWindowActions : UserControl
    {
        public MultiBomWindowActions()
        {
            InitializeComponent();
        }
    }
}
