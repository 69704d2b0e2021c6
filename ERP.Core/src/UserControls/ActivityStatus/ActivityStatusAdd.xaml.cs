/*
 * Add form for an activity status, backed by a view model built from the editable list's view
 * model and the passed model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ActivityStatus
{
    /// <summary>
    /// Interaction logic for ActivityStatusAdd.xaml
    /// </summary>
    public partial class ActivityStatusAdd : UserControl, DynaUserControl
    {
        public ActivityStatusAdd()
        {
            InitializeComponent();
        }

        public ActivityStatusAdd(ActivityStatusEditableListViewModel editableListViewModel, ERP.Core.Models.ActivityStatusModel model)
        {
            // Assigned before InitializeComponent so the XAML's elements inherit it while loading.
            this.DataContext = new ActivityStatusAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

    }
}
