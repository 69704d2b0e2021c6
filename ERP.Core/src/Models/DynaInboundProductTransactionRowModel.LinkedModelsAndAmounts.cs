/*
 * Exposes a product transaction row's derived display values: related models loaded on demand,
 * supplier-lot stock, invoice amounts after discounts, and formatted prices and discounts. Most
 * related objects are read through a short-lived database context opened inside the getter and
 * cached in a backing field, so the first read costs a query and later reads reuse the field.
 * Amount and ExchangedAmount run the same chain of percentage discounts, row then document then
 * payment method, and both store their result in the shared _amount field. The supplier-lot stock
 * stays cached until RefreshSupplierLotConsumedQuantity clears it.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Propriétés

        /// <summary>
        /// Stock left in this row's supplier lot for this product: undeleted inbound and
        /// transformation rows other than this one, minus undeleted outbound rows. For example,
        /// other inbound rows of 50 and 30 and an outbound row of 20 give 60. The getter never
        /// returns null despite the nullable type.
        /// </summary>
        public KeyValuePair<string, decimal>? SupplierLotAvailableStock
        {
            get
            {
                if (_supplierLotAvailableStock == null)
                {
                    // With no supplier lot, an empty key and zero are returned without being
                    // cached, so the next read checks again.
                    if (string.IsNullOrEmpty(Entity.SupplierLot))
                        return new KeyValuePair<string, decimal>("", decimal.Zero);
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productTransactionRows = db.ProductTransactionRows.Where(x => x.SupplierLot == Entity.SupplierLot && x.ProductId == Entity.ProductId && !x.IsDeleted);
                        // Excluding this row's own id keeps its quantity out of the inbound total;
                        // DefaultIfEmpty makes an empty set sum to zero instead of failing.
                        var totalQuantity = productTransactionRows.Where(x => (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId || x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId) && x.Id != Entity.Id).Select(x => x.MainQuantity).DefaultIfEmpty(decimal.Zero).Sum();
                        // Outbound rows are not filtered by id, so this row counts here if it
                        // belongs to an outbound transaction.
                        totalQuantity -= productTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId).Select(x => x.MainQuantity).DefaultIfEmpty(decimal.Zero).Sum();
                        _supplierLotAvailableStock = new KeyValuePair<string, decimal>(Entity.SupplierLot, totalQuantity);
                    }
                }
                return _supplierLotAvailableStock.Value;
            }
        }

        /// <summary>
        /// Clearing the cache makes the next read of SupplierLotAvailableStock query the database
        /// again; call it after quantities or the lot change.
        /// </summary>
        public void RefreshSupplierLotConsumedQuantity()
        {
            _supplierLotAvailableStock = null;
        }

        /// <summary>
        /// The production order row's order is tried first; otherwise the order is reached through
        /// the purchase order row's production order row, else an empty string.
        /// </summary>
        public string CustomerReference
        {
            get
            {
                if (ProductionOrderRow?.Order != null)
                    return ProductionOrderRow.Order.CustomerReference;
                if (PurchaseOrderRow?.ProductionOrderRow?.Order != null)
                    return PurchaseOrderRow.ProductionOrderRow.Order.CustomerReference;
                return string.Empty;
            }
        }

        /// <summary>
        /// A new context is opened on every read, even when the row is already cached. When no row
        /// matches, the field stays null and the query runs again on the next read.
        /// </summary>
        public ProductTransactionRow LinkedProductTransactionRow
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_linkedProductTransactionRow == null)
                        _linkedProductTransactionRow = db.ProductTransactionRows.Where((x => x.Id == this.Entity.LinkedProductTransactionRowId))
                                                                                .Include("ProductTransaction.Supplier")
                                                                                .Include("PurchaseOrderRow.PurchaseOrder")
                                                                                .FirstOrDefault();

                    return _linkedProductTransactionRow;
                }
            }
        }

        public DynaInboundProductTransactionModel DynaInboundProductTransactionModel
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_dynaInboundProductTransactionModel == null)
                        _dynaInboundProductTransactionModel = new DynaInboundProductTransactionModel(db.ProductTransactions.AsNoTracking().Where((x => x.Id == Entity.ProductTransactionId)).FirstOrDefault());

                    return _dynaInboundProductTransactionModel;
                }
            }
        }

        public DynaInboundProductTransactionRowModel DynaInboundLinkedProductTransactionRowModel
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_dynaInboundLinkedProductTransactionRowModel == null)
                        _dynaInboundLinkedProductTransactionRowModel = new DynaInboundProductTransactionRowModel(db.ProductTransactionRows.Where((x => x.Id == this.Entity.LinkedProductTransactionRowId)).FirstOrDefault());
                }
                return _dynaInboundLinkedProductTransactionRowModel;
            }
        }

        public List<DynaInboundProductTransactionRowPalletModel> DynaInboundProductTransactionRowPalletModels
        {
            get
            {
                if (_dynaInboundProductTransactionRowPalletModels == null)
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query before Select, so the pallet models are built in
                        // memory from undeleted pallet rows with their Pallet loaded.
                        _dynaInboundProductTransactionRowPalletModels = new List<DynaInboundProductTransactionRowPalletModel>(db.ProductTransactionRowPallets.Include("Pallet")
                                    .Where((x => x.ProductTransactionRowId == this.Entity.Id && !x.IsDeleted)).ToList()
                                    .Select(x => new DynaInboundProductTransactionRowPalletModel(x)).ToList());
                    }
                }
                return _dynaInboundProductTransactionRowPalletModels;
            }
        }

        public ProductionOrderRowModel ProductionOrderRowModel
        {
            get
            {
                // The model is created only once ProductionOrderRow is set, and is not rebuilt if
                // that row later changes.
                if (ProductionOrderRow != null && _productionOrderRowModel == null)
                    _productionOrderRowModel = new ProductionOrderRowModel(ProductionOrderRow);
                return _productionOrderRowModel;
            }
        }

        public PurchaseOrderRowModel PurchaseOrderRowModel
        {
            get
            {
                if (PurchaseOrderRow != null && _purchaseOrderRowModel == null)
                    _purchaseOrderRowModel = new PurchaseOrderRowModel(PurchaseOrderRow);
                return _purchaseOrderRowModel;
            }
        }

        /// <summary>
        /// Net invoice value of the row: quantity times the unit price less the per-unit discount,
        /// then each set percentage discount applied in turn to the running total, the fixed
        /// DiscountAmount taken off, and the result rounded to two decimals.
        /// </summary>
        public decimal Amount
        {
            get
            {
                // Divisor that turns the discount fields into percentages of the running total.
                var quantity = 100;
                // A missing or zero quantity or unit price gives zero before any discount is
                // looked at.
                if (Entity.InvoiceQuantity.IsNullOrZero() || Entity.InvoiceValuePerUnit.IsNullOrZero())
                    return decimal.Zero;
                decimal? unitValue;
                // Example: quantity 10 at 12 with a per-unit discount of 2 gives 100.
                var discountedValue = Entity.InvoiceQuantity * (Entity.InvoiceValuePerUnit - (Entity.ValuePerUnitDiscount ?? 0));
                var totalValue = discountedValue;
                // Each percentage compounds on what the previous step left: 100 with Discount1 10
                // gives 90, then Discount2 5 gives 85.5, a total of 14.5% off rather than 15%.
                if (!Entity.Discount1.IsNullOrZero())
                {
                    unitValue = discountedValue / quantity;
                    var quantityValue = unitValue * Entity.Discount1 ?? 0;
                    totalValue = discountedValue - quantityValue;
                }
                if (!Entity.Discount2.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.Discount2 ?? 0;
                    totalValue = totalValue - quantityValue;
                }
                totalValue -= Entity.DiscountAmount ?? 0;
                // When a document Discount1 is set, it is computed from the value left after
                // DiscountAmount is taken off.
                if (!Entity.ProductTransaction.Discount1.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.ProductTransaction.Discount1;
                    totalValue = totalValue - quantityValue;
                }
                if (!Entity.ProductTransaction.Discount2.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.ProductTransaction.Discount2;
                    totalValue -= quantityValue;
                }
                // Payment-method discounts apply last, on the total after every document discount.
                if (!Entity.ProductTransaction.PaymentMethodId.IsNullOrZero())
                {
                    var paymentMethod = Entity.ProductTransaction.PaymentMethod;
                    if (paymentMethod == null)
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // When the navigation property is not loaded, the payment method is
                            // read by id; First throws if no such row exists.
                            paymentMethod = db.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId.Value);
                        }
                    }

                    if (paymentMethod.Discount1 != decimal.Zero)
                    {
                        unitValue = totalValue / quantity;
                        var quantityValue = unitValue * paymentMethod.Discount1;
                        totalValue -= quantityValue;
                    }
                    if (paymentMethod.Discount2 != decimal.Zero)
                    {
                        unitValue = totalValue / quantity;
                        var quantityValue = unitValue * paymentMethod.Discount2;
                        totalValue -= quantityValue;
                    }
                }

                // Math.Round with no mode rounds a midpoint to the even digit, so 2.345 becomes
                // 2.34.
                totalValue = Math.Round(totalValue.Value, 2);
                // The result is written to _amount, which ExchangedAmount also writes, so the
                // field holds whichever of the two was read last.
                _amount = totalValue.Value;
                return _amount;
            }
        }

        /// <summary>
        /// Same discount chain as Amount, started from the exchanged unit price and without
        /// subtracting a per-unit discount first; the fixed DiscountAmount is subtracted as is.
        /// </summary>
        public decimal ExchangedAmount
        {
            get
            {
                var quantity = 100;
                // Returns zero when the quantity or the exchanged unit price is missing or zero.
                if (Entity.InvoiceQuantity.IsNullOrZero() || Entity.ExchangedInvoiceValuePerUnit.IsNullOrZero())
                    return decimal.Zero;
                decimal? unitValue;
                var totalValue = Entity.InvoiceQuantity * Entity.ExchangedInvoiceValuePerUnit;
                if (!Entity.Discount1.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.Discount1;
                    totalValue = totalValue - quantityValue;
                }
                if (!Entity.Discount2.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.Discount2 ?? 0;
                    totalValue = totalValue - quantityValue;
                }
                totalValue -= Entity.DiscountAmount ?? 0;
                if (!Entity.ProductTransaction.Discount1.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.ProductTransaction.Discount1;
                    totalValue = totalValue - quantityValue;
                }
                if (!Entity.ProductTransaction.Discount2.IsNullOrZero())
                {
                    unitValue = totalValue / quantity;
                    var quantityValue = unitValue * Entity.ProductTransaction.Discount2;
                    totalValue -= quantityValue;
                }
                if (!Entity.ProductTransaction.PaymentMethodId.IsNullOrZero())
                {
                    var paymentMethod = Entity.ProductTransaction.PaymentMethod;
                    if (paymentMethod == null)
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            paymentMethod = db.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId.Value);
                        }
                    }

                    if (paymentMethod.Discount1 != decimal.Zero)
                    {
                        unitValue = totalValue / quantity;
                        var quantityValue = unitValue * paymentMethod.Discount1;
                        totalValue -= quantityValue;
                    }
                    if (paymentMethod.Discount2 != decimal.Zero)
                    {
                        unitValue = totalValue / quantity;
                        var quantityValue = unitValue * paymentMethod.Discount2;
                        totalValue -= quantityValue;
                    }
                }

                totalValue = Math.Round(totalValue.Value, 2);
                _amount = totalValue.Value;
                return _amount;
            }
        }

        /// <summary>
        /// Unit price as text. When the integer setting is non-zero the price is multiplied by it
        /// first: a setting of 1000 and a price of 0.0125 show 12.5 with the configured decimals.
        /// </summary>
        public string InvoiceValuePerUnitString
        {
            get
            {
                var proportionalizedValuePerUnitValue = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                if (MathExtensions.IsNullOrZero(proportionalizedValuePerUnitValue) == false)
                {
                    // The N format uses the current culture's group and decimal separators, and a
                    // null price formats as an empty string.
                    return string.Format("{0:N" + DefaultParsedPriceDecimalsNumber + "}", Entity.InvoiceValuePerUnit * (decimal)(proportionalizedValuePerUnitValue));
                }
                return string.Format("{0:N" + DefaultParsedPriceDecimalsNumber + "}", Entity.InvoiceValuePerUnit);
            }
        }

        /// <summary>
        /// Works like InvoiceValuePerUnitString on the exchanged price, but takes its decimal count
        /// from ParsedPriceDecimalsNumber.
        /// </summary>
        public string ExchangedInvoiceValuePerUnitString
        {
            get
            {
                var proportionalizedValuePerUnitValue = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                if (MathExtensions.IsNullOrZero(proportionalizedValuePerUnitValue) == false)
                {
                    return string.Format("{0:N" + ParsedPriceDecimalsNumber + "}", Entity.ExchangedInvoiceValuePerUnit * (decimal)(proportionalizedValuePerUnitValue));
                }
                return string.Format("{0:N" + ParsedPriceDecimalsNumber + "}", Entity.ExchangedInvoiceValuePerUnit);
            }
        }

        /// <summary>
        /// Formats ValuePerUnit with the same scaling setting and ParsedPriceDecimalsNumber
        /// decimals.
        /// </summary>
        public string ValuePerUnitString
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var proportionalizedValuePerUnitValue = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                    if (MathExtensions.IsNullOrZero(proportionalizedValuePerUnitValue) == false)
                    {
                        return string.Format("{0:N" + ParsedPriceDecimalsNumber + "}", Entity.ValuePerUnit * (decimal)(proportionalizedValuePerUnitValue));
                    }
                    return string.Format("{0:N" + ParsedPriceDecimalsNumber + "}", Entity.ValuePerUnit);
                }
            }
        }

        /// <summary>
        /// Shows both row discounts as percentages, such as 10.00% + 5.00%.
        /// </summary>
        public string DiscountString
        {
            get
            {
                // Only two values equal to zero hide the text; a null does not compare equal to
                // zero, so null with zero still formats, the null part shown empty.
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0)
                    return "";
                return string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
            }
        }

        #endregion
    }
}
