/*
 * View model for a window listing the pallets of one machine order item. The user can unload a
 * single pallet or all of them, and can copy a code to the clipboard. Unloading runs on a worker
 * thread. It loads the matching non-deleted pallets from the database, confirms suspended
 * finished-good pallets, then calls DownloadManually on each. On success it drops the entries from
 * DefaultPallets and closes the window once none remain. IsLoading is raised through the main
 * window's dispatcher for the duration, and any exception shows a save-error snackbar instead.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.GhostProductionManager;
using ERP.Database;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.FreshPallets
{
    public class FreshPalletsDetailViewModel : BaseViewModel
    {
        private MachineOrderItem _machineOrderItem;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _fatherCanAdd;
        private bool _fatherCanEdit;
        private DelegateCommand _unloadCommand;
        private DelegateCommand _unloadAllCommand;
        private DelegateCommand _copyToClipboardCommand;

        public MachineOrderItem MachineOrderItem
        {
            get
            {
                return _machineOrderItem;
            }

            set
            {
                _machineOrderItem = value;
                NotifyPropertyChanged("MachineOrderItem");
            }
        }


        /// <summary>
        /// Lazily creates a source whenever the backing field is null, so setting it to null in
        /// Unload makes the next read produce a fresh, uncancelled source.
        /// </summary>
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

        public DelegateCommand UnloadCommand
        {
            get
            {
                if (_unloadCommand == null)
                {
                    // The command parameter is cast to MachinePalletItem, so the view must bind it
                    // to the row's pallet item; both unload commands share the same permission
                    // check.
                    _unloadCommand = new DelegateCommand(
                        param => Unload((MachinePalletItem)param),
                        param => CanUnload());
                }

                return _unloadCommand;
            }
        }

        public DelegateCommand UnloadAllCommand
        {
            get
            {
                if (_unloadAllCommand == null)
                {
                    // The parameter is passed through but UnloadAll does not use it.
                    _unloadAllCommand = new DelegateCommand(
                        param => UnloadAll(param),
                        param => CanUnload());
                }

                return _unloadAllCommand;
            }
        }

        public DelegateCommand CopyToClipboardCommand
        {
            get
            {
                if (_copyToClipboardCommand == null)
                {
                    _copyToClipboardCommand = new DelegateCommand(
                        param => CopyToClipboard((string)param));
                }

                return _copyToClipboardCommand;
            }
        }

        private void CopyToClipboard(string sscc)
        {
            // Copies with the data kept after the application exits, retrying up to 10 times 100
            // ms apart if the clipboard is busy.
            System.Windows.Forms.Clipboard.SetDataObject(sscc, true, 10, 100);
        }


        // Windows and threads management
        private CancellationToken _currentCancellationToken = CancellationToken.None;


        /// <summary>
        /// The parent is read only here to copy its two permission flags, so later permission
        /// changes on the parent do not affect these commands.
        /// </summary>
        public FreshPalletsDetailViewModel(MachineOrderItem machineOrderItem, FreshPalletsViewModel fatherViewModel) : base(true)
        {
            MachineOrderItem = machineOrderItem;

            _fatherCanAdd = fatherViewModel.CanAddPermission;
            _fatherCanEdit = fatherViewModel.CanEditPermission;
        }

        private async Task UnloadAll(object param)
        {
            // The actual unload happens only if the user confirms this yes/no dialog.
            var response = await Window.ShowMessageAsync(
                    App.Resources.GetByKey("Dialogs.UnloadAllPallets.Message.Text"),
                    string.Empty,
                    MessageDialogStyle.AffirmativeAndNegative,
                    new MetroDialogSettings
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    });

            if (response == MessageDialogResult.Affirmative)
            {
                await Unload(null, true);
            }
        }

        private bool CanUnload()
        {
            // Unloading needs both add and edit permission; either one alone disables both unload
            // commands.
            return _fatherCanAdd && _fatherCanEdit;
        }

        private async Task Unload(MachinePalletItem pallet, bool unloadAll = false)
        {
            // A non-None token means an earlier Unload has not finished, so its source is
            // cancelled, disposed and cleared to force a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            // Stored so an overlapping call can detect this run; it is reset to None after a
            // normal finish.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                var success = await Task.Run(async () =>
                 {
                     List<int> palletIds = new List<int>();
                     if (unloadAll)
                     {
                         // Unload-all takes every pallet currently listed in DefaultPallets, not
                         // only a selection.
                         palletIds.AddRange(MachineOrderItem.DefaultPallets.Select(x => x.Pallet.Id));
                     }
                     else
                     {
                         palletIds.Add(pallet.Pallet.Id);
                     }

                     // Ids whose pallet is deleted or missing are simply not returned and so not
                     // processed; the includes load the navigation chains the loop reads.
                     var pallets = await DbContext.Pallets
                      .Where(x => !x.IsDeleted && palletIds.Contains(x.Id))
                      .Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType)
                      .Include(x => x.Product.ProductGroup.Material).ToListAsync();

                     foreach (var currentPallet in pallets)
                     {
                         // Only a suspended inbound row whose material is a finished good is
                         // confirmed before the download transaction is created.
                         if (currentPallet.InboundProductTransactionRow.IsSuspended &&
                         currentPallet.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                         {
                             //Pallet is suspended... we need to charge it...
                             await TransformationHelpers.ConfirmPallet(currentPallet, DbContext);
                         }
                         
                         //Create download transaction...
                         if (!currentPallet.DownloadManually(DbContext))
                         {
                             // The first pallet that fails stops the loop, so later pallets are
                             // skipped and the window's list is left as it was.
                             return false;
                         }
                     }
                     return true;
                 });

                // The in-memory list changes only after the worker reports success. For example,
                // with two pallets listed, unloading one leaves one and the window stays open.
                // Unloading the last one empties the list and closes it.
                if (success)
                {
                    if (unloadAll)
                    {
                        MachineOrderItem.DefaultPallets.Clear();
                    }
                    else
                    {
                        MachineOrderItem.DefaultPallets.Remove(pallet);
                    }

                    if (!MachineOrderItem.DefaultPallets.Any())
                    {
                        Window.Close();
                    }
                }


                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                // Any exception from the dialog-free part, including one from the database work,
                // ends here and is reported as a save error.
                this.Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first; the flag only records that disposal happened, since this class
        /// releases nothing of its own here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }


    }
}
