/*
 * Lists the cash movements recorded for one register since its newest closing, keeps a running
 * cash total, and lets the user add, edit, delete or open the documents linked to a movement, or
 * close the register. The constructor stores the register and a callback, then starts
 * LoadMovements without awaiting it. LoadMovements cancels any unfinished load, runs
 * GetQueryResults on a background thread and fills Movements. It then resets the cached total, so
 * the total is recomputed as the last closing's amount plus the loaded movements. The add and edit
 * forms are hosted in CashRegisterMovementContent, and their callbacks reload the list and invoke
 * CloseAllAction with false. Saving a closing invokes CloseAllAction with true.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CashRegisterMovements;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.UserControls.GarbageCollections;
using ERP.Core.UserControls.Trips;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CashRegisters
{
    public class CashRegisterMovementsViewModel : BaseViewModel
    {


        #region Commands
        private Interfaces.DelegateCommand _closeCashRegisterCommand;
        /// <summary>
        /// Created on first access. Its execute action calls CloseCashRegister without awaiting it.
        /// Its can-execute check follows CanCloseCashRegister, and LoadMovements raises
        /// RaiseCanExecuteChanged after each successful load so the button state keeps up with
        /// Movements.
        /// </summary>
        public Interfaces.DelegateCommand CloseCashRegisterCommand
        {
            get
            {
                if (_closeCashRegisterCommand == null)
                {
                    _closeCashRegisterCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        CloseCashRegister();
                    }, param =>
                    {
                        return CanCloseCashRegister();
                    });
                }
                return _closeCashRegisterCommand;
            }
        }

        private Interfaces.DelegateCommand _addMovementCommand;
        public Interfaces.DelegateCommand AddMovementCommand
        {
            get
            {
                if (_addMovementCommand == null)
                {
                    _addMovementCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        _setCashRegisterMovementAdd();
                    });
                }
                return _addMovementCommand;
            }
        }

        private Interfaces.DelegateCommand _editMovementCommand;
        public Interfaces.DelegateCommand EditMovementCommand
        {
            get
            {
                if (_editMovementCommand == null)
                {
                    _editMovementCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        // A parameter that is not a boxed int becomes null, and
                        // _setCashRegisterMovementEdit then returns without opening anything.
                        _setCashRegisterMovementEdit(param as int?);
                    });
                }
                return _editMovementCommand;
            }
        }

        private Interfaces.DelegateCommand _deleteMovementCommand;
        public Interfaces.DelegateCommand DeleteMovementCommand
        {
            get
            {
                if (_deleteMovementCommand == null)
                {
                    _deleteMovementCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        // A parameter of any other type becomes null, and DeleteMovement then does
                        // nothing.
                        DeleteMovement(param as CashRegisterMovementModel);
                    });
                }
                return _deleteMovementCommand;
            }
        }

        private Interfaces.DelegateCommand _openLinkedDocumentCommand;
        public Interfaces.DelegateCommand OpenLinkedDocumentCommand
        {
            get
            {
                if (_openLinkedDocumentCommand == null)
                {
                    _openLinkedDocumentCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        OpenLinkedDocument(param as CashRegisterMovementModel);
                    });
                }
                return _openLinkedDocumentCommand;
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// Belongs to the current load. LoadMovements disposes it and sets it to null when a newer
        /// load starts, and the property getter then creates a fresh one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        #endregion

        #region Properties
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private ObservableCollection<CashRegisterMovementModel> _movements;
        public ObservableCollection<CashRegisterMovementModel> Movements
        {
            get
            {
                if (_movements == null)
                {
                    _movements = new ObservableCollection<CashRegisterMovementModel>();
                }
                return _movements;
            }
        }

        private System.Windows.Controls.UserControl _cashRegisterMovementContent;
        public System.Windows.Controls.UserControl CashRegisterMovementContent
        {
            get { return _cashRegisterMovementContent; }
            set
            {
                // The previous form's data context is disposed only when one form replaces another
                // through this setter. The close callbacks below clear the field directly.
                if (_cashRegisterMovementContent != null)
                {
                    (_cashRegisterMovementContent.DataContext as IDisposable).Dispose();
                    _cashRegisterMovementContent = null;
                }
                _cashRegisterMovementContent = value;
                NotifyPropertyChanged("CashRegisterMovementContent");
            }
        }

        private CashRegisterModel _selectedCashRegister;
        public CashRegisterModel SelectedCashRegister
        {
            get { return _selectedCashRegister; }
            set
            {
                _selectedCashRegister = value;
                NotifyPropertyChanged("SelectedCashRegister");

            }
        }

        private CashRegisterClosureModel _lastCashRegisterClosureModel;
        public CashRegisterClosureModel LastCashRegisterClosureModel
        {
            get
            {
                if (_lastCashRegisterClosureModel == null)
                {
                    // Takes the newest non-deleted closing of the selected register by TimeStamp
                    // from the shared DbContext. ToList materialises the rows so the model
                    // wrapping runs in memory. The result is cached and is not re-read after a
                    // closing is saved in this instance.
                    _lastCashRegisterClosureModel = DbContext.CashRegisterClosures.Where(x => !x.IsDeleted && x.CashRegisterId == SelectedCashRegister.Entity.Id).OrderByDescending(x => x.TimeStamp).ToList().Select(x => new CashRegisterClosureModel(x)).FirstOrDefault();
                }

                return _lastCashRegisterClosureModel;
            }
        }

        private decimal _currentCashRegisterCashAmount;
        public decimal CurrentCashRegisterCashAmount
        {
            get
            {
                // Zero stands for "not computed yet". A real total of zero is therefore recomputed
                // on every read.
                if (_currentCashRegisterCashAmount.IsNullOrZero())
                {
                    // Example: a last closing of 100 and movements of 20 and -5 give 115. With no
                    // closing, the result is the movements' sum alone, here 15.
                    _currentCashRegisterCashAmount = LastCashRegisterClosureModel != null ? LastCashRegisterClosureModel.Entity.CashAmount + Movements.Sum(x => x.Entity.CashAmount) : Movements.Sum(x => x.Entity.CashAmount);
                }
                return _currentCashRegisterCashAmount;
            }
            set
            {
                _currentCashRegisterCashAmount = value;
                NotifyPropertyChanged("CurrentCashRegisterCashAmount");
            }
        }

        public Action<bool> CloseAllAction { get; set; }
        #endregion

        #region ControlProperties
        /// <summary>
        /// Uses the same condition as CanCloseCashRegister. LoadMovements raises a change
        /// notification for it after each successful load.
        /// </summary>
        public bool CanCloseCashRegisterIcon
        {
            get
            {
                return Movements.Any() == true;
            }
        }
        #endregion

        #region Constructors
        public CashRegisterMovementsViewModel(CashRegisterModel cashRegister, Action<bool> action) : base(true)
        {
            SelectedCashRegister = cashRegister;
            CloseAllAction = action;
            // Not awaited, so the constructor returns while the movements are still loading.
            LoadMovements();
        }

        #endregion

        #region Methods

        /// <summary>
        /// A value other than None means a load is in progress. It is reset only when a load
        /// completes without an exception.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        public async Task LoadMovements()
        {

            // An unfinished earlier load is cancelled and its source dropped, so the getter on the
            // next line builds a new source and a new token.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;
            // The list is emptied at once, so it stays empty while the query runs or if the query
            // fails.
            Movements.Clear();
            // The loading flag is set through the main window's dispatcher. If there is no main
            // window, the flag is not set.
            System.Windows.Application.Current.MainWindow?.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            // The cancellation token is taken before the short delay, so a rapid second call
            // cancels this load.
            await Task.Delay(200);
            if (token.IsCancellationRequested)
            {
                return;
            }
            try
            {
                var taskResult = await _loadMovements(token);
                // Checked again after the query, because the token passed to Task.Run only stops a
                // task that has not started yet. GetQueryResults itself never sees the token.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (taskResult.Any())
                {
                    foreach (var item in taskResult)
                    {
                        Movements.Add(item);
                    }
                }
                // Setting zero clears the cached total so the getter recomputes it from the
                // closing and the new movements.
                CurrentCashRegisterCashAmount = 0m;
                // Marks that no load is in progress, so the next call does not cancel anything.
                _currentCancellationToken = CancellationToken.None;
                System.Windows.Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("Movements");
                    NotifyPropertyChanged("CanCloseCashRegisterIcon");
                    // Movements changed, so the close command's enabled state is recomputed.
                    CloseCashRegisterCommand.RaiseCanExecuteChanged();
                });
            }
            catch (Exception)
            {
                // Any failure only clears the loading flag. Movements stays empty, the cached
                // total is not reset, and _currentCancellationToken keeps its value, so the next
                // call cancels this source.
                System.Windows.Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }

        }

        /// <summary>
        /// The parameter has the same name as the field and hides it inside this method.
        /// </summary>
        private async Task<System.Collections.Generic.List<CashRegisterMovementModel>> _loadMovements(CancellationToken _currentCancellationToken)
        {
            // Runs the database query on the thread pool so the awaiting caller is not blocked.
            var taskResult = await Task.Run<System.Collections.Generic.List<CashRegisterMovementModel>>(() => GetQueryResults(), _currentCancellationToken);
            return taskResult;
        }

        public System.Collections.Generic.List<CashRegisterMovementModel> GetQueryResults()
        {
            // Opens its own context, separate from the shared DbContext used by the other methods,
            // and disposes it when the query returns.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A movement is listed only if it is later than the newest non-deleted closing of
                // this register. With no closing every movement counts.
                return context.CashRegisterMovements.Where(x => !x.IsDeleted && x.CashRegisterId == SelectedCashRegister.Entity.Id).Where(x => !x.CashRegister.CashRegisterClosures.Any(y => !y.IsDeleted) || x.CashRegister.CashRegisterClosures.Where(y => !y.IsDeleted).OrderByDescending(y => y.TimeStamp).Select(y => y.TimeStamp).FirstOrDefault() < x.TimeStamp).ToList().Select(x => new CashRegisterMovementModel(x)).ToList();
            }
        }

        private void _setCashRegisterMovementAdd()
        {

            // The add form gets a new, empty movement and the selected register's id. The lambda
            // runs when the form finishes.
            CashRegisterMovementContent = ContentPresenterTemplate.BuildContentPresenterTemplate(new CashRegisterMovementAdd(new CashRegisterMovementModel(new CashRegisterMovement()), SelectedCashRegister.Entity.Id, (IsSave) =>
            {

                // Clearing the field directly skips the setter, so the finished form's data
                // context is not disposed here.
                _cashRegisterMovementContent = null;
                NotifyPropertyChanged("CashRegisterMovementContent");
                if (IsSave == true)
                {
                    LoadMovements();
                    // Reached only after a save. The reload is not awaited, so the action runs
                    // before the list is refreshed.
                    CloseAllAction.Invoke(false);
                }

            }));
        }

        private void _setCashRegisterMovementEdit(int? id)
        {
            // A missing id leaves the current content unchanged.
            if (id == null)
            {
                return;
            }
            // The edit form loads the movement by id. Its callback follows the same pattern as the
            // add form's.
            CashRegisterMovementContent = ContentPresenterTemplate.BuildContentPresenterTemplate(new CashRegisterMovementEdit((int)id, (IsSave) =>
            {

                _cashRegisterMovementContent = null;
                NotifyPropertyChanged("CashRegisterMovementContent");
                if (IsSave == true)
                {
                    LoadMovements();
                    CloseAllAction.Invoke(false);
                }
            }));
        }

        public bool CanCloseCashRegister()
        {
            // A register can be closed only when at least one movement exists since its last
            // closing.
            return Movements.Any() == true;
        }

        public async Task CloseCashRegister()
        {
            // Without a current session, nothing happens.
            if (SessionHandler.CurrentSession != null)
            {
                var cashRegisterClosureModel = new CashRegisterClosure();
                // The null fallback to 0 cannot occur inside this branch, because the session was
                // checked just above.
                cashRegisterClosureModel.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                cashRegisterClosureModel.TimeStamp = DateTime.Now;
                cashRegisterClosureModel.CashRegisterId = SelectedCashRegister.Entity.Id;
                // The amount is taken when the dialog is built, from the cached total of the
                // current list.
                cashRegisterClosureModel.CashAmount = CurrentCashRegisterCashAmount;
                cashRegisterClosureModel.IsDeleted = false;
                // The closing is added to the shared DbContext and saved only if the confirm
                // control invokes this callback. Movements is not reloaded here;
                // CloseAllAction(true) is invoked instead.
                var page = new Child(new CashRegisterClosureConfirm(() =>
                {
                    DbContext.CashRegisterClosures.Add(cashRegisterClosureModel);
                    DbContext.SaveChanges();
                    CloseAllAction.Invoke(true);
                }, cashRegisterClosureModel))
                { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, Width = 150, Height = 200 };
                // The window is opened, but the method does not wait for it to close.
                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(page, "Default.Messages.Warning.Label");

            }
        }

        public async Task DeleteMovement(CashRegisterMovementModel cashRegisterMovementModel)
        {
            if (cashRegisterMovementModel != null)
            {
                // The dialog buttons use the localized Yes and No texts.
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text
                };
                var dialogResult = await DialogManager.ShowMessageAsync(ERP.Domain.Windows.BaseWindow.CurrentWindow, Properties.Resources.Dialogs_ConfirmDeletionDialog_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
                // Only the affirmative answer deletes. Cancelling the dialog or answering No
                // leaves the movement untouched.
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    // The total is not reset here. LoadMovements resets it after reloading.
                    cashRegisterMovementModel.Delete(DbContext);
                    // Not awaited, so the notification on the next line fires before the reload
                    // finishes.
                    LoadMovements();
                    // The change is raised on the register model, not on this view model.
                    SelectedCashRegister.NotifyPropertyChanged("CurrentCashRegisterCashAmount");
                }
            }
        }

        /// <summary>
        /// Open linked document 
        /// </summary>
        public void OpenLinkedDocument(CashRegisterMovementModel cashRegisterMovementModel)
        {
            if (cashRegisterMovementModel == null)
            {
                return;
            }
            // Null or zero means no trip is linked. The three checks are independent, so a
            // movement linked to several documents opens one window for each.
            if (!cashRegisterMovementModel.Entity.TripId.IsNullOrZero())
            {
                // The trip editor opens maximized in its own window.
                DynaWindow window = new Child(new TripEdit(null, cashRegisterMovementModel.Entity.TripId.Value)) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized };
                WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.TripPickings.Text");
            }
            if (!cashRegisterMovementModel.Entity.ProductTransactionId.IsNullOrZero())
            {
                // Opens the outbound product transaction editor for the linked transaction id.
                DynaWindow window = new Child(new DynaOutboundProductTransactionEdit(null, cashRegisterMovementModel.Entity.ProductTransactionId.Value, null)) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized };
                WindowsManager.OpenWindow(window, "ProductTransactions.Edit.Title.Label");
            }
            if (!cashRegisterMovementModel.Entity.GarbageCollectionId.IsNullOrZero())
            {
                // Opens the garbage collection editor for the linked id, also maximized.
                DynaWindow window = new Child(new GarbageCollectionEdit((int)cashRegisterMovementModel.Entity.GarbageCollectionId)) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized };
                WindowsManager.OpenWindow(window, "GarbageCollection.GarbageCollectionEdit.Title.Label");
            }
        }
        #endregion
    }
}
