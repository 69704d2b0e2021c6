/*
 * Edit form for a cron job user. Its DataContext is a CronJobUserEditViewModel over the owning
 * inner list view model and the model being edited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobUsers
{
    public partial class CronJobUserEdit : UserControl, DynaUserControl
    {
        public CronJobUserEdit(BaseInnerEditableListViewModel<CronJobUserModel, CronJobUser> editableListViewModel, CronJobUserModel cronJobUserModel)
        {
            // Set before InitializeComponent, so bindings resolve against this view model from the
            // start.
            DataContext = new CronJobUserEditViewModel(editableListViewModel, cronJobUserModel);
            InitializeComponent();
        }
    }
}
