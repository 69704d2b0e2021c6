using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRowPackingLists;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// The pallet selection and closing check of the add screen, as the edit screen of an outbound
    /// row (DynaOutboundProductTransactionRowEditViewModel) has them on its own base; its save
    /// checks are the edit screen's.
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
