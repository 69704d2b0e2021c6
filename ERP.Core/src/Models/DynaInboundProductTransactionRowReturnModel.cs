/*
 * Wraps one inbound product transaction row for editing. Its properties write through to the
 * underlying ProductTransactionRow and raise change notifications. The reference setters for
 * purchase order row, production order row, delivery and linked product each open a short-lived
 * database context, read the referenced record without tracking, and copy its product, units,
 * quantities, prices and discounts onto the row. The first row that references an order or
 * delivery also fills the parent transaction's header fields. Currency, product group, transaction
 * model and the UDC flag are read lazily and cached in private fields. The unit setters and
 * conversion helpers keep the main, alternative and invoice quantities and prices in step, and the
 * pallet methods add, remove and regenerate pallets while adjusting UdcNumber.
 */
using ERP.Database;
using System.Collections.Generic;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowReturnModel :
        BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Constructors

        public DynaInboundProductTransactionRowReturnModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a fresh ProductTransactionRow, so Entity is never null
        /// after this constructor.
        /// </summary>
        public DynaInboundProductTransactionRowReturnModel(ProductTransactionRow entity) : base(entity ?? new ProductTransactionRow()) { }

        public DynaInboundProductTransactionRowReturnModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaInboundProductTransactionRowReturnModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        /// <summary>
        /// Holds a currency only after a lookup has found one. When the lookup finds nothing, the
        /// default currency is returned without being stored, so the next read queries again.
        /// </summary>
        private Currency _currency;

        public Currency Currency
        {
            get
            {
                if (_currency == null)
                {
                    if (Entity != null)
                    {
                        // Each read that misses the cache opens its own context on the selected
                        // connection string and disposes it before returning. AsNoTracking keeps
                        // the result independent of that context.
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                                   .SelectedConnectionString))
                        {
                            // A row whose transaction id is null or zero is taken as not saved
                            // yet. Its currency comes from the CurrencyId on the in-memory
                            // ProductTransaction navigation, so that navigation must be set.
                            if (new int?(Entity.ProductTransactionId).IsNullOrZero())
                            {
                                _currency = context.Currencies.Where(x => x.Id == Entity.ProductTransaction.CurrencyId).AsNoTracking().FirstOrDefault();
                            }
                            else
                            {
                                // A saved row reads the currency through its parent transaction,
                                // skipping deleted transactions. A deleted or missing parent
                                // yields null, which falls through to the default below.
                                _currency = context.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId && !x.IsDeleted).Select(x => x.Currency).AsNoTracking().FirstOrDefault();
                            }
                        }
                    }

                    if (_currency == null)
                    {
                        // The default currency is returned but not cached, so _currency stays null
                        // for the next read.
                        return CurrencyModel.GetDefaultCurrency();
                    }
                }

                return _currency;
            }
        }

        /// <summary>
        /// Filled by the ProductGroup getter or by SetProductGroup. IsUdcHandled reads this field
        /// directly, not the property.
        /// </summary>
        private ProductGroup _productGroup;

        public ProductGroup ProductGroup
        {
            get
            {
                if (_productGroup == null)
                {
                    // With no product the group stays null and nothing is cached, so a later read
                    // checks again once ProductId is set.
                    if (new int?(Entity.ProductId).IsNullOrZero())
                    {
                        _productGroup = null;
                    }
                    else
                    {
                        using (var context =
                               new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                                   .SelectedConnectionString))
                        {
                            // First throws when the product id is not in Products. A product
                            // without a group gives null, which is stored and re-queried on the
                            // next read.
                            _productGroup = context.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup).AsNoTracking().First();
                        }
                    }
                }

                return _productGroup;
            }
        }

        /// <summary>
        /// Supplies the group without a query. It is also how the group becomes visible to
        /// IsUdcHandled before the ProductGroup getter has run.
        /// </summary>
        public void SetProductGroup(ProductGroup productGroup)
        {
            _productGroup = productGroup;
        }

        private DynaInboundProductTransactionModel _inboundProductTransactionModel;

        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                if (_inboundProductTransactionModel == null)
                {
                    // Built once from the current Entity.ProductTransaction. A later change to
                    // that navigation is not reflected here because the cached model is kept.
                    _inboundProductTransactionModel =
                        new DynaInboundProductTransactionModel(Entity.ProductTransaction, false);
                }

                return _inboundProductTransactionModel;
            }
        }

        /// <summary>
        /// Null means not computed yet. Once set, the flag is never recomputed, even if the
        /// product, group or transaction changes afterwards.
        /// </summary>
        private bool? _isUdcHandled;

        public bool IsUdcHandled
        {
            get
            {
                if (_isUdcHandled == null)
                {
                    // Every check below must pass for true. The first failing check caches false
                    // and returns it.
                    if (new int?(Entity.ProductId).IsNullOrZero() || Entity.ProductTransaction == null)
                    {
                        _isUdcHandled = false;
                        return _isUdcHandled.Value;
                    }

                    // The transaction type must allow UDC handling before the product group or
                    // deposit is considered.
                    if (!InboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled)
                    {
                        _isUdcHandled = false;
                        return _isUdcHandled.Value;
                    }

                    // The backing field is read, not the ProductGroup property. If the group was
                    // neither loaded through ProductGroup nor set by SetProductGroup before the
                    // first read, false is cached and kept.
                    if (_productGroup == null ||
                        (_productGroup != null && !_productGroup.IsUdcHandled))
                    {
                        _isUdcHandled = false;
                        return _isUdcHandled.Value;
                    }

                    // The transaction's deposit must also handle UDCs for the row to be
                    // UDC-handled.
                    if (!InboundProductTransactionModel.Deposit.IsUdcHandled)
                    {
                        _isUdcHandled = false;
                        return _isUdcHandled.Value;
                    }

                    _isUdcHandled = true;
                }

                return _isUdcHandled.Value;
            }
        }

        /// <summary>
        /// Quantity decimals for the row. A row without a product falls back to 2; otherwise the
        /// group is loaded on demand. FromMainQuantityToAlternativeQuantity rounds to this value.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                if (new int?(Entity.ProductId).IsNullOrZero())
                {
                    return 2;
                }

                return ProductGroup.DecimalsNumber;
            }
        }

        /// <summary>
        /// Price decimals follow the same rule as DecimalsNumber: 2 without a product, otherwise
        /// the product group's setting.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                if (new int?(Entity.ProductId).IsNullOrZero())
                {
                    return 2;
                }

                return ProductGroup.PriceDecimalsNumber;
            }
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Reading Currency may hit the database, and when no currency is found the default
                // currency's id is used.
                return CurrencyModel.GetCurrencyDecimals(new int?(Currency.Id), new int?(Entity.ProductId));
            }
        }

        public int DefaultParsedPriceDecimalsNumber
        {
            get
            {
                // Same lookup as ParsedPriceDecimalsNumber, but always with the default currency
                // rather than the row's currency.
                return CurrencyModel.GetCurrencyDecimals(new int?(CurrencyModel.DefaultCurrency.Id), new int?(Entity.ProductId));
            }
        }

        /// <summary>
        /// True unless the invoice quantity disagrees with the quantity of the unit it matches. For
        /// example, with invoice unit equal to main unit, InvoiceQuantity 5 and MainQuantity 5 give
        /// true, and InvoiceQuantity 4 gives false. A null invoice unit, a null invoice quantity,
        /// or an invoice unit matching neither unit all give true. This is the flag
        /// FromMainQuantityToInvoiceQuantity takes, so it has to be read before quantities change.
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get
            {
                if (Entity.InvoiceMeasureUnitId != null)
                {
                    if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                    {
                        if (Entity.InvoiceQuantity != null)
                        {
                            return Entity.InvoiceQuantity == Entity.MainQuantity;
                        }

                        return true;
                    }

                    if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        if (Entity.InvoiceQuantity != null)
                        {
                            return Entity.InvoiceQuantity == Entity.AlternativeQuantity;
                        }

                        return true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Same matching rule as IsInvoiceQuantityAligned, applied to prices. On the alternative
        /// unit it compares against the in-memory AlternativeValuePerUnit, because that price is
        /// not stored on the entity.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get
            {
                if (Entity.InvoiceMeasureUnitId != null)
                {
                    if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                    {
                        if (Entity.InvoiceValuePerUnit != null)
                        {
                            return Entity.InvoiceValuePerUnit == Entity.ValuePerUnit;
                        }

                        return true;
                    }

                    if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        if (Entity.InvoiceValuePerUnit != null)
                        {
                            return Entity.InvoiceValuePerUnit == AlternativeValuePerUnit;
                        }

                        return true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Price per alternative unit, kept only in this model and never written to the entity. The
        /// AlternativeValuePerUnit property, RefreshAlternativeValuePerUnit and the purchase order
        /// setter write it.
        /// </summary>
        public decimal? _alternativeValuePerUnit;

        private bool? _isToolOrStereo;

        public bool CanManageIsAssembled
        {
            get
            {
                // Only when the tray assembly helper is active and not in tray-assembly mode. Then
                // the transaction type's action type must equal 1.
                if (TrayAssemblyHelper.IsActive && !TrayAssemblyHelper.IsTrayAssembly)
                {
                    return InboundProductTransactionModel.TransactionTypeModel.Entity.TrayAssemblyActionType == 1;
                }

                return false;
            }
        }

        public int? PurchaseOrderRowId
        {
            get
            {
                return Entity.PurchaseOrderRowId;
            }

            set
            {
                // The entity is updated first because the queries below read
                // Entity.PurchaseOrderRowId. A null or zero id only clears the reference and
                // leaves the other fields as they are.
                Entity.PurchaseOrderRowId = value;
                if (!Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    using (var context =
                           new ErpDatabaseContainer(
                               DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Supplier is included because the header copy takes SalesAgentId from it.
                        // First throws when the id matches no purchase order row.
                        var purchaseOrderRow =
                            context.PurchaseOrderRows.Include("PurchaseOrder.Supplier")
                                .Where(x => x.Id == Entity.PurchaseOrderRowId).AsNoTracking().First();
                        // The production order row is copied only for transaction types that
                        // reference production orders.
                        if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference)
                        {
                            Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;
                        }

                        // True when any non-deleted saved transaction row already points at this
                        // purchase order row, meaning the order row is partly received.
                        var isActivePurchaseOrderRowPartial = context.ProductTransactionRows.Any(x =>
                            x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted);
                        // Compares ordered and already received main quantity. For example,
                        // ordered 100 with 60 received leaves 40, so the flag is false; 100 or 120
                        // received gives true. DefaultIfEmpty(0) keeps Sum valid when no rows
                        // exist.
                        var isQuantityZero = purchaseOrderRow.MainQuantity -
                                             (context.ProductTransactionRows.Where(x =>
                                                 x.PurchaseOrderRowId == Entity.PurchaseOrderRowId &&
                                                 !x.IsDeleted).Select(X => X.MainQuantity).DefaultIfEmpty(0).Sum()) <=
                                             0;

                        // Setting these through the properties raises their change notifications.
                        // ProductId also refreshes IsToolOrStereo.
                        ProductCategoryId = purchaseOrderRow.ProductCategoryId;
                        ProductId = purchaseOrderRow.ProductId;

                        CertificationId = purchaseOrderRow.CertificationId;
                        DeclarationId = purchaseOrderRow.DeclarationId;

                        Entity.Description1 = purchaseOrderRow.Description1;
                        Entity.Description2 = purchaseOrderRow.Description2;
                        Entity.Description3 = purchaseOrderRow.Description3;

                        Entity.Dimension1 = purchaseOrderRow.Dimension1;
                        Entity.Dimension2 = purchaseOrderRow.Dimension2;
                        Entity.Dimension3 = purchaseOrderRow.Dimension3;

                        // Units are copied before the quantities so that later conversions use the
                        // order row's units.
                        Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                        Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                        Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                        // The raw quantities are cleared first. The properties below then set only
                        // the main and alternative amounts; the invoice quantity stays 0.
                        Entity.MainQuantity = 0;
                        Entity.AlternativeQuantity = 0;
                        Entity.InvoiceQuantity = 0;

                        // Not yet referenced gives the full ordered quantity. Partly received
                        // gives the remainder, or 0 once fully received. For example, ordered 30
                        // alternative units with 12 received gives 18.
                        AlternativeQuantity = isActivePurchaseOrderRowPartial
                            ? (isQuantityZero
                                ? 0
                                : (purchaseOrderRow.AlternativeQuantity -
                                   context.ProductTransactionRows.Where(x =>
                                       x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted).Sum(x =>
                                       x.AlternativeQuantity)))
                            : purchaseOrderRow.AlternativeQuantity;

                        // Same rule for the main quantity. With the earlier example, 100 ordered
                        // and 60 received gives 40.
                        MainQuantity = isActivePurchaseOrderRowPartial
                            ? (isQuantityZero
                                ? 0
                                : (purchaseOrderRow.MainQuantity - context.ProductTransactionRows.Where(x =>
                                    x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted).Sum(x =>
                                    x.MainQuantity)))
                            : purchaseOrderRow.MainQuantity;

                        Entity.Discount1 = purchaseOrderRow.Discount1;
                        Entity.Discount2 = purchaseOrderRow.Discount2;

                        Entity.DiscountAmount = purchaseOrderRow.DiscountAmount;

                        Entity.VatId = purchaseOrderRow.VatId;

                        // Header fields are copied only when the transaction's loaded rows contain
                        // no non-deleted row with a purchase order reference, so a transaction
                        // already holding such rows keeps its header.
                        if (!Entity.ProductTransaction.ProductTransactionRows.Any(x =>
                                x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                        {
                            Entity.ProductTransaction.CarriageTypeId =
                                purchaseOrderRow.PurchaseOrder.CarriageTypeId;
                            Entity.ProductTransaction.TransportTypeId =
                                purchaseOrderRow.PurchaseOrder.TransportTypeId;
                            Entity.ProductTransaction.PaymentMethodId =
                                purchaseOrderRow.PurchaseOrder.PaymentMethodId;
                            Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
                            Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
                            Entity.ProductTransaction.SalesAgentId =
                                purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;

                            // The rate for the order's currency on the transaction's document date
                            // is looked up with the same context. The out value is written to the
                            // header whatever the method returns.
                            var hasExchangeRate =
                                CurrencyModel.TryGetCurrencyExchangeRate(purchaseOrderRow.PurchaseOrder.CurrencyId,
                                    Entity.ProductTransaction.DocumentDate, context, out decimal exchangeRate);

                            Entity.ProductTransaction.ExchangeRateValue = exchangeRate;

                            Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
                            Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
                        }

                        // A non-zero exchanged price on the order row takes precedence. Otherwise
                        // the base unit and invoice prices are copied.
                        if (!purchaseOrderRow.ExchangedInvoiceValuePerUnit.IsNullOrZero())
                        {
                            ExchangedInvoiceValuePerUnit = purchaseOrderRow.ExchangedInvoiceValuePerUnit;
                        }
                        else
                        {
                            Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;

                            // Total value divided by alternative quantity, not rounded here. For
                            // example, ValuePerUnit 2, MainQuantity 40 and AlternativeQuantity 10
                            // give 8. With no alternative quantity it is 0.
                            _alternativeValuePerUnit = Entity.AlternativeQuantity != 0
                                ? ((Entity.ValuePerUnit * Entity.MainQuantity) / Entity.AlternativeQuantity)
                                : 0;

                            Entity.InvoiceValuePerUnit =
                                purchaseOrderRow.InvoiceValuePerUnit;

                            NotifyPropertyChanged("ValuePerUnit");
                            NotifyPropertyChanged("AlternativeValuePerUnit");
                            NotifyPropertyChanged("InvoiceValuePerUnit");
                        }
                    }
                }

                // These notifications are raised even when the id was cleared and nothing was
                // copied.
                NotifyPropertyChanged("AlternativeQuantity");
                NotifyPropertyChanged("PurchaseOrderRowId");
            }
        }

        public int? ProductionOrderRowId
        {
            get
            {
                return Entity.ProductionOrderRowId;
            }

            set
            {
                // The entity is updated first because the query reads Entity.ProductionOrderRowId.
                // A null or zero id only clears the reference.
                Entity.ProductionOrderRowId = value;
                if (!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    using (var context =
                           new ErpDatabaseContainer(
                               DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when the id matches no production order row.
                        var productionOrderRow = context.ProductionOrderRows
                            .Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();

                        // Only product, certification, declaration and row discounts are copied.
                        // Quantities, units and prices stay unchanged.
                        ProductId = productionOrderRow.ProductId;

                        CertificationId = productionOrderRow.CertificationId;
                        DeclarationId = productionOrderRow.DeclarationId;

                        Entity.Discount1 = productionOrderRow.Discount1;
                        Entity.Discount2 = productionOrderRow.Discount2;
                    }
                }

                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public int? DeliveryId
        {
            get
            {
                return Entity.DeliveryId;
            }

            set
            {
                // A null or zero delivery only clears the reference. In that case no notification
                // is raised, because the notifications sit inside the lookup.
                Entity.DeliveryId = value;
                if (!Entity.DeliveryId.IsNullOrZero())
                {
                    using (var context =
                           new ErpDatabaseContainer(
                               DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Both include paths are loaded so that either a production order delivery
                        // or a sales order delivery can be handled from the one query.
                        var delivery = context.Deliveries.Include("SalesOrderRow.Order.ProductionOrderRows")
                            .Include("ProductionOrderRow.Order")
                            .Where(x => x.Id == Entity.DeliveryId).AsNoTracking().First();

                        // Production order delivery: takes the product and the shipped quantity.
                        // The production order row is copied only for transaction types that
                        // reference production orders.
                        if (!delivery.ProductionOrderRowId.IsNullOrZero())
                        {
                            if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference)
                            {
                                Entity.ProductionOrderRowId = delivery.ProductionOrderRowId;
                            }

                            ProductId = delivery.ProductionOrderRow.ProductId;
                            MainQuantity = (decimal)delivery.ShippingQuantity;
                        }

                        // Sales order delivery: runs after the production branch, so when both ids
                        // are set its product and quantity win.
                        if (!delivery.SalesOrderRowId.IsNullOrZero())
                        {
                            // For a locked sales order, the production order row is found by
                            // matching row number among the order's non-deleted production order
                            // rows. First throws when none matches.
                            if (delivery.SalesOrderRow.Order.IsLocked &&
                                InboundProductTransactionModel.TransactionTypeModel.Entity
                                    .IsProductionOrderReference)
                            {
                                Entity.ProductionOrderRowId = delivery.SalesOrderRow.Order.ProductionOrderRows
                                    .First(x => x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted).Id;
                            }

                            ProductId = delivery.SalesOrderRow.ProductId;
                            CertificationId = delivery.SalesOrderRow.CertificationId;
                            DeclarationId = delivery.SalesOrderRow.DeclarationId;
                            MainQuantity = (decimal)delivery.ShippingQuantity;
                            // A sales unit matching neither row unit becomes the alternative unit.
                            // That setter converts the quantity and refreshes the alternative
                            // price.
                            if (delivery.SalesOrderRow.MeasureUnitId != Entity.MainMeasureUnitId &&
                                delivery.SalesOrderRow.MeasureUnitId != Entity.AlternativeMeasureUnitId)
                            {
                                AlternativeMeasureUnitId = delivery.SalesOrderRow.MeasureUnitId;
                            }

                            // The invoice unit follows the sales unit, or the main unit when the
                            // sales unit is zero. Its setter copies the matching quantity and
                            // price.
                            InvoiceMeasureUnitId = new int?(delivery.SalesOrderRow.MeasureUnitId).IsNullOrZero()
                                ? Entity.MainMeasureUnitId
                                : delivery.SalesOrderRow.MeasureUnitId;
                            // Header fields are copied only when no non-deleted row of the
                            // transaction already references a delivery.
                            if (!Entity.ProductTransaction.ProductTransactionRows.Any(x =>
                                    x.DeliveryId.HasValue && !x.IsDeleted))
                            {
                                Entity.ProductTransaction.CarriageTypeId =
                                    delivery.SalesOrderRow.CarriageTypeId;
                                Entity.ProductTransaction.TransportTypeId =
                                    delivery.SalesOrderRow.TransportTypeId;
                                Entity.ProductTransaction.PaymentMethodId =
                                    delivery.SalesOrderRow.PaymentMethodId;
                                Entity.ProductTransaction.DeadlineId = delivery.SalesOrderRow.DeadlineId;
                                Entity.ProductTransaction.CurrencyId = delivery.SalesOrderRow.CurrencyId;
                                Entity.ProductTransaction.SalesAgentId = delivery.SalesOrderRow.SalesAgentId;
                                Entity.ProductTransaction.SalesAgent2Id = delivery.SalesOrderRow.SalesAgent2Id;

                                // A missing sales order currency is passed as 0 to the rate
                                // lookup.
                                var hasExchangeRate =
                                    CurrencyModel.TryGetCurrencyExchangeRate(delivery.SalesOrderRow.CurrencyId.GetValueOrDefault(),
                                        Entity.ProductTransaction.DocumentDate, context, out decimal exchangeRate);

                                Entity.ProductTransaction.ExchangeRateValue = exchangeRate;

                                Entity.ProductTransaction.Discount1 = delivery.SalesOrderRow.Discount1;
                                Entity.ProductTransaction.Discount2 = delivery.SalesOrderRow.Discount2;
                            }

                            // A non-zero exchanged price wins. Otherwise the delivery price is
                            // used, or the sales order row price when the delivery price is null
                            // or 0. It is placed on whichever unit matches the sales unit.
                            if (!delivery.SalesOrderRow.ExchangedPrice.IsNullOrZero())
                            {
                                ExchangedInvoiceValuePerUnit = delivery.SalesOrderRow.ExchangedPrice;
                            }
                            else
                            {
                                if (delivery.SalesOrderRow.MeasureUnitId == Entity.MainMeasureUnitId)
                                {
                                    ValuePerUnit = delivery.Price == null || delivery.Price == 0
                                        ? delivery.SalesOrderRow.Price
                                        : delivery.Price;
                                }

                                if (delivery.SalesOrderRow.MeasureUnitId == Entity.AlternativeMeasureUnitId)
                                {
                                    AlternativeValuePerUnit = delivery.Price == null || delivery.Price == 0
                                        ? delivery.SalesOrderRow.Price
                                        : delivery.Price;
                                }
                            }

                            // Row discounts and the price discount are copied whichever price
                            // source was used.
                            Entity.Discount1 = delivery.SalesOrderRow.RowDiscount1;
                            Entity.Discount2 = delivery.SalesOrderRow.RowDiscount2;

                            Entity.ValuePerUnitDiscount = delivery.SalesOrderRow.PriceDiscount;
                        }

                        // Raised only when a delivery was actually read.
                        NotifyPropertyChanged("ProductionOrderRowId");
                        NotifyPropertyChanged("MainQuantity");
                        NotifyPropertyChanged("AlternativeQuantity");
                    }
                }
            }
        }

        public int? LinkedProductId
        {
            get
            {
                return Entity.LinkedProductId;
            }

            set
            {
                // The entity is updated first because the query reads Entity.LinkedProductId. A
                // null or zero id only clears the reference.
                Entity.LinkedProductId = value;
                if (!Entity.LinkedProductId.IsNullOrZero())
                {
                    using (var context =
                           new ErpDatabaseContainer(
                               DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only the linked product's ConaiId and ConaiWeight are taken onto the
                        // row.
                        var linkedProduct = context.Products.AsNoTracking()
                            .FirstOrDefault(x => x.Id == Entity.LinkedProductId);

                        Entity.ConaiId = linkedProduct.ConaiId;
                        Entity.ConaiWeight = linkedProduct.ConaiWeight;
                    }
                }

                NotifyPropertyChanged("LinkedProductId");
            }
        }

        /// <summary>
        /// Kept only in this model and not written to the entity. AddPallet stamps it on each new
        /// pallet.
        /// </summary>
        private int _depositLocationId;

        #region Row properties

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
                // IsToolOrStereo is derived from the product id, so its binding is refreshed too.
                NotifyPropertyChanged(nameof(IsToolOrStereo));
            }
        }

        /// <summary>
        /// Whether the row's product is a tool or a stereo.
        /// </summary>
        public bool IsToolOrStereo => !((int?)Entity.ProductId).IsNullOrZero() && ProductModel.IsToolOrStereo(Entity.ProductId);

        public int? ProductCategoryId
        {
            get => Entity.ProductCategoryId;
            set
            {
                Entity.ProductCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? CertificationId
        {
            get => Entity.CertificationId;
            set
            {
                Entity.CertificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        public int? DeclarationId
        {
            get => Entity.DeclarationId;
            set
            {
                Entity.DeclarationId = value;
                NotifyPropertyChanged(nameof(DeclarationId));
            }
        }

        /// <summary>
        /// Unlike the other row properties, this setter raises no change notification.
        /// </summary>
        public int? LinkedProductTransactionRowId
        {
            get => Entity.LinkedProductTransactionRowId;
            set => Entity.LinkedProductTransactionRowId = value;
        }

        public decimal MainQuantity
        {
            get => Entity.MainQuantity;
            set
            {
                Entity.MainQuantity = value;
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        public decimal AlternativeQuantity
        {
            get => Entity.AlternativeQuantity;
            set
            {
                Entity.AlternativeQuantity = value;
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        public decimal? InvoiceQuantity
        {
            get => Entity.InvoiceQuantity;
            set
            {
                Entity.InvoiceQuantity = value;
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        public decimal? ValuePerUnit
        {
            get => Entity.ValuePerUnit;
            set
            {
                Entity.ValuePerUnit = value;
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        /// <summary>
        /// Backed by the model field rather than the entity, so the value is lost when a new model
        /// is built over the same row.
        /// </summary>
        public decimal? AlternativeValuePerUnit
        {
            get => _alternativeValuePerUnit;
            set
            {
                _alternativeValuePerUnit = value;
                NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
            }
        }

        public decimal? ExchangedInvoiceValuePerUnit
        {
            get => Entity.ExchangedInvoiceValuePerUnit;
            set
            {
                Entity.ExchangedInvoiceValuePerUnit = value;
                NotifyPropertyChanged(nameof(ExchangedInvoiceValuePerUnit));
            }
        }

        /// <summary>
        /// The location the row's pallets are put in.
        /// </summary>
        public int DepositLocationId
        {
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        /// <summary>
        /// Setting the main unit converts the main quantity into the alternative unit and keeps the
        /// line total the same in both units.
        /// </summary>
        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                Entity.MainMeasureUnitId = value;
                // The quantity is converted before the price is refreshed, because the refresh
                // divides by the new alternative quantity.
                FromMainQuantityToAlternativeQuantity();
                RefreshAlternativeValuePerUnit();

                // When main and alternative units coincide, the invoice unit is forced to the main
                // unit and takes its quantity and price. Otherwise the invoice side is refreshed
                // only if it sits on the alternative unit.
                if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }
                else if (Entity.AlternativeMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }

                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        public int AlternativeMeasureUnitId
        {
            get => Entity.AlternativeMeasureUnitId;
            set
            {
                // The alternative quantity and price are recomputed for the new unit. The invoice
                // side is not touched here.
                Entity.AlternativeMeasureUnitId = value;
                FromMainQuantityToAlternativeQuantity();
                RefreshAlternativeValuePerUnit();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            }
        }

        /// <summary>
        /// Setting the invoice unit takes the quantity and price of the unit it matches, the
        /// alternative one first.
        /// </summary>
        public int? InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                Entity.InvoiceMeasureUnitId = value;

                // The alternative unit is checked first, so when both units are equal the
                // alternative price is taken. An invoice unit matching neither unit keeps its
                // previous quantity and price.
                if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }
                else if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }

                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Converts the main quantity into the alternative unit, rounded to the product group's
        /// decimals; nothing changes when the units cannot be converted.
        /// </summary>
        public void FromMainQuantityToAlternativeQuantity()
        {
            // The conversion uses the product, both units, the first two dimensions and the
            // grammage (0 when null). When TryConvert fails, the old alternative quantity stays.
            if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.MainMeasureUnitId, Entity.AlternativeMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.MainQuantity, out decimal convertedQuantity))
            {
                // Rounded to DecimalsNumber, for example 12.3456 with 2 decimals gives 12.35.
                Entity.AlternativeQuantity = System.Math.Round(convertedQuantity, DecimalsNumber);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// The invoice quantity follows the main quantity only when it was aligned before the
        /// change.
        /// </summary>
        public void FromMainQuantityToInvoiceQuantity(bool isInvoiceQuantityAligned)
        {
            // A caller that captured false from IsInvoiceQuantityAligned before the change leaves
            // a manually edited invoice quantity alone.
            if (!isInvoiceQuantityAligned)
            {
                return;
            }

            // An invoice unit matching neither unit leaves the quantity unchanged, but the
            // notification is still raised.
            if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
            {
                Entity.InvoiceQuantity = Entity.MainQuantity;
            }
            else if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
            {
                Entity.InvoiceQuantity = Entity.AlternativeQuantity;
            }

            NotifyPropertyChanged(nameof(InvoiceQuantity));
        }

        /// <summary>
        /// The price per alternative unit that keeps the line total of the main unit (0 with no
        /// alternative quantity).
        /// </summary>
        public void RefreshAlternativeValuePerUnit()
        {
            // For example, ValuePerUnit 3, MainQuantity 10 and AlternativeQuantity 4 give 30 / 4 =
            // 7.5. A null price counts as 0, and the result is rounded to 7 decimals. The property
            // setter raises the notification.
            AlternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? 0 : decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7);
        }

        /// <summary>
        /// Adds a new pallet of the given quantity to the row (its SSCC is given on save) and
        /// counts it in the row's pallets.
        /// </summary>
        public ProductTransactionRowPallet AddPallet(decimal quantity)
        {
            // The new pallet takes the row's product, certification, declaration and deposit
            // location. The row's production order row is used as both the current and the
            // original reference.
            Pallet pallet = new Pallet
            {
                Sscc = string.Empty,
                Barcode = string.Empty,
                ProductId = Entity.ProductId,
                InboundProductTransactionRow = Entity,
                ProductionOrderRowId = Entity.ProductionOrderRowId,
                OriginalProductionOrderRowId = Entity.ProductionOrderRowId,
                CertificationId = Entity.CertificationId,
                DeclarationId = Entity.DeclarationId,
                DepositLocationId = DepositLocationId,
                Quantity = quantity,
            };

            var productTransactionRowPallet = new ProductTransactionRowPallet
            {
                ProductTransactionRow = Entity,
                Pallet = pallet,
                Quantity = quantity
            };

            // The link row is added to the row's collection with the same quantity as the pallet.
            Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);
            // The count is incremented once for each added pallet, whatever the quantity.
            Entity.UdcNumber++;
            NotifyPropertyChanged("UdcNumber");

            return productTransactionRowPallet;
        }

        /// <summary>
        /// Takes a pallet off the row (as the inbound row does), dropping it from the context
        /// when it was attached; with updateUdcNumber the row's pallet count follows.
        /// </summary>
        public void RemovePallet(ProductTransactionRowPallet productTransactionRowPallet, ErpDatabaseContainer dbContext, bool updateUdcNumber)
        {
            // The pallet's link to this inbound row is cleared before removal, so the pallet no
            // longer points at the row.
            productTransactionRowPallet.Pallet.InboundProductTransactionRow = null;

            // Removing an entity the context does not track throws in Entity Framework. So only
            // tracked entities are removed from the sets, and untracked ones are simply dropped
            // from the collection.
            if (dbContext.Entry(productTransactionRowPallet.Pallet).State != System.Data.Entity.EntityState.Detached)
            {
                dbContext.Pallets.Remove(productTransactionRowPallet.Pallet);
            }

            Entity.ProductTransactionRowPallets.Remove(productTransactionRowPallet);

            if (dbContext.Entry(productTransactionRowPallet).State != System.Data.Entity.EntityState.Detached)
            {
                dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
            }

            if (updateUdcNumber)
            {
                Entity.UdcNumber--;
                NotifyPropertyChanged("UdcNumber");
            }
        }

        /// <summary>
        /// Makes the new labels again: the row's unsaved pallets are taken off and the quantity is
        /// spread over the number of pallets given, each holding the quantity per pallet and the
        /// last the rest (evenly when no quantity per pallet is given).
        /// </summary>
        public void GeneratePackingList(decimal mainQuantity, int udcNumber, decimal quantityPerPallet, ErpDatabaseContainer dbContext)
        {
            // Only new pallets are removed; saved ones stay. ToList copies the selection because
            // RemovePallet changes the collection being iterated. Each removal decrements
            // UdcNumber.
            foreach (var rowPallet in Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.Pallet != null && x.Pallet.IsNew).ToList())
            {
                RemovePallet(rowPallet, dbContext, true);
            }

            // With a zero quantity or no pallet count, the row ends up with no new pallets.
            if (udcNumber <= 0 || mainQuantity == 0)
            {
                return;
            }

            // For example, 100 over 3 pallets with no per-pallet quantity gives 33.33 each. With
            // quantityPerPallet 40 the pallets hold 40, 40 and 20.
            var perPallet = quantityPerPallet > 0 ? quantityPerPallet : decimal.Round(mainQuantity / udcNumber, 2);
            var remaining = mainQuantity;
            for (int i = 0; i < udcNumber; i++)
            {
                // The last pallet absorbs the rounding remainder, so the pallet quantities always
                // sum to mainQuantity; in the even example the last one holds 33.34. If the
                // per-pallet amount runs out early, later pallets get 0, as in 60, 40, 0 for 100
                // over 3 at 60.
                var quantity = i == udcNumber - 1 ? remaining : System.Math.Min(perPallet, remaining);
                AddPallet(quantity);
                remaining -= quantity;
            }
        }

        /// <summary>
        /// The count of the transaction's rows of the same kind; pallet movement rows count
        /// negatively, so they never collide with normal rows.
        /// </summary>
        public int GetNextRowNumber(ErpDatabaseContainer dbContext)
        {
            // The rows are loaded from the database into the transaction's collection first, so
            // saved rows not yet in memory are counted too.
            dbContext.Entry(Entity.ProductTransaction).Collection(x => x.ProductTransactionRows).Load();

            // The count includes deleted rows and any row already in the collection. For example,
            // three normal rows give 3, and two pallet movement rows give -2.
            int currentRowNumber = Entity.ProductTransaction.ProductTransactionRows.Count(x => x.IsPalletMovement == Entity.IsPalletMovement);

            return Entity.IsPalletMovement ? currentRowNumber * -1 : currentRowNumber;
        }

        /// <summary>
        /// Starts a new row: the levy price date, and no carried-over quantities, prices or
        /// discounts.
        /// </summary>
        public void InitializeProperties()
        {
            // The Conai price date is the transport date when the setting is on and a transport
            // time exists. Otherwise it is the document date, or today's date when the row has no
            // transaction.
            if (Entity.ProductTransaction != null)
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime") && Entity.ProductTransaction.TransportDateTime.HasValue)
                    Entity.ConaiPriceDate = Entity.ProductTransaction.TransportDateTime.Value.Date;
                else
                    Entity.ConaiPriceDate = Entity.ProductTransaction.DocumentDate;
            else
                Entity.ConaiPriceDate = System.DateTime.Now.Date;

            // Quantities, prices and discounts are zeroed on the entity. The alternative price
            // goes through its property so the binding is refreshed.
            Entity.MainQuantity = decimal.Zero;
            Entity.ValuePerUnit = default(decimal);
            Entity.AlternativeQuantity = decimal.Zero;
            AlternativeValuePerUnit = default(decimal);
            Entity.InvoiceQuantity = default(decimal);
            Entity.InvoiceValuePerUnit = default(decimal);
            Entity.CreationDate = System.DateTime.Now;
            Entity.Discount1 = default(decimal);
            Entity.Discount2 = default(decimal);
            Entity.ValuePerUnitDiscount = default(decimal);
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Reading Currency may query and falls back to the default currency. The exchanged
                // price is cleared only for a non-default currency, and only when a non-deleted
                // default currency exists.
                if (Currency != null && !Currency.IsDefault)
                    if (ctx.Currencies.Any(x => x.IsDefault && !x.IsDeleted))
                        Entity.ExchangedInvoiceValuePerUnit = default(decimal);
            }
        }

        #endregion

    }
}
