/*
 * Manages the CronJobUser rows of one cron job, kept in a collection and database context handed
 * in by the owning screen. ModelBuilder wraps each entity in a model for the list. Add, Edit and
 * Delete only open windows or dialogs, passing along this list view model or the chosen model, and
 * those view models change the collection and refresh the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CronJobUsers;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class CronJobUsersInnerEditableListViewModel : BaseInnerEditableListViewModel<CronJobUserModel, CronJobUser>
    {
        private CronJob _fatherEntity;

        public CronJob FatherEntity
        {
            get { return _fatherEntity; }
            // The setter raises a change notification, so a view bound to FatherEntity sees a new
            // cron job.
            set
            {
                _fatherEntity = value;
                NotifyPropertyChanged();
            }
        }
        public CronJobUsersInnerEditableListViewModel(ObservableCollection<CronJobUser> fatherCollection, ErpDatabaseContainer dbContext,
            CronJob fatherEntity) : base(fatherCollection, dbContext)
        {
            // Set after the base constructor has stored the collection and context.
            FatherEntity = fatherEntity;
        }

        /// <summary>
        /// Each entity gets a fresh model built from the entity alone, with no database lookup.
        /// </summary>
        public override CronJobUserModel ModelBuilder(CronJobUser entity)
        {
            return new CronJobUserModel(entity);
        }

        public override void Add(object param)
        {
            // The new CronJobUser has no UserId yet; it is chosen in the add dialog from
            // UserComboItems.
            WindowsManager.OpenWindow(new AddWindow(new CronJobUserAdd(this, new CronJobUserModel(new CronJobUser())), false), "CronJobUsers.CronJobUserAdd.Title.Label");
        }

        public override void Edit(CronJobUserModel model)
        {
            // The edit window gets this list view model and the same model object shown in the
            // list.
            WindowsManager.OpenWindow(new EditWindow(new CronJobUserEdit(this, model), false), "CronJobUsers.CronJobUserEdit.Title.Label");
        }

        public override void Delete(CronJobUserModel model)
        {
            // Deletion asks for confirmation first; the delete view model does the removal and
            // then refreshes the list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = new CronJobUserDeleteViewModel(model)
            }),
            string.Empty);
        }
    }
}
