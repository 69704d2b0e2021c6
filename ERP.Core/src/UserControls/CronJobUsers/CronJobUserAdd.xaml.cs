/*
 * Add form for a cron job user. It builds a CronJobUserAddViewModel from the owning inner list
 * view model and the new model, and binds to it.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobUsers
{
    public partial class CronJobUserAdd : UserControl, DynaUserControl
    {
        public CronJobUserAdd(BaseInnerEditableListViewModel<CronJobUserModel, CronJobUser> editableListViewModel, CronJobUserModel model)
        {
            // The view model is assigned before InitializeComponent, so XAML bindings find it as
            // the elements are built.
            DataContext = new CronJobUserAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
