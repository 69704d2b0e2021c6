using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRowPackingLists;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.ViewModels.ProductBomsRecap;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// The pallet selection, closing and save checks the add screen shares with the edit screen
    /// of an outbound row (DynaOutboundProductTransactionRowEditViewModel), which the add screen
    /// calls under the same names.
    /// </summary>
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Updates quantity field linked to pallet list and updates pallet list control
        /// </summary>
        public void PalletSelectionChanged(bool runIsCheckedCallBack)
        {
            // The row quantity follows the pallet total, and the unit count is the number of
            // checked pallets that are not deleted; e.g. three checked pallets of 40, 40 and 20
            // give 100 and 3.
            this.MainQuantity = this.TotalPalletQuantity;
            this.Model.Entity.UdcNumber = this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels
                .Count(x => !x.Model.Entity.IsDeleted && x.IsChecked);

            // The closed check reads the row after its quantity was set above, so it must run
            // after those two assignments.
            if (runIsCheckedCallBack)
            {
                //workaround per fare partire il callback IsChecked prima di tutti gli altri
                this.IsDeliveryClosedCheck();
            }

            // The recap line is refreshed only for the selected pallet; with no selection it keeps
            // its last values.
            if (this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem != null)
            {
                this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.UpdatePalletRecapItem(this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem.Model.Entity.Quantity);
            }
            // Property and command notifications come last so bindings and can-execute checks read
            // the already updated quantity and unit count.
            this.NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            this.NotifyPropertyChanged(nameof(TotalPalletQuantity));
            this.NotifyPropertyChanged(nameof(AreThereRelatedPallets));
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.CopyToClipboardCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenSplitCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.UndoSplitCommand.RaiseCanExecuteChanged();
        }

        public void IsDeliveryClosedCheck()
        {
            var isClosed = ProductTransactionHelpers.GetProductTransactionRowIsClosed(Model.Entity, DbContext, Model.OutboundProductTransactionModel.DocumentDate, Model.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged);
            // A null result leaves the stored closed flag unchanged rather than clearing it.
            if (isClosed != null)
            {
                Model.Entity.IsClosed = isClosed.Value;
                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        private async Task<bool> _checkWholePallets()
        {
            if (Model.OutboundProductTransactionModel.Customer != null && Model.OutboundProductTransactionModel.Customer.OnlyUseBomQuantityPerPallet)
            {
                var palletList = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked).ToList();
                var error = string.Empty;
                // Takes the quantity per pallet from the routing with the highest sequence, that
                // is the last routing step, among non-deleted components of the row's product;
                // null or zero skips the check.
                var quantityPerPallet = await DbContext.BomComponents.Where(x => x.BomRouting != null && !x.IsDeleted && x.Bom.ProductId == Model.Entity.ProductId).OrderByDescending(x => x.BomRouting.Sequence).Select(x => x.BomRouting.QuantityPerPallet).FirstOrDefaultAsync();
                if (!quantityPerPallet.IsNullOrZero())
                {
                    // Pallets are listed in sequence order so the warning reads in loading order.
                    foreach (var pallet in palletList.OrderBy(x => x.Model.Pallet.Sequence).Select(x => x.Model.Pallet))
                    {
                        var quantity = pallet.Quantity;
                        // Example: with 120 per pallet, a pallet of 240 passes and one of 250 is
                        // listed, since 250 % 120 is 10.
                        if (quantity % quantityPerPallet != 0)
                        {
                            error += $" {pallet.Sscc}:{pallet.Sequence:00} : {Properties.Resources.Entities_Product_Properties_PalletQuantity_Label} " + $@"({pallet.Quantity:N0}) {Properties.Resources.TripPickingsViewModel_PalletQuantityDifferentFromLastBomRouting_Label} ({quantityPerPallet:N0})" + Environment.NewLine;
                        }
                    }

                    if (!string.IsNullOrEmpty(error))
                    {
                        var metroDialogSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        // All non-whole pallets are shown in one dialog; answering no cancels the
                        // save, yes saves anyway.
                        if (await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Default.Messages.WarningContinue.Label"), error, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings) == MessageDialogResult.Negative)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private async Task<bool> _usePalletsLoadedOnTrips(MetroDialogSettings metroDialogSettings)
        {
            if (await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_Warning_Label, string.Format(Properties.Resources.Entities_ProductTransactionRow_Properties_UsingTripPalletAlert_Label, Environment.NewLine, Environment.NewLine), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings) == MessageDialogResult.Negative) return false;

            foreach (var palletId in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew).Select(x => x.Model.Entity.PalletId))
            {
                // Only trip pallets on trips that are not closed are soft-deleted; rows on closed
                // trips keep the pallet, and every matching non-deleted row for the pallet is
                // marked, not just one.
                await DbContext.TripRowPallets.Where(x => x.TripRow.Trip.StatusId != TripModel.ClosedStatusId && x.PalletId == palletId && !x.IsDeleted).ForEachAsync(x => x.IsDeleted = true);
            }

            // Clears the trip flag on every new pallet row that was used in trips, checked or not,
            // so the save check above does not ask again for the same pallets.
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.IsUsedInTrips && x.Model.Entity.IsNew).ToList().ForEach(x => x.Model.IsUsedInTrips = false);
            return true;
        }

        private async Task _promptLinkedBoms(ProductModel productModel)
        {
            // Starts at zero with a maximum of one, so WaitAsync blocks until the recap window is
            // closed and a single Release is allowed.
            var signal = new SemaphoreSlim(0, 1);

            // The window is built on the UI dispatcher because WPF windows need the thread that
            // owns the application.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var productBomsRecapViewModel = new ProductBomsRecapViewModel(productModel.BomsRecapModels);

                var window = new Child(new ProductBomsRecapView()
                {
                    DataContext = productBomsRecapViewModel
                });

                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = System.Windows.WindowState.Normal;
                window.SetStaticDimensions(800, 800);

                // Releasing on Closed, rather than after OpenWindowDialog returns, keeps the await
                // below waiting however the dialog is shown.
                window.Closed += (o, e) => { signal.Release(); };

                WindowsManager.OpenWindowDialog(window, Window, "Products.ProductBomsRecap.Title.Label");
            });

            await signal.WaitAsync();
        }

        /// <summary>
        /// Related products can be picked only from a production order row and only while no
        /// pallets exist.
        /// </summary>
        public bool CanOpenProductionOrderRowRelatedProducts()
        {
            return !Model.Entity.ProductionOrderRowId.IsNullOrZero() && !AreThereRelatedPallets;
        }

        /// <summary>
        /// Opens the products related to the production order row; the chosen one becomes the
        /// row's product.
        /// </summary>
        public void OpenProductionOrderRowRelatedProducts()
        {
            var advancedSearch = new ProductionOrderRowProductsPicker(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), DbContext);
            Child window = new(advancedSearch)
            {
                contentControl =
                {
                    DataContext = this
                },
                ShowMaxRestoreButton = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };
            WindowsManager.OpenWindowDialogNoDispose(window, "Entities.ProductionOrderRowProductsPicker.Title.Label", () =>
            {
                var product = (advancedSearch.DataContext as ProductionOrderRowProductsPickerViewModel).SelectedModel;
                if (product != null)
                {
                    ProductGroupId = null;
                    Model.Entity.ProductCategoryId = null;
                    ProductId = product.Entity.Id;
                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    RefreshProductGroupsProductCategoriesViewModel();
                }
            });
        }

        /// <summary>
        /// Gets if the price selection can be seen: a customer's sales order movement whose row has
        /// a product and no delivery.
        /// </summary>
        public bool CanSeePriceSelection => Model.OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdCustomer && Model.OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder && Model.Entity.DeliveryId.IsNullOrZero() && !((int?)Model.Entity.ProductId).IsNullOrZero();

        public bool CanOpenPriceSelection()
        {
            NotifyPropertyChanged(nameof(CanSeePriceSelection));
            return CanSeePriceSelection;
        }

        /// <summary>
        /// Opens the price selection; the chosen price is copied back when it closes.
        /// </summary>
        public void OpenPriceSelection()
        {
            var productTransactionRowPriceSelection = new ProductTransactionRowPriceSelectionViewModel(Model.Entity);
            var window = new Child(new ProductTransactionRowPriceSelection() { DataContext = productTransactionRowPriceSelection }) { SizeToContent = SizeToContent.WidthAndHeight };
            WindowsManager.OpenWindowDialog(window, Window, "Orders.PriceSelection.Title.Label", () =>
            {
                Model.ValuePerUnit = productTransactionRowPriceSelection.Price;
            });
        }

        public bool CanOpenPackingListSelection() => true;

        public void OpenPackingListSelection()
        {
            var window = new Child(new ProductTransactionRowPackingListsInnerEditableList { DataContext = ProductTransactionRowPackingListInnerEditableListViewModel })
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowMaxRestoreButton = false,
                WindowState = WindowState.Normal,
                MinHeight = 400d
            };
            (window.DataContext as Base.BaseViewModel).Window = window;
            WindowsManager.OpenWindowDialog(window, Window, "Boms.TabControls.FinishedGood.Pallets.Label", PackingListChanged);
        }

        /// <summary>
        /// Updates Quantity and UdcNumber from the row's packing lists.
        /// </summary>
        public void PackingListChanged()
        {
            MainQuantity = Model.Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).Select(x => x.PalletQuantity * x.UdcNumber).DefaultIfEmpty(0).Sum();
            Model.Entity.UdcNumber = Model.Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).Select(x => x.UdcNumber).DefaultIfEmpty(0).Sum();
        }

        /// <summary>
        /// Whether the delivery's sales order row has open charges of this movement's transaction
        /// type (the ones the charges window lists).
        /// </summary>
        public bool CanOpenCharges()
        {
            int? salesOrderRowId = Model.Delivery?.SalesOrderRowId;
            int transactionTypeId = Model.OutboundProductTransactionModel.Entity.TransactionTypeId;
            return !salesOrderRowId.IsNullOrZero() && DbContext.Charges.Any(x => x.SalesOrderRowId == salesOrderRowId && x.TransactionTypeId == transactionTypeId && !x.IsClosed && !x.IsDeleted);
        }

        /// <summary>
        /// Opens the open charges of the delivery's sales order row; the ticked ones become rows of
        /// the movement.
        /// </summary>
        public void OpenChargesPicker()
        {
            var window = new Child(new OutboundProductTransactionRowCharges(Model, DbContext))
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowMaxRestoreButton = false,
                WindowState = WindowState.Normal
            };
            WindowsManager.OpenWindowDialog(window, Window, "Entities.QuoteRows.Properties.ChargesAvailable.Label");
        }
    }
}
