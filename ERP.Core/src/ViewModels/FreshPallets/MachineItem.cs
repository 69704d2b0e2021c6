/*
 * Keeps a live view of the orders and pallets at one machine in one deposit. The constructor
 * stores the identifiers, starts a DispatcherTimer with a 300-second interval and calls
 * PerformFirstTick. Each tick calls LoadLocationOrders unless IsLoading is set. LoadLocationOrders
 * cancels any load still in flight, fetches the orders through FreshPalletsHelper and merges them
 * into MachineOrders in place. During the merge, orders missing from the fetch are removed, new
 * ones are added, and the pallets of existing orders are reconciled. IsLoading is raised and
 * cleared through the main window's dispatcher around each load.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.FreshPallets;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Threading;

namespace ERP.Core.ViewModels.FreshPallets
{
    public class MachineItem : BaseViewModel
    {
        public MachineItem(
		    int machineId,
		    string code,
		    string description,
		    int depositId,
		    int? productionOrderRowId
	    ) : base(false)
        {
            Id = machineId;
            DepositId = depositId;
            ProductionOrderRowId = productionOrderRowId;
            Code = code;
            Description = description;

            // With a 300-second interval, the timer refreshes the machine every five minutes for
            // as long as it runs.
            ValidatorTimer = new DispatcherTimer();
            ValidatorTimer.Interval = TimeSpan.FromSeconds(300);
            ValidatorTimer.Tick += async (sender, e) => await OnValidationTickElapsed();
            ValidatorTimer.Start();

            PerformFirstTick();
        }

        //Checks if there were any additions/removals of location orders, and updates the grid
        public override async Task OnValidationTickElapsed()
        {
            // While IsLoading is set, the tick skips the reload, so timer ticks do not stack up
            // overlapping loads.
            if (IsLoading == false)
            {
                await LoadLocationOrders();
            }
        }

        #region Properties
        private bool _isLoading;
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
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Created on first read. After cancelling, LoadLocationOrders disposes the source and
        /// nulls the field, so the next read here yields a fresh source whose token is not
        /// cancelled.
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

        private ObservableCollection<MachineOrderItem> _machineOrders;

        /// <summary>
        /// The collection has no setter and is edited in place, so bindings keep seeing the same
        /// instance.
        /// </summary>
        public ObservableCollection<MachineOrderItem> MachineOrders
        {
            get
            {
                if (_machineOrders == null)
                {
                    _machineOrders = new ObservableCollection<MachineOrderItem>();
                }
                return _machineOrders;
            }
        }

        public int Id { get; set; }
        public int DepositId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        #endregion
        #region General methods
        /// <summary>
        /// Holds None when no load is pending. Otherwise it holds the token of the load in
        /// progress, and it is reset to None only after a merge completes.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public async Task LoadLocationOrders()
        {
            // A token other than None means an earlier call has not finished its merge. Its source
            // is cancelled and disposed, and clearing the field makes the property create a new
            // source for this call.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (App.Current.MainWindow != null)
            {
                // IsLoading raises change notifications for bound UI, so it is set on the main
                // window's dispatcher. When MainWindow is null, the flag is left untouched.
                App.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = true);
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                List<MachineOrderItem> locationOrderItems;
                // If the fetch throws, for example on cancellation, control jumps to the catch
                // below, which only clears IsLoading and leaves MachineOrders as it was.
                locationOrderItems = await _loadMachineOrders(DepositId, Id, _currentCancellationToken);

                #region First eliminate any orders that are no longer in the location
                // Orders are matched by OrderNumber, and ToList collects the removals before any
                // Remove runs, so the collection is not changed while it is enumerated. Example:
                // current A, B, C and fetched B, C, D remove A here, and D is added later in the
                // loop.
                IEnumerable<MachineOrderItem> ordersToRemove = MachineOrders.Where(x => !locationOrderItems.Select(y => y.OrderNumber).Contains(x.OrderNumber)).ToList();
                foreach (MachineOrderItem orderToRemove in ordersToRemove)
                {
                    MachineOrders.Remove(orderToRemove);
                }
                #endregion
                #region Check if a ProductionOrderRowId was passed to this function. If so, only load that order.
                // The removals above compared against the full fetch. From here on, only the row
                // whose Id equals ProductionOrderRowId is added or updated; otherwise every
                // fetched order is merged.
                if (!ProductionOrderRowId.IsNullOrZero())
                {
                    locationOrderItems = locationOrderItems.Where(x => x.Id == ProductionOrderRowId).ToList();
                }
                #endregion
                #region Now, see if there's any changes in orders in the location
                foreach (MachineOrderItem locationOrderItem in locationOrderItems)
                {
                    #region If the order is already there, check for changes in pallets and update those
                    if (MachineOrders.Select(x => x.OrderNumber).Contains(locationOrderItem.OrderNumber))
                    {
                        // If several entries share the OrderNumber, only the first one is updated.
                        MachineOrderItem machineOrder = MachineOrders.Where(x => x.OrderNumber == locationOrderItem.OrderNumber).First();
                        #region Update the pallet list, first by removing any that are either in neither list, or both lists but with different statuses
                        // Default pallets are keyed by Pallet.Sscc alone: an existing pallet is
                        // removed when no fetched pallet of this order has the same Sscc.
                        IEnumerable<MachinePalletItem> defaultPalletsToRemove = machineOrder.DefaultPallets.Where(x => !locationOrderItem.DefaultPallets.Select(y => y.Pallet.Sscc).Contains(x.Pallet.Sscc)).ToList();
                        foreach (MachinePalletItem defaultPalletToRemove in defaultPalletsToRemove)
                        {
                            machineOrder.DefaultPallets.Remove(defaultPalletToRemove);
                        }
                        #region Now apply the new status or add as needed
                        foreach (MachinePalletItem pallet in locationOrderItem.DefaultPallets)
                        {
                            if (!machineOrder.DefaultPallets.Select(x => x.Pallet.Sscc).Contains(pallet.Pallet.Sscc))
                            {
                                machineOrder.DefaultPallets.Add(pallet);
                            }
                            // This check also passes right after an add. In that case
                            // palletToUpdate is the very object just added, its status equals the
                            // fetched one, and nothing is swapped. When the status differs, the
                            // old item is removed and the fetched one is appended, which moves
                            // that pallet to the end of the collection.
                            if (machineOrder.DefaultPallets.Select(x => x.Pallet.Sscc).Contains(pallet.Pallet.Sscc))
                            {
                                MachinePalletItem palletToUpdate = machineOrder.DefaultPallets.Where(x => x.Pallet.Sscc == pallet.Pallet.Sscc).FirstOrDefault();
                                if (palletToUpdate.Status != pallet.Status)
                                {
                                    machineOrder.DefaultPallets.Remove(palletToUpdate);
                                    machineOrder.DefaultPallets.Add(pallet);
                                }
                            }
                        }
                        #endregion
                        #endregion
                        #region Now do the same for OtherPallets
                        // Other pallets are keyed by the pair DepositLocationId and Sscc, so the
                        // same Sscc at two locations counts as two entries. A pallet is removed
                        // when the fetched order has none with both values equal.
                        IEnumerable<MachinePalletItem> otherPalletsToRemove = machineOrder.OtherPallets.Where(x => !locationOrderItem.OtherPallets.Where(y => y.Pallet.DepositLocationId == x.Pallet.DepositLocationId).Any(y => y.Pallet.Sscc == x.Pallet.Sscc)).ToList();
                        foreach (MachinePalletItem otherPalletToRemove in otherPalletsToRemove)
                        {
                            machineOrder.OtherPallets.Remove(otherPalletToRemove);
                        }
                        #region Now apply the new status or add as needed
                        // Other pallets are added when missing; a changed status is applied by
                        // swapping in the new item, as for default pallets.
                        foreach (MachinePalletItem pallet in locationOrderItem.OtherPallets)
                        {
                            if (!machineOrder.OtherPallets.Where(x => x.Pallet.DepositLocationId == pallet.Pallet.DepositLocationId).Any(x => x.Pallet.Sscc == pallet.Pallet.Sscc))
                            {
                                machineOrder.OtherPallets.Add(pallet);
                            }
                            else
                            {
                                // The else branch runs only when the Any above found a match on
                                // both keys, so First has an element to return.
                                MachinePalletItem palletToUpdate = machineOrder.OtherPallets.Where(x => x.Pallet.DepositLocationId == pallet.Pallet.DepositLocationId).First(x => x.Pallet.Sscc == pallet.Pallet.Sscc);
                                if (palletToUpdate.Status != pallet.Status)
                                {
                                    machineOrder.OtherPallets.Remove(palletToUpdate);
                                    machineOrder.OtherPallets.Add(pallet);
                                }
                            }
                        }
                        #endregion
                        #endregion
                    }
                    #endregion
                    #region If the order is not there yet, add a new one with all attached pallets
                    else
                    {
                        await Task.Delay(1);
                        MachineOrders.Add(locationOrderItem);
                    }
                    #endregion
                }
                #endregion

                // The token is reset only after a full merge, so the next call sees no pending
                // load and does not cancel. The explicit MachineOrders notification prompts
                // bindings to re-read the collection after the in-place edits.
                _currentCancellationToken = CancellationToken.None;
                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("MachineOrders");
                    });
                }
            }
            catch (Exception)
            {
                // Any exception ends here. IsLoading is cleared, but _currentCancellationToken
                // keeps its value, so the next call cancels and replaces the current source before
                // it loads.
                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = false);
                }
            }
        }

        /// <summary>
        /// Passes the machine Id as machineId, together with the caller's token, to
        /// FreshPalletsHelper.LoadMachineOrders and returns its list as is.
        /// </summary>
        private async Task<List<MachineOrderItem>> _loadMachineOrders(int depositId, int? machineId, CancellationToken _currentCancellationToken)
        {
            List<MachineOrderItem> machineOrderItems = await FreshPalletsHelper.LoadMachineOrders(depositId, machineId, _currentCancellationToken);
            return machineOrderItems;
        }

        #endregion
    }
}
