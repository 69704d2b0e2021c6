/*
 * A top-level editable list of appearances that makes its own list view model, passing true, and
 * sets it as the data context before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Appearances
{
    /// <summary>
    /// Interaction logic for AppearancesEditableList.xaml
    /// </summary>
    public partial class AppearancesEditableList : UserControl, DynaUserControl
    {
        public AppearancesEditableList()
        {
            this.DataContext = new AppearancesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
