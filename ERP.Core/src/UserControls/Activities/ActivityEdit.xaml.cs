/*
 * User control whose XAML binds to an ActivityEditViewModel built from the editable list view
 * model and an activity model.
 */
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Activities
{
    public partial class ActivityEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor sets no DataContext, so bindings have no source unless one is assigned
        /// later.
        /// </summary>
        public ActivityEdit()
        {
            InitializeComponent();
        }

        public ActivityEdit(ActivitiesEditableListViewModel editableListViewModel, ActivityModel model)
        {
            DataContext = new ActivityEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
