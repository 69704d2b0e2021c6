/*
 * Keeps an outbound product transaction row's quantities, packing-list totals, closed state, notes
 * and measure-unit lists in step with the user's edits, and loads the row's available pallets on
 * request. PalletSelectionChanged and PackingListChanged write totals straight onto the row
 * entity; PalletSelectionChanged then refreshes the pallet list's recap, bindings and commands.
 * LoadPallets fills the pallet list only once, using _arePalletsLoaded, which CanLoadPallets
 * reads. GetNotesFromDelivery reads a delivery through a separate short-lived context but adds the
 * copied notes through the view model's own DbContext. Dispose releases the child view models and
 * cached lists.
 */
using System;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Models;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using System.Data.Entity;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;
using System.Reflection;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Outbound product transaction row data view.
    /// </summary>
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Updates quantity field linked to pallet list and updates pallet list control
        /// </summary>
        public void PalletSelectionChanged(bool runIsCheckedCallBack)
        {
            // UdcNumber becomes the count of pallet items that are both checked and not deleted;
            // for example, four items with three checked, one of which is deleted, give 2.
            this.MainQuantity = this.TotalPalletQuantity;
            this.Model.Entity.UdcNumber = this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels
                .Count(x => !x.Model.Entity.IsDeleted && x.IsChecked);

            // The closed check runs after UdcNumber is written, so the helper receives the entity
            // with the new pallet count.
            if (runIsCheckedCallBack)
            {
                //workaround per fare partire il callback IsChecked prima di tutti gli altri
                this.IsDeliveryClosedCheck();
            }

            // The recap uses the quantity of the currently selected pallet item and is skipped
            // when nothing is selected, so a null selection is never dereferenced.
            if (this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem != null)
            {
                this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.UpdatePalletRecapItem(this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem.Model.Entity.Quantity);
            }
            // These notifications come after all values are updated, so bindings re-read the
            // computed totals from the new state.
            this.NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            this.NotifyPropertyChanged(nameof(TotalPalletQuantity));
            this.NotifyPropertyChanged(nameof(AreThereRelatedPallets));
            // The pallet list commands depend on the current selection, so each one is told to
            // re-query whether it can run.
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.CopyToClipboardCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenSplitCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.UndoSplitCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Updates Quantity and UdcNumber fields linked to packing list model
        /// </summary>
        public void PackingListChanged()
        {
            //Save the quantity from packing list database entities straight to quantity from database entity
            this.MainQuantity = this.Model.Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).Select(x => x.PalletQuantity * x.UdcNumber).DefaultIfEmpty(0).Sum();
            //Save the UdcNumber from packing list database entities straight to UdcNumber from database entity
            this.Model.Entity.UdcNumber = this.Model.Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).Select(x => x.UdcNumber).DefaultIfEmpty(0).Sum();
        }

        /// <summary>
        /// Asks the helper whether the row is closed, giving it the entity, the shared DbContext,
        /// the document date and a flag from the transaction type.
        /// </summary>
        public void IsDeliveryClosedCheck()
        {
            var isClosed = ProductTransactionHelpers.GetProductTransactionRowIsClosed(Model.Entity, DbContext, Model.OutboundProductTransactionModel.DocumentDate, Model.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged);
            // A null result means the helper made no decision: the stored IsClosed value is kept
            // and no notification is raised.
            if (isClosed != null)
            {
                Model.Entity.IsClosed = isClosed.Value;
                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        /// <summary>
        /// Gets all the Notes records from the selected Delivery
        /// and clones them to Notes linked to the ProductTransactionRow
        /// </summary>
        public void GetNotesFromDelivery(int? deliveryId)
        {
            //Missing entity, this check is necessary
            if (!deliveryId.IsNullOrZero())
            {
                // The delivery is read through its own context on the selected connection string,
                // and that context is disposed when the block ends.
                using (var context = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The read is not tracked, and First throws if no delivery has this id.
                    Delivery delivery = context.Deliveries.AsNoTracking().First(x => x.Id == deliveryId);

                    // The delivery model wraps the detached delivery and is disposed once every
                    // note usage has been handled.
                    using (DeliveryModel deliveryModel = new DeliveryModel(delivery))
                    {
                        // Distinct usage ids mean each usage yields at most one copied note; for
                        // example, two notes with usage 4 and one with usage 7 give at most two
                        // notes.
                        var deliveryUsagesNoteIds = deliveryModel.Notes.Select(x => x.UsageId).Distinct();
                        foreach (var noteUsageId in deliveryUsagesNoteIds)
                        {
                            // Usages are matched across entities by name, so the name for the
                            // delivery's usage id is looked up first; First throws if the id has
                            // no usage.
                            var noteUsageName = context.NoteUsages.Where(x => x.Id == noteUsageId).Select(x => x.Name).First();
                            // The target usage must belong to this row's entity name, have the
                            // same name and not be deleted; if there is none, that usage's notes
                            // are not copied.
                            NoteUsage selectedUsage = context.NoteUsages.FirstOrDefault(x => x.EntityName == Model.Table.EntityName && x.Name == noteUsageName && !x.IsDeleted);
                            if (selectedUsage != null)
                            {
                                // Only the first delivery note with this usage is copied, and it
                                // is added through the view model's DbContext, not the temporary
                                // one.
                                Model.AddNote(DbContext, NoteModel.Build(deliveryModel.Notes
                                    .First(x => x.UsageId == noteUsageId).Text, selectedUsage.Id));
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Updates all the measure unit dependent informations
        /// </summary>
        public void UpdateMeasureUnits()
        {
            // The cached combo list is dropped before the notifications, and then both selected
            // measure-unit ids and the invoice measure units are refreshed too.
            this._measureUnitComboItems = null;
            this.NotifyPropertyChanged(nameof(this.MeasureUnitComboItems));
            this.NotifyPropertyChanged(nameof(this.MainMeasureUnitId));
            this.NotifyPropertyChanged(nameof(this.AlternativeMeasureUnitId));
            this.UpdateInvoiceMeasureUnits();
        }

        /// <summary>
        /// Update the invoice measure units
        /// </summary>
        public void UpdateInvoiceMeasureUnits()
        {
            this._invoiceMeasureUnitComboItems = null;
            this.NotifyPropertyChanged(nameof(this.InvoiceMeasureUnitComboItems));
            // InvoiceMeasureUnitId is raised on the model, not on the view model, so the
            // notification reaches bindings on the model property.
            this.Model.NotifyPropertyChanged(nameof(this.Model.InvoiceMeasureUnitId));
        }

        /// <summary>
        /// Returns whether the user can load pallets if he is interested
        /// </summary>
        public bool CanLoadPallets()
        {
            // LoadPallets sets the flag after it runs, so the load command turns off after the
            // first load and pallets are not added twice.
            return !this._arePalletsLoaded;
        }

        /// <summary>
        /// Load available pallets to user
        /// </summary>
        public void LoadPallets()
        {
            // A wait cursor is shown while the query runs, and it is reset at the end of the
            // method.
            Mouse.OverrideCursor = Cursors.Wait;

            // The available-pallet query is built for this row model and enumerated in the loop
            // below.
            var pallets = DynaOutboundProductTransactionRowPalletModel.GetAvailablePallets(this.Model, this.DbContext);

            // GhostChildrenPallets is loaded with each pallet in the same query.
            foreach (var pallet in pallets.Include(nameof(Pallet.GhostChildrenPallets)))
            {
                // Each available pallet gets a new link entity whose quantity starts at the
                // pallet's full quantity.
                ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet
                {
                    PalletId = pallet.Id,
                    Pallet = pallet,
                    Quantity = pallet.Quantity
                };

                DynaOutboundProductTransactionRowPalletModel outboundProductTransactionRowPalletModel =
                    new DynaOutboundProductTransactionRowPalletModel(productTransactionRowPallet);
                // The item view model shares this window, this DbContext and the owning pallet
                // list with the row editor.
                DynaOutboundProductTransactionRowPalletCollectionItemViewModel outboundProductTransactionRowPalletCollectionItemViewModel
                    = new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(outboundProductTransactionRowPalletModel, this.Window, this.DbContext, this.OutboundProductTransactionRowPalletsInnerEditableListViewModel);

                this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Add(outboundProductTransactionRowPalletCollectionItemViewModel);
            }
            // The flag is set only after every pallet has been added.
            this._arePalletsLoaded = true;

            // The recap is built once the list holds all the loaded pallets.
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.LoadPalletRecap();

            // The load command re-queries its state, and CanLoadPallets now returns false.
            this.LoadAllPalletsCommand.RaiseCanExecuteChanged();
            this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Filters the linked products search list by the product group of the given product
        /// </summary>
        private void SetLinkedProductsFilterProductGroup(ProductModel productModel)
        {
            // A null product leaves the current product group filter unchanged.
            if (productModel != null)
            {
                (this.LinkedProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = productModel.Entity.ProductGroupId;
                // The notification uses a literal property name, so it must match the bound
                // property's name exactly.
                this.NotifyPropertyChanged("FilterModelLinkedProductProductGroupId");
            }
        }

        #region IDisposable

        /// <summary>
        /// The base class is disposed first, and the disposedValue guard makes repeated calls do
        /// nothing further here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!this.disposedValue)
            {
                // Child view models and cached objects are released only when disposing is true.
                if (disposing)
                {
                    this._loadAllPalletsCommand = null;
                    this._priceSelectionCommand = null;
                    this._openAdvanceInvoiceRecapCommand = null;
                    // Each child view model is disposed only when its backing field is set, and
                    // the field is then cleared.
                    if (this._purchaseOrderRowsSearchListViewModel != null)
                    {
                        PurchaseOrderRowsSearchListViewModel.Dispose();
                        this._purchaseOrderRowsSearchListViewModel = null;
                    }
                    if (this._productionOrderRowsSearchListViewModel != null)
                    {
                        ProductionOrderRowsSearchListViewModel.Dispose();
                        this._productionOrderRowsSearchListViewModel = null;
                    }
                    if (this._linkedProductTransactionRowsSearchListViewModel != null)
                    {
                        this.LinkedProductTransactionRowsSearchListViewModel.Dispose();
                        this._linkedProductTransactionRowsSearchListViewModel = null;
                    }
                    if (this._deliveriesSearchListViewModel != null)
                    {
                        DeliveriesSearchListViewModel.Dispose();
                        this._deliveriesSearchListViewModel = null;
                    }
                    if (this._productionOrderRowDeliveriesSearchListViewModel != null)
                    {
                        ProductionOrderRowDeliveriesSearchListViewModel.Dispose();
                        this._productionOrderRowDeliveriesSearchListViewModel = null;
                    }
                    if (this._outboundProductTransactionRowPalletsInnerEditableListViewModel != null)
                    {
                        this.OutboundProductTransactionRowPalletsInnerEditableListViewModel.Dispose();
                        this._outboundProductTransactionRowPalletsInnerEditableListViewModel = null;
                    }
                    if (this._productGroupsProductCategoriesViewModel != null)
                    {
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        this._productGroupsProductCategoriesViewModel = null;
                    }
                    if (this._linkedProductGroupsProductCategoriesViewModel != null)
                    {
                        LinkedProductGroupsProductCategoriesViewModel.Dispose();
                        this._linkedProductGroupsProductCategoriesViewModel = null;
                    }

                    // Cached combo lists and pallet images are released here.
                    this._certificationComboItems = null;
                    this._declarationComboItems = null;
                    this._measureUnitComboItems = null;
                    this._invoiceMeasureUnitComboItems = null;
                    this._vatComboItems = null;
                    this._conaiCodificationComboItems = null;
                    this._systemStatusComboItems = null;
                    this._loadedPalletImage = null;
                    this._unloadedPalletImage = null;
                }

                // The flag is set whether or not disposing was true, so this cleanup runs at most
                // once.
                this.disposedValue = true;
            }
        }

        #endregion
    }
}
