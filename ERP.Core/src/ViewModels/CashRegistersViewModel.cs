/*
 * Drives the cash-register list screen. It loads the non-deleted cash registers from the database
 * on a worker thread into an observable collection, and it exposes add, edit, delete and
 * view-movements commands that are gated by permission flags. The constructor starts a load, and a
 * load runs again after the add or edit window closes and after the movements view calls back; a
 * new load cancels the token of one still pending. Viewing movements checks the user's assignment
 * and the record lock, swaps the lock from the previous selection to the new one, and builds a
 * movements view model whose callback unlocks and reloads. Dispose drops the commands and unlocks
 * the selected register.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CashRegisters;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CashRegisters;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Windows;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the view model of the cash registers list.
    /// </summary>
    /// <seealso cref="ERP.Core.ViewModels.Base.BaseViewModel" />
    public class CashRegistersViewModel : BaseViewModel, ISensibleMenuItem
    {
        /// <summary>
        /// Command fields are created on first read by their getters and set back to null in
        /// Dispose.
        /// </summary>
        private DelegateCommand _viewMovementsCommand;
        private DelegateCommand _addCashRegisterCommand;
        private DelegateCommand _editCashRegisterCommand;
        private DelegateCommand _deleteCashRegisterCommand;
        /// <summary>
        /// Backing field for CancellationTokenSource; LoadCashRegisters cancels, disposes and nulls
        /// it, so the getter creates a fresh source for the next load.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        /// <summary>
        /// Token of the load in progress; CancellationToken.None means no load is pending, and that
        /// is the value LoadCashRegisters tests before cancelling.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private ObservableCollection<CashRegisterModel> _cashRegisters;
        private CashRegisterModel _selectedCashRegister;
        private CashRegisterMovementsViewModel _cashRegisterMovementsViewModel;

        /// <summary>
        /// The parameter is cast with "as", so a non-model parameter becomes null, and
        /// ViewMovements ignores null.
        /// </summary>
        public DelegateCommand ViewMovementsCommand
        {
            get
            {
                if (_viewMovementsCommand == null)
                    _viewMovementsCommand = new DelegateCommand(param => ViewMovements(param as CashRegisterModel));

                return _viewMovementsCommand;
            }
        }

        public DelegateCommand AddCashRegisterCommand
        {
            get
            {
                if (_addCashRegisterCommand == null)
                    _addCashRegisterCommand = new DelegateCommand(param => _addCashRegister(), param => _canAddCashRegister());

                return _addCashRegisterCommand;
            }
        }

        /// <summary>
        /// The parameter must be a boxed int id; anything else becomes null and _editCashRegister
        /// returns without opening a window.
        /// </summary>
        public DelegateCommand EditCashRegisterCommand
        {
            get
            {
                if (_editCashRegisterCommand == null)
                    _editCashRegisterCommand = new DelegateCommand(param => _editCashRegister(param as int?), param => _canEditCashRegister());

                return _editCashRegisterCommand;
            }
        }

        public DelegateCommand DeleteCashRegisterCommand
        {
            get
            {
                if (_deleteCashRegisterCommand == null)
                    _deleteCashRegisterCommand = new DelegateCommand(param => _deleteCashRegister(param as CashRegisterModel), param => _canDeleteCashRegister());

                return _deleteCashRegisterCommand;
            }
        }

        /// <summary>
        /// Created on first read, so after a load disposes and nulls the field, the next read
        /// supplies a new, uncancelled source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }

            set => _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public ObservableCollection<CashRegisterModel> CashRegisters
        {
            get
            {
                if (_cashRegisters == null)
                    _cashRegisters = new ObservableCollection<CashRegisterModel>();

                return _cashRegisters;
            }
        }

        /// <summary>
        /// Setting the selection also notifies CanShowMovements, because that property is computed
        /// from this value.
        /// </summary>
        public CashRegisterModel SelectedCashRegister
        {
            get
            {
                return _selectedCashRegister;
            }
            set
            {
                _selectedCashRegister = value;
                NotifyPropertyChanged(nameof(SelectedCashRegister));
                NotifyPropertyChanged(nameof(CanShowMovements));
            }
        }

        public bool CanShowMovements
        {
            get
            {
                return SelectedCashRegister != null;
            }
        }

        public CashRegisterMovementsViewModel CashRegisterMovementsViewModel
        {
            get
            {
                return _cashRegisterMovementsViewModel;
            }
            set
            {
                _cashRegisterMovementsViewModel = value;
                NotifyPropertyChanged(nameof(CashRegisterMovementsViewModel));
            }
        }

        /// <summary>
        /// Flags default to true until SetPermissions replaces them; in this class only the add,
        /// edit and delete flags feed command predicates.
        /// </summary>
        public bool CanAddPermission { get; set; } = true;
        public bool CanEditPermission { get; set; } = true;
        public bool CanViewPermission { get; set; } = true;
        public bool CanExportExcelPermission { get; set; } = true;
        public bool CanExportCrystalPermission { get; set; } = true;
        public bool CanDuplicatePermission { get; set; } = true;
        public bool CanDeletePermission { get; set; } = true;

        /// <summary>
        /// The load is started but not awaited, so the list fills after construction has returned.
        /// </summary>
        public CashRegistersViewModel() : base(true)
        {
            LoadCashRegisters();
        }

        /// <summary>
        /// Load the cash registers in the database asynchronously and fill the ObservableCollection
        /// </summary>
        public async Task LoadCashRegisters(bool keepSelectedCashRegister = false)
        {
            // If a method of task is already running we cancel it
            if (_currentCancellationToken != CancellationToken.None)
            {
                // Reached only when an earlier load set a token and has not cleared it. The source
                // is cancelled and nulled so that the getter builds a new one for this load.
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // The list is emptied before reloading; the rebuilt items are new model instances, not
            // the old ones.
            CashRegisters.Clear();

            if (Application.Current.MainWindow != null)
            {
                // IsLoading is set through the main window's dispatcher; the step is skipped when
                // no main window exists yet.
                Application.Current.MainWindow.Dispatcher.Invoke(delegate { IsLoading = true; });
            }

            await Task.Delay(200);

            // We update the variable to be able to cancel the task is one is already running
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                List<CashRegisterModel> formatedCashRegisters = await _loadCashRegisters(_currentCancellationToken);

                foreach (CashRegisterModel cashRegister in formatedCashRegisters)
                {
                    CashRegisters.Add(cashRegister);
                }

                // Because the collection now holds fresh instances, the IsSelected flag is
                // restored on the item whose entity id matches SelectedCashRegister;
                // SelectedCashRegister itself still refers to the old instance.
                if (keepSelectedCashRegister && SelectedCashRegister != null)
                {
                    CashRegisters.Where(x => x.Entity.Id == SelectedCashRegister.Entity.Id).FirstOrDefault().IsSelected = true;
                }

                // We clear the variable to be able to allow other tasks to run and other entry to field the collection
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate { IsLoading = false; NotifyPropertyChanged("CashRegisters"); });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate { IsLoading = false; });
                }

            }
        }

        //Method run asynchronously that retrieves the cash registers in base and formats it
        private async Task<List<CashRegisterModel>> _loadCashRegisters(CancellationToken _currentCancellationToken)
        {

            // The query runs on a thread-pool thread with its own context, which is disposed once
            // the list is built. The token goes only to Task.Run, so it can stop the work from
            // starting but does not interrupt a running query.
            List<CashRegisterModel> returnedList = await Task.Run(() =>
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // CashRegisterUsers is eagerly included because CanViewMovements reads it
                    // after this context is gone. The first ToList materializes the entities, so
                    // the CashRegisterModel constructor runs in memory and not inside the
                    // LINQ-to-Entities query.
                    return context.CashRegisters
                    .Include(cr => cr.CashRegisterUsers)
                    .Where(x => x.IsDeleted == false)
                    .ToList()
                    .Select(x => new CashRegisterModel(x))
                    .ToList();
                }
            }, _currentCancellationToken);

            return returnedList;
        }

        private bool _canAddCashRegister()
        {
            return CanAddPermission;
        }

        private void _addCashRegister()
        {
            // The window wraps a model around a new, unsaved CashRegister entity; when the window
            // closes, the callback reloads the list and keeps the selection flag.
            CashRegisterModel newCashRegisterModel = new CashRegisterModel(new CashRegister());
            var window = new AddWindow(new CashRegisterAdd(newCashRegisterModel));
            window.MinHeight = 120;
            window.MinWidth = 400;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            WindowsManager.OpenWindow(window, "CashRegister.CashRegisterAdd.Title.Label", () => LoadCashRegisters(true));
        }

        private bool _canEditCashRegister()
        {
            return CanEditPermission;
        }

        /// <summary>
        /// A null id does nothing; otherwise the edit window is built from the id alone, and the
        /// list reloads with the selection kept when it closes.
        /// </summary>
        private void _editCashRegister(int? cashRegisterId)
        {
            if (cashRegisterId == null)
                return;

            var window = new EditWindow(new CashRegisterEdit(cashRegisterId.Value));
            window.MinHeight = 120;
            window.MinWidth = 400;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            WindowsManager.OpenWindow(window, "CashRegister.CashRegisterEdit.Title.Label", () => LoadCashRegisters(true));
        }

        private bool _canDeleteCashRegister()
        {
            return CanDeletePermission;
        }

        private async Task _deleteCashRegister(CashRegisterModel cashRegister)
        {
            // Deletion happens only on the affirmative answer of a yes/no dialog shown on the
            // current window.
            var confirmDeleteResult = await DialogManager.ShowMessageAsync(BaseWindow.CurrentWindow, Core.Properties.Resources.Dialogs_ConfirmDeletionDialog_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
            {
                AffirmativeButtonText = Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Core.Properties.Resources.Default_Actions_No_Button_Text
            });

            if (confirmDeleteResult == MessageDialogResult.Affirmative)
            {
                // When the deleted register is the selected one, the selection and the movements
                // panel are cleared first, so the panel never shows a removed register.
                if (SelectedCashRegister != null && SelectedCashRegister.Entity.Id == cashRegister.Entity.Id)
                {
                    SelectedCashRegister = null;
                    CashRegisterMovementsViewModel = null;
                }

                // The item is removed from the list before being deleted through the base class's
                // DbContext.
                CashRegisters.Remove(cashRegister);
                cashRegister.Delete(DbContext);
                NotifyPropertyChanged(nameof(CanShowMovements));
            }
        }

        /// <summary>
        /// A register with no active (non-deleted) user assignments is open to everyone; otherwise
        /// only users with an active assignment may view it. Example: users 3 and 7 are assigned
        /// and 7's row is deleted; user 3 gets true, user 7 gets false.
        /// </summary>
        public bool CanViewMovements(CashRegisterModel cashRegister)
        {
            if (!cashRegister.Entity.CashRegisterUsers.Any(x => x.IsDeleted == false))
            {
                return true;
            }

            // With no session the id falls back to 0, which matches only an assignment row whose
            // UserId is 0.
            int currentUser = SessionHandler.CurrentSession?.UserId ?? 0;
            if (cashRegister.Entity.CashRegisterUsers.Any(x => x.UserId == currentUser && x.IsDeleted == false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the selected chashRegister movements
        /// </summary>
        public async Task ViewMovements(CashRegisterModel cashRegister)
        {
            if(cashRegister != null)
            { 
                if (!CanViewMovements(cashRegister))
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"{App.Resources.GetByKey("ApplicationFunctionalities.Action.CannotExecute.Text")}", NotificationType.Warning, "");
                    return;
                }

                // =============================================================
                // AUTHORISATION
                // =============================================================

                // Checks whether the cash register is locked by another user and if so, informs the current user
                var isLockedResult = await Domain.Helpers.LockHelpers.IsLocked(cashRegister.Entity.Id, nameof(CashRegister), DbContext);

                if (isLockedResult.Item1 == Domain.Helpers.LockHelpers.LockStates.LockedByOtherUser)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"{App.Resources.GetByKey("Default.Tooltips.CashRegisterHasBeenReferred.Text")}", NotificationType.Warning, "");
                    return;
                }


                // The previous selection is unlocked, and the IsSelected flag is cleared on the
                // collection item with the same id, since that item may be a different instance.
                if (SelectedCashRegister != null)
                {
                    SelectedCashRegister.Unlock();

                    this.CashRegisters.First(x => x.Entity.Id == SelectedCashRegister.Entity.Id).IsSelected = false;
                }

                SelectedCashRegister = cashRegister;
                SelectedCashRegister.IsSelected = true;

                // Lock this record if it's not already locked by current user.
                if (isLockedResult.Item1 != Domain.Helpers.LockHelpers.LockStates.LockedByCurrentUser)
                {
                    SelectedCashRegister.Lock();
                }

                // The callback always unlocks the register and reloads the list. When its flag is
                // true, it also clears the selection and the movements panel.
                CashRegisterMovementsViewModel = new CashRegisterMovementsViewModel(SelectedCashRegister, (IsClosure) =>
                {
                    SelectedCashRegister?.Unlock();

                    if (IsClosure && SelectedCashRegister != null)
                    {
                        SelectedCashRegister.IsSelected = false;
                        SelectedCashRegister = null;
                        CashRegisterMovementsViewModel = null;
                    }

                    // This reload is not awaited and does not keep selection, so the IsSelected
                    // flags on the new items are not restored even when SelectedCashRegister
                    // remains set.
                    LoadCashRegisters();
                    NotifyPropertyChanged(nameof(CanShowMovements));
                });
            }

        }

        /// <summary>
        /// Note the parameter order: the edit flag comes before the add flag. Only the add command
        /// is told to re-query its can-execute state here.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission,
            bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;

            AddCashRegisterCommand.RaiseCanExecuteChanged();
        }

        #region IDispose

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first. Clearing the commands and unlocking the selected register
        /// happen only on the first call made with disposing true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_addCashRegisterCommand != null)
                        _addCashRegisterCommand = null;

                    if (_editCashRegisterCommand != null)
                        _editCashRegisterCommand = null;

                    if (_deleteCashRegisterCommand != null)
                        _deleteCashRegisterCommand = null;

                    if (_viewMovementsCommand != null)
                        _viewMovementsCommand = null;

                    if (SelectedCashRegister != null)
                        SelectedCashRegister.Unlock();

                }

                disposedValue = true;
            }
        }
        #endregion
    }

}
