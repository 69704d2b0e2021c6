/*
 * Lets the user choose which existing pallets of an inbound transaction row to pre-add, through a
 * modal child window. The static helper builds the window on the UI dispatcher and waits on a
 * semaphore that is released when the window closes. It then returns the pallets that the view
 * model reports as selected. The view model wraps each pallet in a selectable item and pre-checks
 * those whose row is not suspended. Saving only closes the window, so closing it any other way
 * also returns the current selection.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public static class InboundProductTransactionRowPrePalletSelectionHelper
    {
        public static async Task<List<ProductTransactionRowPallet>> SelectPreAddPallets(List<ProductTransactionRowPallet> existentProductTransactionRowPallets, Window window)
        {
            // The semaphore starts at 0 with a maximum of 1, so WaitAsync below blocks until the
            // Closed handler releases it once.
            SemaphoreSlim signal = new(0, 1);
            List<ProductTransactionRowPallet> productTransactionRowPallets = new();

            // The child window has to be created on the UI dispatcher thread, but its result is
            // read only after the semaphore signals that it has closed.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Child child = new(new InboundProductTransactionRowPrePalletSelection(existentProductTransactionRowPallets));
                child.Closed += (_, _) =>
                {
                    // The selection is read at close time, so a window closed without Save still
                    // yields whatever items are checked.
                    productTransactionRowPallets = (child.DataContext as InboundProductTransactionRowPrePalletSelectionViewModel).SelectedProductTransactionRowPallets;
                    signal.Release();
                };

                WindowsManager.OpenWindowDialog(child, window);
            });

            // Execution resumes only after Closed has reassigned the list, so the caller gets the
            // selection rather than the empty list created above.
            await signal.WaitAsync();
            return productTransactionRowPallets;
        }
    }

    public class InboundProductTransactionRowPrePalletSelectionViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;
        private ObservableCollection<InboundProductTransactionRowPrePallet> _prePallets;

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new(
                        (object param) =>
                        {
                            Save();
                        });
                }
                return _saveCommand;
            }
        }

        public ObservableCollection<InboundProductTransactionRowPrePallet> PrePallets
        {
            get
            {
                if (_prePallets == null)
                {
                    _prePallets = new();
                }

                return _prePallets;
            }
        }

        public List<ProductTransactionRowPallet> SelectedProductTransactionRowPallets
        {
            get
            {
                // Builds a new list on every read, keeping the same order as PrePallets.
                return PrePallets.Where(x => x.IsSelected == true).Select(x => x.ProductTransactionRowPallet).ToList();
            }
        }

        public InboundProductTransactionRowPrePalletSelectionViewModel(List<ProductTransactionRowPallet> existentProductTransactionRowPallets) : base(true)
        {
            _buildList(existentProductTransactionRowPallets);
        }

        private void _buildList(List<ProductTransactionRowPallet> existentProductTransactionRowPallets)
        {
            foreach (ProductTransactionRowPallet existentProductTransactionRowPallet in existentProductTransactionRowPallets)
            {
                InboundProductTransactionRowPrePallet prePallet = new(existentProductTransactionRowPallet);
                // Pallets whose row is suspended start unchecked and all others start checked; the
                // user can change either.
                if (prePallet.ProductTransactionRowPallet.ProductTransactionRow.IsSuspended == false)
                {
                    prePallet.IsSelected = true;
                }

                PrePallets.Add(prePallet);
            }
        }

        /// <summary>
        /// Closing the window raises the helper's Closed handler, which collects the selection and
        /// releases the waiting caller.
        /// </summary>
        public void Save()
        {
            ((Window)Window).Close();
        }
    }

    /// <summary>
    /// Selectable wrapper around one pallet; the selection flag it exposes is inherited.
    /// </summary>
    public class InboundProductTransactionRowPrePallet : BaseViewItem
    {
        public ProductTransactionRowPallet ProductTransactionRowPallet { get; set; }

        public InboundProductTransactionRowPrePallet(ProductTransactionRowPallet productTransactionRowPallet)
        {
            ProductTransactionRowPallet = productTransactionRowPallet;
        }
    }
}
