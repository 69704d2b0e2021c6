/*
 * Wraps a product transaction row entity and keeps its quantities, unit prices and invoice fields
 * consistent across a main and an alternative measure unit. Setting a purchase order or production
 * order row reference loads that row from the database and then sets ProductId, which fills
 * product fields only while the row has no product yet. Quantity and measure unit setters convert
 * between the two units with MeasureUnitModel.ConvertTo, rounded to the product group's decimals,
 * and price setters derive the other unit's price from the ratio of the two quantities. Most
 * setters first note whether the invoice fields matched the main or alternative values and keep
 * them following only in that case, skipping it when the parent's transaction type is a treatment
 * transformation. Each lookup opens its own short-lived database container and reads without
 * change tracking. The parent ProductTransactionModel must be set before these setters run,
 * because they read its transaction type.
 */
#region Using

using ERP.Database;
using ERP.Domain;
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

#endregion Using

namespace ERP.Core.Models
{
    public class DynaProductTransactionRowChildModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Property

        /// <summary>
        /// Cached alternative unit price. The ValuePerUnit and AlternativeValuePerUnit setters
        /// write it directly, and the getter fills it lazily while it is null.
        /// </summary>
        private decimal? _alternativeValuePerUnit;

        /// <summary>
        /// Filled on the first read of IsToolOrStereo and kept after that; nothing in this class
        /// clears it, so a later product change does not refresh it.
        /// </summary>
        private bool? _isToolOrStereo;

        public ProductGroup ProductGroup
        {
            get
            {
                // A row without a product has no group; otherwise the product and its group are
                // queried again on every read.
                if (Entity.ProductId.IsNullOrZero()) return null;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault().ProductGroup;
                }
            }
        }

        public int DecimalsNumber
        {
            get
            {
                // Rows without a product default to 2 decimals; the setters below repeat this same
                // expression inline for their rounding.
                if (Entity.ProductId.IsNullOrZero()) return 2;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;
                }
            }
        }

        /// <summary>
        /// Backing store for the parent transaction model; the setters reach the transaction type
        /// through it.
        /// </summary>
        private DynaProductTransactionChildModel _productTransactionModel { get; set; }

        public DynaProductTransactionChildModel ProductTransactionModel
        {
            get => _productTransactionModel;
            set { _productTransactionModel = value; NotifyPropertyChanged(nameof(ProductTransactionModel)); }
        }

        /// <summary>
        /// True when there is no invoice unit, when the invoice unit matches neither row unit, or
        /// when no invoice quantity is set; otherwise the invoice quantity must equal the quantity
        /// in the matching unit. The main unit is tested first, so when both units are the same the
        /// comparison is with MainQuantity. Example: invoice unit equals the alternative unit with
        /// AlternativeQuantity 40; InvoiceQuantity 40 gives true, 35 gives false.
        /// </summary>
        public bool IsInvoiceQuantityAligned => Entity.InvoiceMeasureUnitId is int m
                                               ? m == Entity.MainMeasureUnitId
                                                 ? Entity.InvoiceQuantity is null
                                                   ? true
                                                   : Entity.InvoiceQuantity == Entity.MainQuantity
                                                 : m == Entity.AlternativeMeasureUnitId
                                                   ? Entity.InvoiceQuantity is null
                                                     ? true
                                                     : Entity.InvoiceQuantity == Entity.AlternativeQuantity
                                                   : true
                                               : true;

        /// <summary>
        /// Same rule for prices. The alternative side is compared through the
        /// AlternativeValuePerUnit property, so reading this can trigger that property's lazy
        /// computation.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned => Entity.InvoiceMeasureUnitId is int m
                                               ? m == Entity.MainMeasureUnitId
                                                 ? Entity.InvoiceValuePerUnit is null
                                                   ? true
                                                   : Entity.InvoiceValuePerUnit == Entity.ValuePerUnit
                                                 : m == Entity.AlternativeMeasureUnitId
                                                   ? Entity.InvoiceValuePerUnit is null
                                                     ? true
                                                     : Entity.InvoiceValuePerUnit == AlternativeValuePerUnit
                                                   : true
                                               : true;

        public int? PurchaseOrderRowId
        {
            get => Entity.PurchaseOrderRowId;
            set
            {
                // The id is stored before the lookup, so clearing it (null or zero) just records
                // the change and copies nothing.
                Entity.PurchaseOrderRowId = value;

                if (!Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First() throws when no purchase order row has this id. Supplier and
                        // product group are loaded with it for the header copy below.
                        var purchaseOrderRow = container.PurchaseOrderRows.Include("PurchaseOrder.Supplier").Include("Product.ProductGroup").Where(x => x.Id == Entity.PurchaseOrderRowId).AsNoTracking().First();

                        // The production order link is carried over only when the transaction type
                        // references production orders.
                        if (ProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference) Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;

                        // Goes through the ProductId setter, which fills product fields only if
                        // the row has no product yet; the purchase order values assigned next
                        // overwrite several of those fields either way.
                        ProductId = purchaseOrderRow.ProductId;
                        Entity.CertificationId = purchaseOrderRow.CertificationId;
                        Entity.Description1 = purchaseOrderRow.Description1;
                        Entity.Description2 = purchaseOrderRow.Description2;
                        Entity.Description3 = purchaseOrderRow.Description3;
                        Entity.Dimension1 = purchaseOrderRow.Dimension1;
                        Entity.Dimension2 = purchaseOrderRow.Dimension2;
                        Entity.Dimension3 = purchaseOrderRow.Dimension3;
                        // Units, quantities and prices are written to the entity directly,
                        // bypassing the conversion setters, so nothing is recomputed and no change
                        // notification is raised for them.
                        Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                        Entity.MainQuantity = purchaseOrderRow.MainQuantity;
                        Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                        Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                        Entity.AlternativeQuantity = purchaseOrderRow.AlternativeQuantity;
                        Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                        Entity.InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;
                        Entity.InvoiceQuantity = purchaseOrderRow.InvoiceQuantity;
                        Entity.Discount1 = purchaseOrderRow.Discount1;
                        Entity.Discount2 = purchaseOrderRow.Discount2;

                        // Header terms (carriage, transport, payment, deadline, currency, agent,
                        // exchange rate, discounts) are copied from the purchase order only while
                        // no non-deleted row of the transaction carries a purchase order row
                        // reference.
                        if (!Entity.ProductTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId != null && x.IsDeleted != true))
                        {
                            Entity.ProductTransaction.CarriageTypeId = purchaseOrderRow.PurchaseOrder.CarriageTypeId;
                            Entity.ProductTransaction.TransportTypeId = purchaseOrderRow.PurchaseOrder.TransportTypeId;
                            Entity.ProductTransaction.PaymentMethodId = purchaseOrderRow.PurchaseOrder.PaymentMethodId;
                            Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
                            Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
                            Entity.ProductTransaction.SalesAgentId = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
                            Entity.ProductTransaction.ExchangeRateValue = purchaseOrderRow.PurchaseOrder.ExchangeRateValue;
                            Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
                            Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
                        }
                    }
                }
                // Only PurchaseOrderRowId is announced, although many entity fields may have
                // changed above.
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
            }
        }

        public int? ProductionOrderRowId
        {
            get => Entity.ProductionOrderRowId;
            set
            {
                Entity.ProductionOrderRowId = value;

                if (!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First() throws when the production order row does not exist.
                        var productionOrderRow = container.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();
                        // As with purchase orders, this fills product data only when the row has
                        // no product yet.
                        ProductId = productionOrderRow.ProductId;

                        Entity.Discount1 = productionOrderRow.Discount1;
                        Entity.Discount2 = productionOrderRow.Discount2;
                    }
                }

                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                // Write-once guard: once the row has a non-zero product, any further assignment,
                // even of the same id, is ignored and nothing is notified.
                if (!Entity.ProductId.IsNullOrZero()) return;

                Entity.ProductId = value;

                if (!Entity.ProductId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First() throws for an unknown product id.
                        var product = container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First();

                        Entity.ProductCategoryId = product.ProductCategoryId;
                        Entity.CertificationId = product.CertificationId;
                        Entity.Description1 = product.Description1;
                        Entity.Description2 = product.Description2;
                        Entity.Description3 = product.Description3;
                        // Missing product dimensions and grammage are stored as 0 on the row.
                        Entity.Dimension1 = product.Dimension1 ?? 0;
                        Entity.Dimension2 = product.Dimension2 ?? 0;
                        Entity.Dimension3 = product.Dimension3 ?? 0;
                        Entity.Grammage = product.Grammage ?? 0;
                        Entity.MainMeasureUnitId = product.MainMeasureUnitId;
                        Entity.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                        Entity.VatId = product.VatId;
                        Entity.ConaiId = product.ConaiId;
                        Entity.ConaiWeight = product.ConaiWeight;
                        // Default invoice settings. If main and alternative units are equal, the
                        // invoice uses that unit with zero quantity and price; otherwise all three
                        // invoice fields become null. Example: main 5, alternative 5 gives invoice
                        // unit 5, quantity 0, price 0; main 5, alternative 7 gives null
                        // everywhere.
                        if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                        {
                            Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId != Entity.AlternativeMeasureUnitId ? null : (int?)Entity.MainMeasureUnitId;
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId is null ? null : (decimal?)0;
                            Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId is null ? null : (decimal?)0;
                        }
                    }
                }
                // Only ProductId is announced, although the lookup above may have changed many
                // entity fields.
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                Entity.MainMeasureUnitId = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Decimal places for rounding the converted quantity: 2 without a product,
                    // otherwise the product group's setting.
                    var decimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                    // Recomputes the alternative quantity from the main quantity, converting from
                    // the new main unit into the alternative unit.
                    Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo
                     (Entity.ProductId,
                      Entity.MainMeasureUnitId,
                      Entity.AlternativeMeasureUnitId,
                      Entity.Dimension1,
                      Entity.Dimension2,
                      Entity.Grammage ?? 0,
                      Entity.MainQuantity,
                      decimal.Zero), decimalsNumber);
                }

                // Goes through the AlternativeValuePerUnit setter, which turns the derived
                // alternative price back into ValuePerUnit and may update the invoice price.
                // Example: MainQuantity 10, ValuePerUnit 2, AlternativeQuantity 4 gives an
                // alternative price of 5, and the setter then gives 5 × 4 / 10 = 2 again. A zero
                // alternative quantity gives price 0.
                AlternativeValuePerUnit = Entity.AlternativeQuantity == decimal.Zero ? 0 : decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7);

                if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    // Equal units make the invoice mirror the main values.
                    if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                        Entity.InvoiceQuantity = Entity.MainQuantity;
                        Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                    }
                    else if (Entity.MainMeasureUnitId != Entity.AlternativeMeasureUnitId)
                    {
                        // With different units, the invoice follows only when it is in the
                        // alternative unit; an invoice in the main unit is left as it is.
                        if (Entity.AlternativeMeasureUnitId == Entity.InvoiceMeasureUnitId)
                        {
                            Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                            Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                        }
                    }
                }

                // The invoice quantity and price can change above, but only the invoice unit is
                // announced.
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        public int AlternativeMeasureUnitId
        {
            get => Entity.AlternativeMeasureUnitId;
            set
            {
                Entity.AlternativeMeasureUnitId = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same decimal rule as for the main unit change.
                    var decimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                    // Mirror of the main unit setter: the main quantity is recomputed from the
                    // alternative quantity, converting from the alternative unit into the main
                    // unit.
                    Entity.MainQuantity =
                        Math.Round(MeasureUnitModel.ConvertTo
                     (Entity.ProductId,
                      Entity.AlternativeMeasureUnitId,
                      Entity.MainMeasureUnitId,
                      Entity.Dimension1,
                      Entity.Dimension2,
                      Entity.Grammage ?? 0,
                      Entity.AlternativeQuantity,
                      decimal.Zero), decimalsNumber);
                }

                // Main price comes from the alternative price times the quantity ratio, rounded to
                // 7 places, or 0 when MainQuantity is 0. Example: alternative price 5,
                // AlternativeQuantity 4, MainQuantity 10 gives 2. The alternative price is read
                // through its getter, so a cached value is used as it stands.
                Entity.ValuePerUnit = Entity.MainQuantity == decimal.Zero ? 0 : decimal.Round((AlternativeValuePerUnit ?? 0) * Entity.AlternativeQuantity / Entity.MainQuantity, 7);

                if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                        Entity.InvoiceQuantity = Entity.MainQuantity;
                        Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                    }
                    else if (Entity.MainMeasureUnitId != Entity.AlternativeMeasureUnitId)
                    {
                        // With different units, the invoice follows only when it is in the main
                        // unit.
                        if (Entity.MainMeasureUnitId == Entity.InvoiceMeasureUnitId)
                        {
                            Entity.InvoiceQuantity = Entity.MainQuantity;
                            Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(ValuePerUnit));
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        public int? InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                // This setter does not check the transaction type, unlike the unit and quantity
                // setters.
                Entity.InvoiceMeasureUnitId = value;

                // The alternative unit is tested first, so when both row units are the same the
                // invoice copies the alternative values. A null unit or one matching neither
                // leaves the invoice quantity and price unchanged.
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
            }
        }

        public decimal MainQuantity
        {
            get => Entity.MainQuantity;
            set
            {
                // Alignment is captured before the change, so the invoice quantity follows only if
                // it matched before. Example: invoice in the main unit at 10 with MainQuantity 10;
                // setting 12 moves the invoice to 12, but an invoice quantity of 9 would stay 9.
                var commercialAgreement = IsInvoiceQuantityAligned;

                Entity.MainQuantity = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var decimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                    // Prices are not touched here; the cached alternative price keeps the value
                    // computed for the old quantities.
                    Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo
                        (Entity.ProductId,
                         Entity.MainMeasureUnitId,
                         Entity.AlternativeMeasureUnitId,
                         Entity.Dimension1,
                         Entity.Dimension2,
                         Entity.Grammage ?? 0,
                         Entity.MainQuantity,
                         0), decimalsNumber);
                }

                if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    if (commercialAgreement)
                    {
                        if (Entity.InvoiceMeasureUnitId is not null)
                        {
                            // Any invoice unit other than the main unit takes AlternativeQuantity,
                            // including a unit that matches neither, since alignment is true in
                            // that case.
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId ? Entity.MainQuantity : Entity.AlternativeQuantity;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        public decimal AlternativeQuantity
        {
            get => Entity.AlternativeQuantity;
            set
            {
                // Mirror of MainQuantity: alignment is captured before the change and the main
                // quantity is derived from the alternative one.
                var commercialAgreement = IsInvoiceQuantityAligned;

                Entity.AlternativeQuantity = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var decimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                    Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo
                        (Entity.ProductId,
                         Entity.AlternativeMeasureUnitId,
                         Entity.MainMeasureUnitId,
                         Entity.Dimension1,
                         Entity.Dimension2,
                         Entity.Grammage ?? 0,
                         Entity.AlternativeQuantity,
                         0), decimalsNumber);
                }

                if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    if (commercialAgreement)
                    {
                        if (Entity.InvoiceMeasureUnitId is not null)
                        {
                            // Same choice of source quantity as in MainQuantity, made after both
                            // quantities have been updated.
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId ? Entity.MainQuantity : Entity.AlternativeQuantity;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        public decimal? ValuePerUnit
        {
            get => Entity.ValuePerUnit;
            set
            {
                // Price alignment is captured before ValuePerUnit changes, so an invoice price
                // edited by hand is not overwritten.
                var commercialAgreement = IsInvoiceValuePerUnitAligned;

                Entity.ValuePerUnit = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var priceDecimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.PriceDecimalsNumber;

                    // Writes the cache directly rather than through the AlternativeValuePerUnit
                    // setter, which would recompute ValuePerUnit again. With a zero alternative
                    // quantity it copies the price when both units are equal and uses 0 otherwise.
                    // Example: ValuePerUnit 3, MainQuantity 10, AlternativeQuantity 6 gives 5.
                    _alternativeValuePerUnit = Entity.AlternativeQuantity == decimal.Zero
                                             ? Entity.AlternativeMeasureUnitId == Entity.MainMeasureUnitId
                                               ? Entity.ValuePerUnit
                                               : decimal.Zero
                                             : decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7);
                }

                if (!ProductTransactionModel.TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    if (commercialAgreement)
                    {
                        if (Entity.InvoiceMeasureUnitId is not null)
                        {
                            // A non-main invoice unit takes the alternative price, read back from
                            // the cache just written.
                            Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId
                                                       ? Entity.ValuePerUnit
                                                       : AlternativeValuePerUnit;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(ValuePerUnit));
                NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
            }
        }

        public decimal? AlternativeValuePerUnit
        {
            get
            {
                // Lazy fill when the cache is empty. The three checks run in order, so when main
                // and alternative units are equal and the invoice uses that unit, the last one
                // wins and the invoice price is used. An invoice unit matching neither leaves the
                // cache null, so the next read tries again.
                if (!_alternativeValuePerUnit.HasValue)
                {
                    // No invoice unit: derived from the main price and the quantity ratio,
                    // unrounded unlike in the setters. Example: ValuePerUnit 3, MainQuantity 10,
                    // AlternativeQuantity 6 gives 5.
                    if (Entity.InvoiceMeasureUnitId.IsNullOrZero()) _alternativeValuePerUnit = Entity.AlternativeQuantity == decimal.Zero ? decimal.Zero : (Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity;

                    if (!Entity.InvoiceMeasureUnitId.IsNullOrZero() && Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId) _alternativeValuePerUnit = Entity.AlternativeQuantity == decimal.Zero ? decimal.Zero : (Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity;

                    // An invoice in the alternative unit supplies the price directly.
                    if (!Entity.InvoiceMeasureUnitId.IsNullOrZero() && Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId) _alternativeValuePerUnit = Entity.InvoiceValuePerUnit;
                }

                return _alternativeValuePerUnit;
            }
            set
            {
                var commercialAgreement = IsInvoiceValuePerUnitAligned;

                // When the assigned value is null, the getter used on the next line computes a
                // fresh value lazily.
                _alternativeValuePerUnit = value;

                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var priceDecimalsNumber = Entity.ProductId.IsNullOrZero() ? 2 : container.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.PriceDecimalsNumber;

                    // Example: alternative price 5, AlternativeQuantity 6, MainQuantity 10 gives
                    // ValuePerUnit 3; a zero main quantity gives 0.
                    Entity.ValuePerUnit = Entity.MainQuantity == decimal.Zero ? decimal.Zero : decimal.Round((AlternativeValuePerUnit ?? 0) * Entity.AlternativeQuantity / Entity.MainQuantity, 7);
                }

                // Unlike the other price and quantity setters, this update runs whatever the
                // transaction type is.
                if (commercialAgreement)
                {
                    if (Entity.InvoiceMeasureUnitId is not null)
                    {
                        Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId
                                                   ? Entity.ValuePerUnit
                                                   : AlternativeValuePerUnit;
                    }
                }

                NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
                NotifyPropertyChanged(nameof(ValuePerUnit));
                // Raised on the entity because the invoice price belongs to it and may have been
                // changed above.
                Entity.NotifyPropertyChanged(nameof(Entity.InvoiceValuePerUnit));
            }
        }

        public bool IsUdcHandled
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Without a product or a transaction header the row is not handled.
                    if (!Entity.ProductId.IsNullOrZero() && Entity.ProductTransaction is not null)
                    {
                        var product = container.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                        var deposit = container.Deposits.Where(x => x.Id == Entity.ProductTransaction.DepositId).AsNoTracking().FirstOrDefault();

                        // True only when both the product's group and the transaction's deposit
                        // are flagged; a missing product or deposit gives false. Both are queried
                        // on every read.
                        return product is not null && product.ProductGroup.IsUdcHandled && deposit is not null && deposit.IsUdcHandled;
                    }

                    return false;
                }
            }
        }

        public bool IsToolOrStereo
        {
            get
            {
                if (!_isToolOrStereo.HasValue)
                {
                    // Looked up once for the current product; see the note on the backing field.
                    _isToolOrStereo = ProductModel.IsToolOrStereo(Entity.ProductId);
                }

                return _isToolOrStereo.Value;
            }
        }

        #endregion Property

        #region Constructors

        public DynaProductTransactionRowChildModel(ProductTransactionRow entity, DynaProductTransactionChildModel productTransactionModel) : base(entity)
        {
            // Assigned through the property so a change notification is raised for the parent.
            ProductTransactionModel = productTransactionModel;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Resets amounts and discounts to zero and stamps the creation time with local time. The
        /// values are written to the entity directly except the alternative price, whose setter
        /// also sets ValuePerUnit and may set the invoice price; the two lines after it then set
        /// both invoice fields to zero.
        /// </summary>
        public void InitializeProperties()
        {
            Entity.MainQuantity = decimal.Zero;
            Entity.ValuePerUnit = decimal.Zero;
            Entity.AlternativeQuantity = decimal.Zero;
            AlternativeValuePerUnit = decimal.Zero;
            Entity.InvoiceQuantity = decimal.Zero;
            Entity.InvoiceValuePerUnit = decimal.Zero;
            Entity.CreationDate = DateTime.Now;
            Entity.Discount1 = decimal.Zero;
            Entity.Discount2 = decimal.Zero;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused on later ones.
            if (Validator is null) Validator = new DynaProductTransactionRowChildValidator();
            return base.Validate();
        }

        #endregion Methods
    }
}
