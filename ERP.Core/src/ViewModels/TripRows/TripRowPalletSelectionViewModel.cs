/*
 * Loads the pallets available for one trip row on a thread-pool thread and groups them by their
 * per-pallet quantity into PalletAndQuantity rows, largest quantity first, so the user can choose
 * how many pallets to take from each group. Each accepted change to a row's count recomputes two
 * totals, the pieces and the pallet count, and pushes them into the trip row through the two
 * callbacks given to the constructor. A second BuildPalletList call made while an earlier one is
 * still loading cancels the earlier token, so only the latest load fills Pallets. Closing writes
 * the piece total once more and closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static ERP.Core.ViewModels.BaseEditableListViewModel<ERP.Core.Models.ProductModel, ERP.Database.Product>;

namespace ERP.Core.ViewModels.TripRows
{
    public class TripRowPalletSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on demand by the getter, so after BuildPalletList cancels, disposes and nulls
        /// it, the next access gives a fresh source.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource is null)
                {
                    _cancellationTokenSource = new();
                }
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }
        private bool _isLoading;
        /// <summary>
        /// Token of the load in progress; None means no load is pending, which BuildPalletList
        /// checks to decide whether an earlier source must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = System.Threading.CancellationToken.None;
        /// <summary>
        /// Receives the piece total, the sum of SelectedQuantity × QuantityPerPallet over all rows;
        /// the next field receives the total pallet count.
        /// </summary>
        public Action<int> WriteQuantityOnTripRowAction;
        public Action<int> WriteUdcNumberTripRowAction;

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
        private ObservableCollection<PalletAndQuantity> _pallets;
        public ObservableCollection<PalletAndQuantity> Pallets
        {
            get
            {
                if (_pallets is null)
                {
                    _pallets = new();
                }
                return _pallets;
            }
        }

        public TripRowPalletSelectionViewModel(Action<int> updateQuantiyAction, Action<int> updateUdcNumberAction) : base(true)
        {
            WriteQuantityOnTripRowAction = updateQuantiyAction;
            WriteUdcNumberTripRowAction = updateUdcNumberAction;
        }

        private DelegateCommand _closePalletSelectionCommand;
        public DelegateCommand ClosePalletSelectionCommand
        {
            get
            {
                if (_closePalletSelectionCommand is null)
                {
                    _closePalletSelectionCommand = new DelegateCommand(param => ClosePalletSelection());

                }
                return _closePalletSelectionCommand;
            }
        }

        public async Task BuildPalletList(int? deliveryId, int? productionOrderRowId, int depositId, int productId)
        {
            // An earlier call is still loading: cancelling its source makes that call see
            // IsCancellationRequested after its load and return without adding rows.
            if (_currentCancellationToken != CancellationToken.None) 
            { 
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            
            // Old groups are removed before the pause, so rows from an earlier product or deposit
            // never mix with the new ones.
            Pallets.Clear();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            // The token is taken before a short pause, giving a rapid follow-up call the chance to
            // cancel this one first.
            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;
            await Task.Delay(200);
            try
            {
                var pallets = await _loadPallets(deliveryId, productionOrderRowId, depositId, productId, token);
                // A newer call cancelled this one during the load, so the newer call fills Pallets
                // and resets IsLoading.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Example: pallets with quantities 50, 50 and 30 give two rows, 50 per pallet with
                // UdcNumber 2, then 30 per pallet with UdcNumber 1.
                foreach (var group in pallets.GroupBy(x => x.Quantity).OrderByDescending(x => x.Key))
                {
                    Pallets.Add(new PalletAndQuantity(group, UpdateTotalQuantityAndUdcNumberOnSelectionChange));
                }
                // The load finished, so a later call has nothing to cancel and keeps the current
                // source.
                _currentCancellationToken = System.Threading.CancellationToken.None;


                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("Pallets");
                });
            }
            catch (Exception)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }

            

        }

        /// <summary>
        /// Runs the static TripRowModel.GetPalletsToLoad on the thread pool so the caller's thread
        /// is not blocked; cancellation is checked by BuildPalletList once the result arrives.
        /// </summary>
        public async Task<List<Pallet>> _loadPallets(int? deliveryId, int? productionOrderRowId, int depositId, int productId, CancellationToken cancellationToken)
        {
            var task = Task.Run(() =>
            {
                return TripRowModel.GetPalletsToLoad(deliveryId, productionOrderRowId, depositId, productId);

            });
            var pallets = await task;
            return pallets;
            
        }
        
        /// <summary>
        /// Example: rows (50 per pallet, 2 selected) and (30 per pallet, 1 selected) give 50×2 +
        /// 30×1 = 130.
        /// </summary>
        public int _calculateTotalQuantity()
        {
            int quantity = 0;
            foreach (var pallet in Pallets)
            {
                quantity += (pallet.SelectedQuantity * pallet.QuantityPerPallet);
            }
            return quantity;
        }

        /// <summary>
        /// Counts selected pallets, not pieces: the same two rows give 2 + 1 = 3.
        /// </summary>
        public int _calculateTotalUdcNumber()
        {
            int quantity = 0;
            foreach (var pallet in Pallets)
            {
                quantity += (pallet.SelectedQuantity);
            }
            return quantity;
        }
        /// <summary>
        /// Only the piece total is written here; the pallet count reaches the trip row only through
        /// UpdateTotalQuantityAndUdcNumberOnSelectionChange.
        /// </summary>
        public void ClosePalletSelection()
        {
            WriteQuantityOnTripRowAction.Invoke(_calculateTotalQuantity());
            this.Window.Close();
        }
        /// <summary>
        /// Given to every PalletAndQuantity as its UpdateTotalQuantity, so any accepted change to
        /// one row recomputes both totals over all rows.
        /// </summary>
        public void UpdateTotalQuantityAndUdcNumberOnSelectionChange()
        {
            WriteQuantityOnTripRowAction.Invoke(_calculateTotalQuantity());
            WriteUdcNumberTripRowAction.Invoke(_calculateTotalUdcNumber());
        }

    }

    /// <summary>
    /// One group of pallets that share the same per-pallet quantity, with the number the user chose
    /// to take from it.
    /// </summary>
    public class PalletAndQuantity: BaseViewModel
    {

        public int UdcNumber { get; set; }
        public int QuantityPerPallet { get; set; }
        private int _selectedQuantity;
        public int SelectedQuantity
        {
            get
            {
                return _selectedQuantity;
            }
            set
            {
                // Keeps the value between 0 and UdcNumber. With UdcNumber 2, setting 5 stores 2
                // and setting -1 stores 0. The notification fires even when the clamped value
                // equals the old one, which makes the bound control show the clamped number.
                if (value != _selectedQuantity)
                {
                    if (value > UdcNumber)
                    {
                        _selectedQuantity = UdcNumber;
                    }
                    else if (value < 0) 
                    {
                        _selectedQuantity = 0;
                    }
                    else
                    {
                        _selectedQuantity = value;
                    }

                    NotifyPropertyChanged("SelectedQuantity");
                    UpdateTotalQuantity();
                } 
                
            }
        }

        /// <summary>
        /// Invoked by the SelectedQuantity setter with no null check, so it has to be set before
        /// the count changes.
        /// </summary>
        public Action UpdateTotalQuantity;

        public PalletAndQuantity(IGrouping<decimal, Pallet> pallet, Action updateTotalQuantity) : base(true)
        {
            // The group key is a decimal; Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even number, so 2.5 becomes 2.
            QuantityPerPallet = Convert.ToInt32(pallet.Key);
            // Number of pallets in the group, which is the upper bound for SelectedQuantity.
            UdcNumber = pallet.ToList().Count();
            UpdateTotalQuantity = updateTotalQuantity;
        }

    }
}
