using System.Windows.Controls;

namespace ERP.Core.UserControls.Users
{
    /// <summary>
    /// Interaction logic for UsersDynaSearchList.xaml
    /// </summary>
    public partial class UsersDynaSearchList : UserControl
    {
        public UsersDynaSearchList()
        {
            // The DataContext is inherited from the hosting view.
            InitializeComponent();
        }
    }
}
