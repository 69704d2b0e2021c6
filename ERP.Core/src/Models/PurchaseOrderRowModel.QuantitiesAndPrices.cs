/*
 * Keeps a purchase order row's three quantity and price pairs (main, alternative and invoice
 * measure units) in step, and prices the row. Each quantity setter writes the entity and converts
 * that quantity into the other two units through MeasureUnitsHelpers.TryConvert, using the
 * product's dimensions and grammage. It then calls _refreshPrices, which takes a tray assembly,
 * corrugated sheet quality catalogue or purchase catalogue price. Each price setter keeps the row
 * value (price times quantity) on the other units. The alternative price is cached in
 * _alternativeValuePerUnit and rebuilt on read once cleared. Several getters open their own
 * database context to read discounts, notes and decimals.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class PurchaseOrderRowModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Row value in the exchanged currency after row, order and payment method discounts,
        /// rounded to 2 decimals. Percentage discounts compound: each one takes its share off the
        /// running total. Example: 10 × 5.00 = 50; a row Discount1 of 10 gives 45, a Discount2 of
        /// 10 gives 40.5, a DiscountAmount of 0.5 gives 40, and an order Discount1 of 5 then gives
        /// 38.
        /// </summary>
        public decimal ExchangedAmount
        {
            get
            {
                var documentExchangedAmount = Entity.InvoiceQuantity * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();

                // Starts as the undiscounted amount, so with no row discounts the value passes
                // through unchanged.
                var rowDocExchangedDiscount = documentExchangedAmount;

                if (Entity.Discount1 != 0)
                    rowDocExchangedDiscount = documentExchangedAmount - ((documentExchangedAmount / 100) * Entity.Discount1);

                // Taken from the amount already reduced by Discount1, so two discounts of 10 take
                // 19% off, not 20%.
                if (Entity.Discount2 != 0)
                    rowDocExchangedDiscount = rowDocExchangedDiscount - ((rowDocExchangedDiscount / 100) * Entity.Discount2);

                // A fixed amount, taken off only after both percentage row discounts.
                if(!Entity.DiscountAmount.IsNullOrZero()) 
                    rowDocExchangedDiscount = rowDocExchangedDiscount - Entity.DiscountAmount.Value;

                // Order and payment method discounts work on totalValue; with no order discounts
                // it keeps the row-discounted amount.
                var totalValue = rowDocExchangedDiscount;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    PurchaseOrder purchaseOrder;
                    // When the row carries only the order id and no loaded order, the order is
                    // read untracked with its PaymentMethod included; otherwise the order already
                    // on the entity is used.
                    if (!Entity.PurchaseOrderId.IsNullOrZero() && Entity.PurchaseOrder == null)
                    {
                        purchaseOrder = dbContext.PurchaseOrders.Include(nameof(ERP.Database.PurchaseOrder.PaymentMethod))
                            .Where(x => x.Id == Entity.PurchaseOrderId).AsNoTracking().FirstOrDefault();
                    }
                    else
                    {
                        purchaseOrder = Entity.PurchaseOrder;
                    }

                    // Starts again from rowDocExchangedDiscount, which equals totalValue at this
                    // point.
                    if (purchaseOrder.Discount1 != 0)
                        totalValue = rowDocExchangedDiscount - ((rowDocExchangedDiscount / 100) * purchaseOrder.Discount1);

                    if (purchaseOrder.Discount2 != 0)
                        totalValue = totalValue - ((totalValue / 100) * purchaseOrder.Discount2);

                    // Payment method discounts are read by id in the same context and compound on
                    // top of the order discounts.
                    if (!purchaseOrder.PaymentMethodId.IsNullOrZero())
                    {
                        var paymentMethod = dbContext.PaymentMethods.Where(x => x.Id == purchaseOrder.PaymentMethodId)
                            .AsNoTracking()
                            .FirstOrDefault();
                        if (paymentMethod.Discount1 != 0)
                            totalValue = totalValue - ((totalValue / 100) * paymentMethod.Discount1);

                        if (paymentMethod.Discount2 != 0)
                            totalValue = totalValue - ((totalValue / 100) * paymentMethod.Discount2);
                    }
                }

                // Rounded only at the end, so the discount steps keep full decimal precision;
                // Math.Round on a decimal rounds midpoints to even by default.
                return Math.Round(totalValue, 2);
            }
        }
        
        /// <summary>
        /// True only when CurrentModelsList holds at least one item; a null list counts as empty.
        /// </summary>
        public bool CanShowProductTransactionRows
        {
            get
            {
                if (CurrentModelsList == null || CurrentModelsList.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A row counts as referred when any product transaction row that is not flagged as deleted
        /// points to it.
        /// </summary>
        public bool HasBeenReferred => Entity.ProductTransactionRows.Any(x => !x.IsDeleted);

        /// <summary>
        /// Builds one text block. The order's notes come first, each followed by a blank line, then
        /// the row's own notes, separated by blank lines with none after the last. Each note is a
        /// "- " line with its usage name, then its text. Notes are matched by the usage's entity
        /// name and the record id.
        /// </summary>
        public string ShowNotes
        {
            get
            {
                var cnt = 0;
                var notesList = "";
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var thisRowNotes = dbContext.Notes.Include(x => x.NoteUsage).Where(x => x.NoteUsage.EntityName == "PurchaseOrderRow" && x.TableRecordId == Entity.Id).AsNoTracking().ToList();
                    var purchaseOrderNotes = dbContext.Notes.Include(x => x.NoteUsage).Where(x => x.NoteUsage.EntityName == "PurchaseOrder" && x.TableRecordId == Entity.PurchaseOrderId).AsNoTracking().ToList();

                    foreach (var note in purchaseOrderNotes)
                    {
                        notesList += "- " + note.NoteUsage.Name + "\n" + note.Text + "\n\n";
                    }

                    foreach (var note in thisRowNotes)
                    {
                        notesList += "- " + note.NoteUsage.Name + "\n" + note.Text;
                        // cnt counts the row notes written so far, so the separator is left out
                        // only after the last row note.
                        if (cnt != thisRowNotes.Count - 1) notesList += "\n\n";
                        cnt++;
                    }
                }
                return notesList;
            }
        }

        /// <summary>
        /// Backing value for IsView; the public setter adds the change notification.
        /// </summary>
        private bool _isView { get; set; }
        public bool IsView
        {
            get => _isView;
            set
            {
                _isView = value;
                NotifyPropertyChanged(nameof(IsView));
            }
        }

        /// <summary>
        /// Decimal numbers for current model.
        /// <remarks>
        /// If ProductId is zero than '2'. Else ProductGroup.DecimalsNumber.
        /// </remarks>
        /// </summary>
        public int DecimalNumbers
        {
            get
            {
                if (Entity.ProductId.IsNullOrZero())
                    return 2;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws when no product has this id; the decimals come from the
                    // product's group.
                    return dbContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.DecimalsNumber).First();
                }
            }
        }

        #region Quantities/Values

        /// <summary>
        /// Gets or sets main measure unit Id.
        /// </summary>
        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                // The id is unchanged, so there is nothing to convert and only the notification is
                // raised.
                if (Entity.MainMeasureUnitId == value)
                {
                    Entity.MainMeasureUnitId = value;

                    NotifyPropertyChanged(nameof(MainMeasureUnitId));
                    return;
                }

                // The new unit reinterprets the existing MainQuantity, so the alternative and
                // invoice quantities are converted from it again before prices are looked up.
                Entity.MainMeasureUnitId = value;

                _onMainQuantityChanged();
                _refreshPrices(setPrices: true);
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
            }
        }

        /// <summary>
        /// Gets main measure unit quantity.
        /// </summary>
        public decimal MainQuantity
        {
            get => Entity.MainQuantity;
            set
            {
                // Written first, because the arrival alignment and the conversions all read
                // Entity.MainQuantity.
                Entity.MainQuantity = value;

                // Keeps a single live arrival in step with the new quantity, creating one first
                // when the row has none.
                _alignArrivals();

                _onMainQuantityChanged();
                // Prices are refreshed after the conversions, so catalogue lookups see the updated
                // quantities.
                _refreshPrices(setPrices: true);
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        /// <summary>
        /// Gets or sets main measure unit value.
        /// </summary>
        public decimal ValuePerUnit
        {
            get => Entity.ValuePerUnit.GetValueOrDefault();
            set
            {
                // Only the price changes here; quantities stay as they are and the other prices
                // are derived again from this one.
                Entity.ValuePerUnit = value;
                _onMainValueChanged();

                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        /// <summary>
        /// Gets or sets alternative measure unit Id.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get => Entity.AlternativeMeasureUnitId;
            set
            {
                if (Entity.AlternativeMeasureUnitId == value)
                {
                    Entity.AlternativeMeasureUnitId = value;

                    NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                    return;
                }

                // The main and invoice quantities are worked out from AlternativeQuantity read in
                // the new unit.
                Entity.AlternativeMeasureUnitId = value;

                _onAlternativeQuantityChanged();
                _refreshPrices(setPrices: true);
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            }
        }

        /// <summary>
        /// Gets alternative measure unit quantity.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get => Entity.AlternativeQuantity;
            set
            {
                // The conversion rewrites MainQuantity and InvoiceQuantity from this value before
                // the prices refresh.
                Entity.AlternativeQuantity = value;

                _onAlternativeQuantityChanged();
                _refreshPrices(setPrices: true);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Gets alternative measure unit value.
        /// <remarks>
        /// Based on main measure unit value and quantity (AlternativeValuePerUnit = (ValuePerUnit * MainQuantity) / AlternativeQuantity).
        /// </remarks>
        /// </summary>
        public decimal? AlternativeValuePerUnit
        {
            get
            {
                // The cached value is built only when it is null, so an explicitly set alternative
                // price survives reads until a main price, invoice price or catalogue price clears
                // it. Example: main price 2.00 × main quantity 30 over alternative quantity 12
                // gives 5.00; an alternative quantity of 0 gives 0.
                if (!_alternativeValuePerUnit.HasValue)
                {
                    var decimalsNumber = ProductTransactionHelpers.GetProductPriceDecimals((int?)Entity.ProductId ?? 0);
                    var priceResult = AlternativeQuantity == 0
                        ? 0
                        : ValuePerUnit * MainQuantity / AlternativeQuantity;

                    _alternativeValuePerUnit = Math.Round(priceResult, decimalsNumber);
                }
                return _alternativeValuePerUnit;
            }
            set
            {
                // The set value replaces the cache and is then spread back into the main and
                // invoice prices for the same row value.
                _alternativeValuePerUnit = value;

                _onAlternativeValueChanged();
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        /// <summary>
        /// Gets or sets invoice measure unit Id.
        /// </summary>
        public int InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                if (Entity.InvoiceMeasureUnitId == value)
                {
                    Entity.InvoiceMeasureUnitId = value;

                    NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                    return;
                }

                // With checkForZeroQuantity, a zero invoice quantity may first be filled by
                // copying; otherwise the main and alternative quantities are converted from the
                // invoice quantity.
                Entity.InvoiceMeasureUnitId = value;

                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));

                _onInvoiceQuantityChanged(checkForZeroQuantity: true);
                // With setPrices false no catalogue is queried: the invoice price and quantity are
                // copied from the side whose unit matches the invoice unit.
                _refreshPrices(setPrices: false);
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        /// <summary>
        /// Gets invoice measure unit quantity.
        /// </summary>
        public decimal InvoiceQuantity
        {
            get => Entity.InvoiceQuantity;
            set
            {
                // The invoice quantity drives the other two: the alternative and main quantities
                // are converted from it.
                Entity.InvoiceQuantity = value;

                _onInvoiceQuantityChanged();
                _refreshPrices(setPrices: true);
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Gets or sets invoice measure unit value.
        /// </summary>
        public decimal InvoiceValuePerUnit
        {
            get => Entity.InvoiceValuePerUnit.GetValueOrDefault();
            set
            {
                // The main price follows for the same row value, and the alternative cache is
                // cleared.
                Entity.InvoiceValuePerUnit = value;

                _onInvoiceValueChanged();
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
            }
        }

        #endregion

        /// <summary>
        /// Only arrivals not flagged as deleted count. A row without such an arrival gets one with
        /// the default delivery mode, or else the first mode not deleted. With exactly one live
        /// arrival, that arrival takes the main quantity and delivery date; with two or more, none
        /// of them is changed.
        /// </summary>
        private void _alignArrivals()
        {
            if (!Entity.Arrivals.Where(x => !x.IsDeleted).Any())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var defaultDeliveryModeId = dbContext.DeliveryModes.Where(
                        x => x.IsDefault && !x.IsDeleted)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    // FirstOrDefault over ids gives 0 when no default mode exists, which triggers
                    // the fallback; if no mode exists at all the id stays 0.
                    if (defaultDeliveryModeId == 0)
                    {
                        defaultDeliveryModeId = dbContext.DeliveryModes.Where(
                            x => !x.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault();
                    }

                    var newArrival = new Arrival
                    {
                        DeliveryModeId = defaultDeliveryModeId,
                        Sequence = (Entity.Arrivals.Where(x => !x.IsDeleted)
                                        .Select(x => x.Sequence).DefaultIfEmpty(-1).Max()) + 1,
                    };

                    Entity.Arrivals.Add(newArrival);
                }
            }

            // This also runs right after an arrival is added above, so a new arrival gets its
            // quantity and date at once.
            if (Entity.Arrivals.Where(x => !x.IsDeleted).Count() == 1)
            {
                var arrival = Entity.Arrivals.Where(x => !x.IsDeleted).First();
                arrival.ShippingQuantity = Entity.MainQuantity;
                // A missing delivery date becomes DateTime's default value.
                arrival.ShippingDate = Entity.DeliveryDate.GetValueOrDefault();
                // Only a new arrival records its shipping date as its original date; an existing
                // one keeps the date it already has.
                if (arrival.IsNew)
                {
                    arrival.OriginalDate = arrival.ShippingDate;
                }
            }
        }

        /// <summary>
        /// The quality catalogue price a corrugated sheet row was last priced from; null when the
        /// row has none (set when prices are refreshed).
        /// </summary>
        public CorrugatedSheetQualityCatalogResult QualityCatalogResult { get; set; }

        #region PriceHandlers

        /// <summary>
        /// A new main price keeps the row's value (price × quantity) on the other units: the
        /// alternative price is worked out again on its next read, and the invoice price is the
        /// value over the invoice quantity (0 with no invoice quantity, as the alternative price).
        /// </summary>
        private void _onMainValueChanged()
        {
            // Clearing the cache makes the next AlternativeValuePerUnit read recompute it from the
            // new main price. Example: 3 × 20 = 60 over an invoice quantity of 15 gives an invoice
            // price of 4.
            _alternativeValuePerUnit = null;
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));

            Entity.InvoiceValuePerUnit = _getValuePerUnit(ValuePerUnit * MainQuantity, InvoiceQuantity);
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }

        /// <summary>
        /// A new alternative price gives the main and invoice prices for the same row value.
        /// </summary>
        private void _onAlternativeValueChanged()
        {
            // Row value taken from the alternative side; a null alternative price counts as 0,
            // which then zeroes both other prices.
            decimal value = (_alternativeValuePerUnit ?? 0) * AlternativeQuantity;

            Entity.ValuePerUnit = _getValuePerUnit(value, MainQuantity);
            // Example: 5.00 × 12 = 60 gives a main price of 2.00 over 30 and an invoice price of
            // 4.00 over 15.
            Entity.InvoiceValuePerUnit = _getValuePerUnit(value, InvoiceQuantity);
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }

        /// <summary>
        /// A new invoice price gives the main price for the same row value; the alternative price
        /// follows on its next read.
        /// </summary>
        private void _onInvoiceValueChanged()
        {
            Entity.ValuePerUnit = _getValuePerUnit(InvoiceValuePerUnit * InvoiceQuantity, MainQuantity);
            NotifyPropertyChanged(nameof(ValuePerUnit));

            _alternativeValuePerUnit = null;
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
        }

        /// <summary>
        /// A row value spread over a quantity, rounded to the product's price decimals.
        /// </summary>
        private decimal _getValuePerUnit(decimal value, decimal quantity)
        {
            // A zero quantity gives 0 instead of dividing by zero; otherwise value / quantity is
            // rounded to the product's price decimals, so 10 / 3 with 2 decimals gives 3.33.
            return quantity == 0
                ? 0
                : Math.Round(value / quantity, ProductTransactionHelpers.GetProductPriceDecimals((int?)Entity.ProductId ?? 0));
        }

        /// <summary>
        /// Sets dependent properties' values to current main measure unit properties' values.
        /// </summary>
        private void _onMainQuantityChanged()
        {
            // Loads the product with its group once and reuses its dimensions and grammage for
            // both conversions; without a product these are 0 and quantities round to 2 decimals.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = Entity.ProductId.IsNullOrZero()
                        ? null
                        : dbContext.Products.Include(nameof(Product.ProductGroup))
                            .First(x => x.Id == Entity.ProductId);

                var decimalsNumber = product != null
                    ? product.ProductGroup.DecimalsNumber
                    : 2;

                // When TryConvert fails, the target quantity keeps its old value and no
                // notification is raised.
                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.MainMeasureUnitId,
                        Entity.AlternativeMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.MainQuantity,
                        out var alternativeQuantity))
                {
                    Entity.AlternativeQuantity = Math.Round(alternativeQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                }

                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.MainMeasureUnitId,
                        Entity.InvoiceMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.MainQuantity,
                        out var invoiceQuantity))
                {
                    Entity.InvoiceQuantity = Math.Round(invoiceQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(InvoiceQuantity));
                }
            }
        }

        /// <summary>
        /// Sets dependent properties' values to current alternative measure unit properties' values.
        /// </summary>
        private void _onAlternativeQuantityChanged()
        {
            // Mirrors the main-side conversion: the alternative quantity is the source, and the
            // main and invoice quantities are the targets, rounded to the product group's
            // decimals.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = Entity.ProductId.IsNullOrZero()
                    ? null
                    : dbContext.Products.Include(nameof(Product.ProductGroup))
                        .First(x => x.Id == Entity.ProductId);

                var decimalsNumber = product != null
                    ? product.ProductGroup.DecimalsNumber
                    : 2;

                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.AlternativeMeasureUnitId,
                        Entity.MainMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.AlternativeQuantity,
                        out var mainQuantity))
                {
                    Entity.MainQuantity = Math.Round(mainQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(MainQuantity));
                }

                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.AlternativeMeasureUnitId,
                        Entity.InvoiceMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.AlternativeQuantity,
                        out var invoiceQuantity))
                {
                    Entity.InvoiceQuantity = Math.Round(invoiceQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(InvoiceQuantity));
                }

            }
        }

        /// <summary>
        /// Sets dependent properties' values to current invoice measure unit properties' values.
        /// </summary>
        /// <param name="checkForZeroQuantity"></param>
        private void _onInvoiceQuantityChanged(bool checkForZeroQuantity = false)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = Entity.ProductId.IsNullOrZero()
                    ? null
                    : dbContext.Products.Include(nameof(Product.ProductGroup))
                        .First(x => x.Id == Entity.ProductId);

                var decimalsNumber = product != null
                    ? product.ProductGroup.DecimalsNumber
                    : 2;

                // Only reached with the zero check on and no invoice quantity yet; each copy below
                // returns before any conversion runs.
                if (checkForZeroQuantity && Entity.InvoiceQuantity == 0)
                {
                    // The invoice unit equals the main unit, so the main quantity and price are
                    // taken over unchanged.
                    if (Entity.MainMeasureUnitId == Entity.InvoiceMeasureUnitId)
                    {
                        Entity.InvoiceQuantity = Entity.MainQuantity;
                        Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                        NotifyPropertyChanged(nameof(MainQuantity));
                        NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                        return;
                    }
                    // When the main and alternative units are the same, the invoice side takes the
                    // alternative quantity and price; the price is computed first if the cache is
                    // empty.
                    if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                        Entity.InvoiceValuePerUnit = AlternativeValuePerUnit ?? 0;
                        NotifyPropertyChanged(nameof(AlternativeQuantity));
                        NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                        return;
                    }
                }

                // Otherwise the invoice quantity is the source for both conversions; a failed
                // conversion leaves that quantity as it was.
                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.InvoiceMeasureUnitId,
                        Entity.AlternativeMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.InvoiceQuantity,
                        out var alternativeQuantity))
                {
                    Entity.AlternativeQuantity = Math.Round(alternativeQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                }

                if (MeasureUnitsHelpers.TryConvert(
                        Entity.ProductId,
                        Entity.InvoiceMeasureUnitId,
                        Entity.MainMeasureUnitId,
                        product?.Dimension1 ?? 0,
                        product?.Dimension2 ?? 0,
                        product?.Grammage ?? 0,
                        Entity.InvoiceQuantity,
                        out var mainQuantity))
                {
                    Entity.MainQuantity = Math.Round(mainQuantity, decimalsNumber);
                    NotifyPropertyChanged(nameof(MainQuantity));
                }

            }
        }

        private void _refreshPrices(bool setPrices = true)
        {
            // Cleared first, so it holds a result only when the corrugated sheet path finds a
            // price during this refresh.
            QualityCatalogResult = null;

            // A row with no loaded order gives supplier 0 and stops here, so its prices stay as
            // they are; so does a row without a product.
            if ((Entity.PurchaseOrder?.SupplierId ?? 0).IsNullOrZero())
                return;

            if (Entity.ProductId.IsNullOrZero())
                return;

            if (setPrices)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With tray assembly active and the order's reason marked as subcontractor
                    // work, the tray assembly price is the only price set and the catalogue paths
                    // are skipped.
                    if (ERP.Domain.Helpers.TrayAssemblyHelper.IsActive && ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                        {
                            if (dbContext.PurchaseOrderReasons.FirstOrDefault(x => x.Id == Entity.PurchaseOrder.PurchaseOrderReasonId)?.IsSubcontractorWork ??
                                false)
                            {
                                _setTrayAssemblyPrice(dbContext);
                                return;
                            }
                        }

                        // Corrugated sheet products are priced from the quality catalogue by sheet
                        // size, all others from the purchase catalogue; the material's product
                        // type is read through the Product property.
                        if (this.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet)
                        {
                            _setCorrugatedSheetPrices(
                                dbContext: dbContext);
                        }
                        else
                            _setPurchaseCatalogPrices(dbContext: dbContext);
                }
            }
            else
            {
                // The main side is checked first, then the alternative one; when neither unit
                // matches, the invoice values stay, but both notifications still fire.
                if (Entity.MainMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                }
                else if (Entity.AlternativeMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit ?? 0;
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                }
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Prices the row from the supplier's purchase catalogue in force on the order's date
        /// (today without an order), as the inbound rows take their catalogue price: the
        /// catalogue's unit and price on the invoice side, its price in the main unit as the row's
        /// price. With no catalogue price the prices stay as they are.
        /// </summary>
        private void _setPurchaseCatalogPrices(ErpDatabaseContainer dbContext)
        {
            // The same date goes in as both date arguments of the lookup. Supplier and currency
            // fall back to 0 without an order, and the quantity passed is the main quantity.
            DateTime documentDate = Entity.PurchaseOrder?.DocumentDate ?? DateTime.Today;
            var purchaseCatalogResult = ERP.Domain.Helpers.CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(dbContext, documentDate, documentDate,
                Entity.PurchaseOrder?.SupplierId ?? 0, 0, Entity.ProductId, MainQuantity, Entity.PurchaseOrder?.CurrencyId ?? 0);

            if (purchaseCatalogResult == null)
                return;

            // Fields are written directly, not through the setters, so no quantity conversion or
            // price derivation runs; only the notifications below are raised.
            Entity.InvoiceMeasureUnitId = purchaseCatalogResult.PurchaseCatalogMeasureUnitId;
            Entity.InvoiceValuePerUnit = purchaseCatalogResult.PurchaseCatalogValuePerUnit;
            Entity.ValuePerUnit = purchaseCatalogResult.CurrentValuePerUnit;
            // Cleared so the alternative price is recomputed from the new main price on its next
            // read.
            _alternativeValuePerUnit = null;

            NotifyPropertyChanged(nameof(ValuePerUnit));
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }

        /// <summary>
        /// Uses the context it is given, or opens its own and disposes of it afterwards. The price
        /// goes through the ValuePerUnit setter, so the invoice price follows and the alternative
        /// cache is cleared. Without a product the price becomes 0.
        /// </summary>
        private void _setTrayAssemblyPrice(ErpDatabaseContainer dbContext = null)
        {
            if (!Entity.ProductId.IsNullOrZero())
            {
                var disposeOfDbContext = false;
                if (dbContext == null)
                {
                    dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    disposeOfDbContext = true;
                }
                // Reads SupplierId and DocumentDate from the loaded order; its one caller,
                // _refreshPrices, only gets here when the order has a supplier.
                ValuePerUnit = ERP.Core.Helpers.TrayAssemblyHelper.GetAssemblyPrice(
                    dbContext: dbContext,
                    supplierCode: ERP.Domain.Helpers.TrayAssemblyHelper.TrayAssemblyCode,
                    traySupplierId: Entity.PurchaseOrder.SupplierId,
                    trayInvoiceCustomerId: null,
                    customerId: null,
                    productId: Entity.ProductId,
                    documentDate: Entity.PurchaseOrder.DocumentDate);
                if (disposeOfDbContext)
                    dbContext.Dispose();
            }
            else
            {
                ValuePerUnit = 0;
            }
        }

        /// <summary>
        /// Looks up the product's quality and sheet width and length, then asks the quality
        /// catalogue for a price. When the catalogue prices in another unit, the invoice unit and
        /// quantity switch to the catalogue's and the other quantities are converted from them. The
        /// price is then set through InvoiceValuePerUnit.
        /// </summary>
        private void _setCorrugatedSheetPrices(ErpDatabaseContainer dbContext)
        {
            var qualityId = RequirementHelper.GetCartonQuality(
                productId: Entity.ProductId,
                dbContext: dbContext);

            var (width, length) = RequirementHelper.GetQualityDimensionsFromProduct(
                productId: Entity.ProductId,
                dbContext: dbContext);

            // A missing quality becomes 0 through GetValueOrDefault; the order's date, or today
            // without an order, serves as both effective and expiration date.
            var result = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(
                dbContext: dbContext,
                qualityId: qualityId.GetValueOrDefault(),
                supplierId: Entity.PurchaseOrder?.SupplierId ?? 0,
                quantity: Entity.MainQuantity,
                quantityMeasureUnitId: Entity.MainMeasureUnitId,
                sheetLength: width,
                m2Sheet: width / 1000 * (length / 1000),
                effectiveDate: Entity.PurchaseOrder?.DocumentDate ?? DateTime.Today,
                expirationDate: Entity.PurchaseOrder?.DocumentDate ?? DateTime.Today);

            if (result == null)
                return;

            QualityCatalogResult = result;

            // When the row already invoices in the catalogue's unit, the quantities are left
            // untouched.
            if (Entity.InvoiceMeasureUnitId != result.MeasureUnitId)
            {
                var decimalsNumber = !Entity.ProductId.IsNullOrZero()
                    ? dbContext.Products.Include(nameof(Product.ProductGroup)).First(x => x.Id == Entity.ProductId)
                        .ProductGroup.DecimalsNumber
                    : 2;

                Entity.InvoiceMeasureUnitId = result.MeasureUnitId;
                // The catalogue's quantity is rounded to the product group's decimals.
                // _onInvoiceQuantityChanged runs without the zero check, so it goes straight to
                // converting the main and alternative quantities from it.
                Entity.InvoiceQuantity = Math.Round(result.CurrentQuantity, decimalsNumber);
                _onInvoiceQuantityChanged();
            }

            // Set through the property, so the main price follows for the same row value and the
            // alternative cache is cleared.
            InvoiceValuePerUnit = result.CurrentPrice;

            NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            NotifyPropertyChanged(nameof(InvoiceQuantity));
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }

        #endregion
    }
}
