/*
 * Drives the lock list screen. The constructor attaches an export view model to ItemsCollection
 * and loads the list, and the filter view model is created with BuildList as its delegate. Rows
 * cannot be added, edited or viewed. The only changes are deleting one lock through LockModel, or
 * removing every lock after a yes/no dialog; both end with BuildList to reload.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.LocksView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.LocksView
{
    public class LocksViewListViewModel : BaseViewListViewModel<LockItem>
    {
        private LocksViewFilterViewModel _locksViewFilterViewModel;
        public override BaseViewFilterViewModel<LockItem> FilterViewModel
        {
            get
            {
                if (_locksViewFilterViewModel == null)
                {
                    // Passes BuildList as the filter's Func<Task>, so the filter is given a way to
                    // reload this list.
                    _locksViewFilterViewModel = new LocksViewFilterViewModel(BuildList);
                }
                return _locksViewFilterViewModel;
            }
        }
        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new LocksViewListActions();
                }
                return _editableListActions;
            }
        }

        private DelegateCommand _deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null && (!CanDispose))
                {
                    _deleteCommand = new DelegateCommand(param =>
                    {
                        Delete(param);
                    }, param =>
                    {
                        return this.CanDelete(param);
                    });
                }

                return _deleteCommand;
            }
        }

        private DelegateCommand _clearLocksCommand;
        public DelegateCommand ClearLocksCommand
        {
            get
            {
                if (_clearLocksCommand == null)
                {
                    _clearLocksCommand = new DelegateCommand(param =>
                    {
                        ClearLocksAsync();
                    }, param =>
                    {
                        return this.CanClearLocks();
                    });
                }

                return _clearLocksCommand;
            }
        }
        public bool CanClearLocks()
        {
            return true;
        }
        public bool CanDelete(object param)
        {
            return true;
        }
        public void Delete(object param)
        {
            LockItem lockItem = param as LockItem;

            // Sets the context's soft-delete flag to false before the delete call; ClearLocksAsync
            // does the same before its removal.
            DbContext.ShouldSoftDelete = false;

            // Builds the model from the row's Id and the shared DbContext, then deletes through
            // that same context.
            LockModel lockModel = new LockModel(lockItem.Id, DbContext);
            lockModel.Delete(DbContext);

            // Reloads so that ItemsCollection is rebuilt after the delete.
            BuildList();
        }
        public async Task ClearLocksAsync()
        {
            // DialogResultOnCancel maps a cancelled dialog to Negative, so closing the dialog
            // counts as No.
            MetroDialogSettings settings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Negative
            };

            MessageDialogResult result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Dialogs.ConfirmUnlockAllDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

            // Only an explicit yes proceeds; any other result leaves the locks as they are.
            if (result == MessageDialogResult.Affirmative)
            {
                DbContext.ShouldSoftDelete = false;
                // Marks every lock the Locks set yields for removal; nothing leaves storage until
                // SaveChanges runs on the next line.
                DbContext.Locks.RemoveRange(DbContext.Locks);
                DbContext.SaveChanges();

                BuildList();
            }
        }
        public LocksViewListViewModel()
        {
            // The export view model is handed ItemsCollection before the first BuildList fills it.
            BaseViewExportViewModel = new LocksViewExportViewModel(ItemsCollection);

            BuildList();
        }

        /// <summary>
        /// Returning false disables adding. Add, Edit and View have empty bodies, so locks can only
        /// be deleted, never changed here.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param) { }

        public override void Edit(LockItem lockItem) { }
        public override void View(LockItem lockItem) { }
    }
}
