/*
 * WPF user control that creates its own DeadlinesEditableListViewModel, passing true, and sets it
 * as data context before loading the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.Deadlines
{
    public partial class DeadlinesEditableList : UserControl, DynaUserControl
    {
        public DeadlinesEditableList() 
        {
            this.DataContext = new DeadlinesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
