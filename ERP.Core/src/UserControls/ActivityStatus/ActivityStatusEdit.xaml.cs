/*
 * Edit form for an activity status, whose edit view model gets the editable list's view model and
 * the status id.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ActivityStatus
{
    /// <summary>
    /// Interaction logic for ActivityStatusEdit.xaml
    /// </summary>
    public partial class ActivityStatusEdit : UserControl, DynaUserControl
    {
        public ActivityStatusEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to this(), so the view model is assigned after the components exist.
        /// </summary>
        public ActivityStatusEdit(ActivityStatusEditableListViewModel editableListViewModel, int activityStatusId) : this()
        {
            this.DataContext = new ActivityStatusEditViewModel(editableListViewModel, activityStatusId);
        }
    }
}
