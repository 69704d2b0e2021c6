/*
 * Edits one outbound product transaction row. Each property setter writes its value to the shared
 * Model and then updates the rest of the screen: it re-derives the product group, reloads measure
 * units and pallets, pulls notes, preselects linked rows, and raises change notifications for the
 * quantities and stock that depend on the value. Reference setters (delivery, sales order row,
 * quote row) first clear ProductGroupId, store the reference, and then set the group again from
 * the row's product. For advance invoice documents, sales order rows and quote rows both go
 * through _setAdvanceDocument overloads, which pass prices, terms and open advance charges into
 * one common overload.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region Properties

        /// <summary>
        /// Setting a delivery re-derives the product context from it, optionally preselects a
        /// linked row, reloads pallets, and then decides whether the product selectors stay
        /// editable. Clearing the delivery (null or zero) skips the lookups but still reloads
        /// pallets, notifies, refreshes the selectors and sends notes.
        /// </summary>
        public int? DeliveryId
        {
            get => Model.DeliveryId;
            set
            {
                bool resetProductGroupsProductCategoriesViewModel = true;

                // The group is cleared before Model.DeliveryId is written, so any filtering keyed
                // on the group is reset before the new reference's product is read back below.
                if (!MathExtensions.IsNullOrZero(value))
                {
                    ProductGroupId = null;
                }

                Model.DeliveryId = value;

                if (!MathExtensions.IsNullOrZero(Model.DeliveryId))
                {
                    // A short-lived container on the selected connection string is opened and
                    // disposed here, separate from DbContext. First throws if the entity's
                    // ProductId matches no product.
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = db.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    }


                    UpdateSystemStatusVisibility(Model.ProductId);

                    GetNotesFromDelivery(Model.DeliveryId);

                    UpdateMeasureUnits();

                    // This only applies when the transaction type supports linked rows. A known
                    // linked row id is selected directly; with no id, the linked-row list is
                    // filtered again instead.
                    if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable)
                    {
                        int? myRowId = _getLinkedRowId();
                        if (myRowId != null)
                        {
                            LinkedProductTransactionRowsSearchListViewModel.SetSelectedModel(myRowId.Value);
                        }
                        else
                        {
                            LinkedProductTransactionRowsSearchListViewModel.Filter(true);
                        }
                    }
                }

                // This runs for both setting and clearing, so the pallet list always follows the
                // current delivery.
                LoadPallets();

                NotifyPropertyChanged(nameof(DeliveryId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(SalesOrderRowOrdered));
                NotifyPropertyChanged(nameof(SalesOrderRowDelivered));

                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));

                RefreshProductGroupsProductCategoriesViewModel();

                // The flag stays true unless the delivery comes from a sales order row and the
                // type offers no linked product. Example: delivery 15 with SalesOrderRowId 7 and
                // IsLinkedProductAvailable false gives false, so group, product and category are
                // all locked.
                if (Model.Entity.DeliveryId != null && !Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductAvailable)
                {
                    // This uses the shared DbContext, not the disposable container opened above.
                    if (DbContext.Deliveries.Any(x => x.Id == Model.Entity.DeliveryId.Value && x.SalesOrderRowId != null))
                        resetProductGroupsProductCategoriesViewModel = false;
                }

                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = resetProductGroupsProductCategoriesViewModel;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = resetProductGroupsProductCategoriesViewModel;
                ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = resetProductGroupsProductCategoriesViewModel;

                // The same inherited note ids are sent four times, once per source entity name.
                // GetInheritedNotes(false) is evaluated again on each call.
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Delivery), "WindowArea");
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(SalesOrderRow), "WindowArea");
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Bom), "WindowArea");
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Product), "WindowArea");

                // This receives the raw value, which can be null, together with the type's fiscal
                // and management flags, its third-party treatment id and the window.
                OutboundProductTransactionRowDeliveryHelpers.DeliveryAdvanceInvoiceNotificationManager(value, Model.OutboundProductTransactionModel.TransactionTypeModel.IsIsFiscalIdNotFiscal, Model.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged, Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.ThirdPartyTreatmentId, Window);
            }
        }

        #region Production Order Row

        #region Production Order Row Delivery

        /// <summary>
        /// This is true only when the entity has a production order row, the type's reference is
        /// not a sales order, and at least one non-deleted delivery of that row has no non-deleted
        /// transaction rows. Example: two deliveries, one already used by a live row and one
        /// unused, gives true.
        /// </summary>
        public bool IsProductionOrderRowDeliveryIdVisible
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Model.Entity.ProductionOrderRowId) && !Model.OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder)
                {
                    return Model.ProductionOrderRow.Deliveries.Any(x => !x.ProductTransactionRows.Any(y => !y.IsDeleted) && !x.IsDeleted);
                }

                return false;
            }
        }

        /// <summary>
        /// This is a lighter path than DeliveryId. It writes through
        /// Model.ProductionOrderRowDeliveryId and only pulls notes and reloads pallets. It skips
        /// product group, measure unit and linked-row handling.
        /// </summary>
        public int? ProductionOrderRowDeliveryId
        {
            get => Model.Entity.DeliveryId;
            set
            {
                Model.ProductionOrderRowDeliveryId = value;

                if (!MathExtensions.IsNullOrZero(Model.ProductionOrderRowDeliveryId))
                {
                    GetNotesFromDelivery(Model.ProductionOrderRowDeliveryId);
                }

                LoadPallets();

                NotifyPropertyChanged(nameof(ProductionOrderRowDeliveryId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));

                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
            }
        }

        #endregion

        #endregion

        [SuppressMessage("ReSharper", "HeapView.ObjectAllocation.Evident")]
        public int? LinkedProductId
        {
            get => Model.LinkedProductId;
            // Only the model value and current stock are refreshed here. Selector updates for a
            // linked product happen through LinkedProductTransactionRowId.
            set
            {
                Model.LinkedProductId = value;

                NotifyPropertyChanged(nameof(LinkedProductId));

                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
            }
        }

        /// <summary>
        /// The equality guard stops reassigning the same product from reloading units and pallets
        /// or resending notes.
        /// </summary>
        public int ProductId
        {
            get => Model.ProductId;
            set
            {
                // Both derived steps below need a product id that is not null or zero. Measure
                // units are reloaded only when the type has no linked rows or no linked product is
                // set; otherwise they are left as they are.
                if (Model.ProductId != value)
                {
                    Model.ProductId = value;

                    if (!MathExtensions.IsNullOrZero(Model.ProductId))
                    {
                        if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable || LinkedProductId == null)
                        {
                            UpdateMeasureUnits();
                        }
                    }

                    if (!MathExtensions.IsNullOrZero(Model.ProductId))
                    {
                        UpdateSystemStatusVisibility(Model.ProductId);
                    }

                    NotifyPropertyChanged(nameof(Product));
                    NotifyPropertyChanged(nameof(ProductId));
                    NotifyPropertyChanged(nameof(MainQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));

                    NotifyPropertyChanged(nameof(SalesOrderRowOrdered));
                    NotifyPropertyChanged(nameof(SalesOrderRowDelivered));

                    Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));

                    // Reset pallet image              
                    _loadedPalletImage = null;

                    // Nulling the cached field and then notifying makes bindings read
                    // LoadedPalletImage again for the new product.
                    NotifyPropertyChanged(nameof(LoadedPalletImage));

                    _unloadedPalletImage = null;

                    NotifyPropertyChanged(nameof(UnloadedPalletImage));

                    // Pallets are reloaded only after both cached images are cleared, so they come
                    // back against the new product.
                    LoadPallets();

                    RefreshProductGroupsProductCategoriesViewModel();

                    // Only Bom and Product notes are sent here, because the delivery and sales
                    // order row notes belong to the reference setters.
                    NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Bom), "WindowArea");
                    NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Product), "WindowArea");
                }
            }
        }

        /// <summary>
        /// Shows the system status field only for products that ProductModel.IsToolOrStereo accepts
        /// for this id.
        /// </summary>
        public void UpdateSystemStatusVisibility(int productId)
        {
            IsSystemStatusVisible = ProductModel.IsToolOrStereo(productId);
        }

        /// <summary>
        /// Sets ValuePerUnit from the sales catalog, but only for free rows: it returns untouched
        /// if a delivery, production order row or purchase order row is set, or if there is no
        /// product. The lookup uses the document date as both date arguments and may fall back to a
        /// generic customer.
        /// </summary>
        public void LoadProductSalesCatalogPrice()
        {
            if (!MathExtensions.IsNullOrZero(Model.Entity.DeliveryId) || !MathExtensions.IsNullOrZero(Model.Entity.ProductionOrderRowId) || !MathExtensions.IsNullOrZero(Model.Entity.PurchaseOrderRowId))
            {
                return;
            }

            if (MathExtensions.IsNullOrZero(Model.Entity.ProductId))
            {
                return;
            }

            // The zero start value is immediately replaced by the lookup result.
            var salesCatalogPrice = 0M;

            // A missing customer or currency is passed as 0, and a missing destination as null.
            // DocumentDate is read straight from ProductTransaction.
            salesCatalogPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
                                    Model.Entity.ProductTransaction?.CustomerId ?? 0,
                                    Model.Entity.ProductTransaction?.DestinationId,
                                    Model.Entity.ProductTransaction?.CurrencyId ?? 0,
                                    Model.Entity.ProductId,
                                    Model.Entity.MainQuantity,
                                    out _,
                                    Model.Entity.ProductTransaction.DocumentDate,
                                    Model.Entity.ProductTransaction.DocumentDate,
                                    DbContext);

            // The fallback runs only when the first price is zero and the setting is on. Example:
            // customer 12 gives 0, the generic customer resolves to id 3, and the second lookup
            // returns 4.20, so ValuePerUnit becomes 4.20.
            if (MathExtensions.IsNullOrZero(salesCatalogPrice) && AppSettings.GetValue<bool>("SalesCatalogs.ShouldUseGenericCustomerCatalog"))
            {
                string defaultCustomerCode = AppSettings.GetValue<string>("ManufacturingInformations.CodiceClienteGenerico");
                // FirstOrDefault returns 0 when no non-deleted customer has that code, and that
                // skips the second lookup.
                int deafaultCustomerId = DbContext.Customers.Where(x => x.Code == defaultCustomerCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                if (!MathExtensions.IsNullOrZero(deafaultCustomerId))
                {
                    // The generic lookup drops the destination and keeps currency, product,
                    // quantity and dates.
                    salesCatalogPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
                                        deafaultCustomerId,
                                        null,
                                        Model.Entity.ProductTransaction?.CurrencyId ?? 0,
                                        Model.Entity.ProductId,
                                        Model.Entity.MainQuantity,
                                        out _,
                                        Model.Entity.ProductTransaction.DocumentDate,
                                        Model.Entity.ProductTransaction.DocumentDate,
                                        DbContext);
                }
            }
            // The price is written even when both lookups return zero, so a product with no
            // catalog price ends up at 0.
            Model.ValuePerUnit = salesCatalogPrice;
        }

        /// <summary>
        /// Selecting a linked row first updates either the linked product selector or the product
        /// group. It then reloads units and status and may redirect the main product group to the
        /// one named by the DepositInformations.OnlyInvoice setting.
        /// </summary>
        public int? LinkedProductTransactionRowId
        {
            get => Model.LinkedProductTransactionRowId;
            set
            {
                Model.LinkedProductTransactionRowId = value;

                if (!MathExtensions.IsNullOrZero(value))
                {
                    // With linked products enabled, the linked search list selects
                    // LinkedProductId, or 0 when it is null. Otherwise the group comes from the
                    // main product through a disposable container.
                    if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductAvailable)
                    {
                        LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SetSelectedModel(LinkedProductId ?? 0);
                    }
                    else
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            ProductGroupId = db.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                        }
                    }

                    UpdateMeasureUnits();

                    if (!MathExtensions.IsNullOrZero(Model.ProductId))
                    {
                        UpdateSystemStatusVisibility(Model.ProductId);
                    }
                }

                // This check reads LinkedProductId after the model assignment above, and it runs
                // even when the row is being cleared.
                if (!MathExtensions.IsNullOrZero(LinkedProductId))
                {
                    string ffCode = AppSettings.GetValue<string>("DepositInformations.OnlyInvoice");
                    // The selection is reset when nothing is selected, or when the code is set and
                    // the selected product's group code differs. Example: code "X" and a selected
                    // product in group "Y" clears the selection and sets ProductGroupId to the id
                    // of group "X", or 0 if no such group exists.
                    if (this.ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel == null ||
                        (!string.IsNullOrEmpty(ffCode) && this.ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupCode != ffCode))
                    {
                        this.ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                        var fakeFinishedGood = DbContext.ProductGroups.Where(x => x.Code == ffCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        ProductGroupId = fakeFinishedGood;
                    }
                }
                NotifyPropertyChanged(nameof(LinkedProductTransactionRowId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));

                // Both the main and the linked selectors are refreshed, because either one may
                // have changed above.
                RefreshProductGroupsProductCategoriesViewModel();
                RefreshLinkedProductGroupsProductCategoriesViewModel();
            }
        }

        /// <summary>
        /// Invoice measure units are recalculated before both quantities are notified, so bound
        /// quantity fields are read again for the new unit.
        /// </summary>
        public int MainMeasureUnitId
        {
            get => Model.MainMeasureUnitId;
            set
            {
                Model.MainMeasureUnitId = value;

                UpdateInvoiceMeasureUnits();

                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Mirrors MainMeasureUnitId for the alternative unit: it updates invoice units, then
        /// notifies both quantities.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get => Model.AlternativeMeasureUnitId;
            set
            {
                Model.AlternativeMeasureUnitId = value;

                UpdateInvoiceMeasureUnits();

                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Closing acts only when a delivery is set. For UDC-handled rows, all pallets are
        /// deselected if the delivery has no sales order row or that order is locked; other rows
        /// only refresh stock. Reopening just notifies.
        /// </summary>
        public bool IsClosed
        {
            get => Model.Entity.IsClosed;
            set
            {
                Model.Entity.IsClosed = value;

                if (!MathExtensions.IsNullOrZero(DeliveryId) && Model.Entity.IsClosed)
                {
                    if (Model.IsUdcHandled)
                    {
                        // Short-circuiting means SalesOrderRow is dereferenced only when
                        // SalesOrderRowId is set.
                        if (MathExtensions.IsNullOrZero(Model.Delivery.SalesOrderRowId) || Model.Delivery.SalesOrderRow.Order.IsLocked)
                            OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPallets(false);
                    }
                    else
                    {
                        Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
                    }
                }
                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        /// <summary>
        /// Equality-guarded. The delivery closed check runs only for rows not handled by UDC. The
        /// catalog price is reloaded unless tray assembly is active, and
        /// LoadProductSalesCatalogPrice still exits on its own for rows tied to a reference.
        /// </summary>
        public decimal MainQuantity
        {
            get => Model.MainQuantity;
            set
            {
                if (Model.MainQuantity != value)
                {
                    Model.MainQuantity = value;

                    if (!Model.IsUdcHandled)
                    {
                        IsDeliveryClosedCheck();
                    }

                    if (!TrayAssemblyHelper.IsTrayAssembly)
                    {
                        LoadProductSalesCatalogPrice();
                    }

                    NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
                    NotifyPropertyChanged(nameof(TotalPalletQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                }
            }
        }

        /// <summary>
        /// Same as MainQuantity but without the delivery closed check. Both quantities are notified
        /// because either may be derived from the other.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get => Model.AlternativeQuantity;
            set
            {
                if (Model.AlternativeQuantity != value)
                {
                    Model.AlternativeQuantity = value;

                    if (!TrayAssemblyHelper.IsTrayAssembly)
                    {
                        LoadProductSalesCatalogPrice();
                    }

                    NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
                    NotifyPropertyChanged(nameof(TotalPalletQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                }
            }
        }

        /// <summary>
        /// The setting is read once and cached in a nullable backing field for the life of this
        /// view model.
        /// </summary>
        public bool CanAlterProductData
        {
            get
            {
                if (_canAlterProductData == null)
                {
                    _canAlterProductData = AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions");
                }

                return _canAlterProductData.Value;
            }
        }

        /// <summary>
        /// Unlike CanAlterProductData, this setting is read again on every get.
        /// </summary>
        public bool CanForceDelivery => AppSettings.GetValue<bool>("DepositInformations.CanForceDelivery");

        /// <summary>
        /// Turning forcing on clears DeliveryId, and turning it off clears SalesOrderRowId. Each
        /// assignment runs that property's full setter with null, including pallet reload and
        /// notifications.
        /// </summary>
        public bool IsForcingDelivery
        {
            get => Model.IsForcingDelivery;
            set
            {
                Model.IsForcingDelivery = value;

                if (Model.IsForcingDelivery)
                    DeliveryId = null;
                else
                    SalesOrderRowId = null;

                NotifyPropertyChanged(nameof(IsForcingDelivery));
            }
        }

        /// <summary>
        /// For advance invoice types, the sales order row is loaded with its order customer
        /// ceilings, product and charges, and its advance data is copied. Otherwise only the
        /// product group and measure units are derived from the row's product.
        /// </summary>
        public int? SalesOrderRowId
        {
            get => Model.SalesOrderRowId;
            set
            {
                if (!MathExtensions.IsNullOrZero(value))
                {
                    ProductGroupId = null;
                }

                Model.SalesOrderRowId = value;

                if (!MathExtensions.IsNullOrZero(Model.SalesOrderRowId))
                {
                    if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                    {
                        SalesOrderRow salesOrderRow = DbContext.SalesOrderRows.Include("Order.Customer.CustomerConaiCeilings").Include("Product").Include("Charges").First(x => x.Id == Model.SalesOrderRowId);
                        // The quote row id is written straight to the entity, which bypasses the
                        // QuoteRowId setter and its quote-row loading.
                        Model.Entity.QuoteRowId = salesOrderRow.QuoteRowId;
                        _setAdvanceDocument(salesOrderRow);

                        NotifyPropertyChanged(nameof(QuoteRowId));
                    }
                    else
                    {
                        ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;

                        UpdateMeasureUnits();
                    }
                }

                LoadPallets();

                NotifyPropertyChanged(nameof(SalesOrderRowId));
                // The advance invoice row and price-decimal properties are notified on every
                // change, because they depend on the current sales order row.
                NotifyPropertyChanged(nameof(AdvanceInvoiceSalesOrderRow));
                NotifyPropertyChanged(nameof(AdvanceInvoiceSalesOrderRowParsedPriceDecimalsNumber));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(SalesOrderRowOrdered));
                NotifyPropertyChanged(nameof(SalesOrderRowDelivered));

                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));

                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        /// <summary>
        /// Equality-guarded, but the change notification fires every time. A new quote row is
        /// loaded only for advance invoice types; for other types only the id is stored.
        /// </summary>
        public int? QuoteRowId
        {
            get => Model.Entity.QuoteRowId;
            set
            {
                if (Model.Entity.QuoteRowId != value)
                {
                    if (!MathExtensions.IsNullOrZero(value))
                    {
                        ProductGroupId = null;
                    }

                    Model.Entity.QuoteRowId = value;

                    if (!MathExtensions.IsNullOrZero(Model.Entity.QuoteRowId) && Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                    {
                        // The quote row is loaded untracked, with its customer ceilings, product
                        // and charges, and First throws if the id is unknown.
                        QuoteRow quoteRow = DbContext.QuoteRows.Include("Quote.Customer.CustomerConaiCeilings").Include("Product").Include("Charges").Where(x => x.Id == Model.Entity.QuoteRowId).AsNoTracking().First();
                        // Model.ProductId is set directly, not through this view model's ProductId
                        // setter, so units, pallets and notes are not reloaded here.
                        Model.ProductId = quoteRow.ProductId;
                        Model.Entity.Description1 = quoteRow.Description1;
                        Model.Entity.ExchangeRateValue = quoteRow.Quote.ExchangeRateValue;

                        _setAdvanceDocument(quoteRow);

                        NotifyPropertyChanged(nameof(MainQuantity));
                        NotifyPropertyChanged(nameof(AlternativeQuantity));
                    }
                }

                NotifyPropertyChanged(nameof(QuoteRowId));
            }
        }

        #region Other methods

        /// <summary>
        /// Maps a quote row into the common advance setup. Row-level price and discounts are
        /// combined with quote header terms, the sales agents come from the quote's customer, and
        /// only advance charges that are open and not deleted are passed.
        /// </summary>
        private void _setAdvanceDocument(QuoteRow quoteRow)
        {
            _setAdvanceDocument(
                quoteRow.Quantity,
                100, //a quoteRow non ci può essere una percentuale
                quoteRow.Price,
                quoteRow.Product,
                quoteRow.Quote.Customer,
                quoteRow.Discount1,
                quoteRow.Discount2,
                quoteRow.PriceDiscount,
                quoteRow.Quote.CarriageTypeId,
                quoteRow.Quote.TransportTypeId,
                quoteRow.Quote.PaymentMethodId,
                quoteRow.Quote.DeadlineId,
                quoteRow.Quote.CurrencyId,
                quoteRow.Quote.Customer.SalesAgentId,
                quoteRow.Quote.Customer.SalesAgent2Id,
                quoteRow.Quote.Discount1,
                quoteRow.Quote.Discount2,
                quoteRow.Quote.VatId,
                quoteRow.Charges.Where(x => x.IsAdvance && !x.IsClosed && !x.IsDeleted).ToList());
        }

        /// <summary>
        /// Maps a sales order row into the common advance setup. Unlike the quote overload, it uses
        /// the row's own advance percentage, terms and sales agents; charges use the same open,
        /// non-deleted advance filter.
        /// </summary>
        private void _setAdvanceDocument(SalesOrderRow salesOrderRow)
        {
            _setAdvanceDocument(
                salesOrderRow.Quantity,
                salesOrderRow.AdvanceInvoicePercentage,
                salesOrderRow.Price,
                salesOrderRow.Product,
                salesOrderRow.Order.Customer,
                salesOrderRow.RowDiscount1,
                salesOrderRow.RowDiscount2,
                salesOrderRow.PriceDiscount,
                salesOrderRow.CarriageTypeId,
                salesOrderRow.TransportTypeId,
                salesOrderRow.PaymentMethodId,
                salesOrderRow.DeadlineId,
                salesOrderRow.CurrencyId,
                salesOrderRow.SalesAgentId,
                salesOrderRow.SalesAgent2Id,
                salesOrderRow.Discount1,
                salesOrderRow.Discount2,
                salesOrderRow.VatId,
                salesOrderRow.Charges.Where(x => x.IsAdvance && !x.IsClosed && !x.IsDeleted).ToList());
        }

        #endregion

        #endregion
    }
}
