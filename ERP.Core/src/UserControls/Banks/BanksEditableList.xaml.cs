/*
 * Bank list view that creates its own BanksEditableListViewModel, passing true, and binds to it
 * before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Banks
{
    public partial class BanksEditableList : UserControl, DynaUserControl
    {
        public BanksEditableList()
        {
            DataContext = new BanksEditableListViewModel(true);
            InitializeComponent();
        }
}
}
