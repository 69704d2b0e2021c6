/*
 * Inner editable list of a cron job's users. It is either built bare or bound to a view model.
 */
using ERP.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobUsers
{
    public partial class CronJobUsersInnerEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use the one inherited from the host element.
        /// </summary>
        public CronJobUsersInnerEditableList() =>
            InitializeComponent();

        public CronJobUsersInnerEditableList(ObservableCollection<ERP.Database.CronJobUser> fatherCollection, ERP.Database.ErpDatabaseContainer dbContext, ERP.Database.CronJob fatherEntity)
        {
            // The view model gets the parent collection, the database context and the parent cron
            // job entity.
            DataContext = new ERP.Core.ViewModels.CronJobUsersInnerEditableListViewModel(fatherCollection, dbContext, fatherEntity);
            InitializeComponent();
        }
    }
}
