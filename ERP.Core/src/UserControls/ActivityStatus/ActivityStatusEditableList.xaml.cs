/*
 * Editable list of activity statuses; each new control builds its own list view model, passing
 * true, before loading its XAML.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ActivityStatus
{
    /// <summary>
    /// Interaction logic for ActivityStatusEditableList.xaml
    /// </summary>
    public partial class ActivityStatusEditableList : UserControl, DynaUserControl
    {
        public ActivityStatusEditableList()
        {
            DataContext = new ActivityStatusEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
