/*
 * Shows locks in a paged, sortable list that loads each lock with its Table and Session and wraps
 * it in a LockModel. It reloads through Filter whenever the filter view model, a delete or a clear
 * changes the data. Locks can be deleted one at a time or all at once after a Yes/No confirmation,
 * and adding is turned off. The list can also be opened alone in a separate maximized window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Locks;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class LocksEditableListViewModel : BaseEditableListViewModel<LockModel, Lock>
    {
        private DelegateCommand _clearLocksCommand;

        public DelegateCommand ClearLocksCommand
        {
            get
            {
                if (_clearLocksCommand == null)
                    _clearLocksCommand = new DelegateCommand(
                        param => ClearLocksAsync(),
                        param => CanClearLocks()
                    );

                return _clearLocksCommand;
            }
        }

        public LocksEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new LocksFilterViewModel(() => Filter());

            // Table and Session are included because sorting reads Table.Name,
            // Session.ComputerFullName and Session.UserId.
            var includeExpressions = new List<string>() { "Table", "Session" };
            IQueryBuilder<Database.Lock> queryBuilder = new QueryBuilder<Database.Lock>(DbContext.Locks, includes: includeExpressions);
            // An always-true condition, so by default no lock is filtered out.
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);

            var sortableFields = new List<SortableField<Database.Lock>>
            {
                new SortableField<Database.Lock>(entity => entity.Table.Name, 1),
                new SortableField<Database.Lock>(entity => entity.TableRecordId, 0),
                new SortableField<Database.Lock>(entity => entity.Session.ComputerFullName, 0),
                new SortableField<Database.Lock>(entity => entity.Session.UserId.ToString(), 0),
                new SortableField<Database.Lock>(entity => entity.Pid, 0)
            };

            var sorter = new Sorter<Database.Lock>(sortableFields);

            Paginator = new Paginator<Database.Lock>(queryBuilder, 15, 7, sorter);

            // The list is built as soon as the view model is created.
            BuildListAsync(ModelBuilder);
        }

        public override LockModel ModelBuilder(Database.Lock entity)
        {
            return new LockModel(entity);
        }
        public bool CanClearLocks()
        {
            return true;
        }
        public async Task ClearLocksAsync()
        {
            // Using a dialog.
            var metroDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Negative
            };
            // Closing the dialog counts as No through DialogResultOnCancel, so only an explicit
            // Yes removes anything.
            var result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Dialogs.ConfirmUnlockAllDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
            if (result == MessageDialogResult.Affirmative)
            {
                // ShouldSoftDelete is switched off on the context before every lock is removed and
                // saved, then the list reloads through Filter.
                DbContext.ShouldSoftDelete = false;
                DbContext.Locks.RemoveRange(DbContext.Locks);
                DbContext.SaveChanges();
                Filter();
            }
        }
        public override void Delete(LockModel model)
        {
            // Same flag as in ClearLocksAsync, set before the model deletes itself through this
            // context.
            DbContext.ShouldSoftDelete = false;
            model.Delete(this.DbContext);
            Filter();
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Database.Lock> sortableField)
        {
            // The chosen field's direction is updated on the sorter, then the list is rebuilt
            // without a page argument.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // Opens the window as only content in another window.

            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new LocksEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.Locks.Text");
        }

        /// <summary>
        /// Returning false keeps the Add command disabled, so this list only views and removes
        /// locks.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(LockModel model)
        {
        }
    }
}
