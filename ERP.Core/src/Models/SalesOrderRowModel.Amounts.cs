/*
 * Computes the money and weight figures of a sales order row: the discounted net amount, the gross
 * amount, the charge total, the estimate material cost, value added (total, per unit, percent and
 * per square metre) and the Conai amount and quantity. Instance properties read the wrapped
 * Entity, and most open their own ErpDatabaseContainer, so each read queries the database again.
 * The static GetAmount and GetConfirmationPrice work on a bare SalesOrderRow with a context the
 * caller supplies. Percentage discounts are chained, each applied to the result of the previous
 * one, and the value-added figures start from Amount or GrossAmount, as a setting chooses.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns an empty string only when both row discounts are zero. Otherwise it shows both
        /// with two decimals in the current culture, so 10 and 0 give "10.00% + 0.00%".
        /// </summary>
        public string RowDiscountString
        {
            get
            {
                if (Entity.RowDiscount1 == decimal.Zero && Entity.RowDiscount2 == decimal.Zero)
                {
                    return "";
                }

                return $"{Entity.RowDiscount1:N2}% + {Entity.RowDiscount2:N2}%";
            }
        }

        /// <summary>
        /// Applies the discounts in a fixed order, each one to the result of the step before: row
        /// discounts, then Discount1 and Discount2, then the payment method's two discounts. For
        /// example, quantity 10, price 12 and price discount 2 give 100; a row discount of 10 gives
        /// 90, a second row discount of 5 gives 85.5, and Discount1 10 gives 76.95. Two chained
        /// discounts of 10% and 5% therefore take 14.5% off, not 15%.
        /// </summary>
        public decimal Amount
        {
            get
            {
                var amount = DivideQuantity * (ConfirmationPrice - Entity.PriceDiscount);
                var priceFateAmount = amount;

                if (Entity.RowDiscount1 != decimal.Zero)
                {
                    priceFateAmount = amount - (amount / 100 * Entity.RowDiscount1);
                }

                if (Entity.RowDiscount2 != decimal.Zero)
                {
                    priceFateAmount -= (priceFateAmount / 100 * Entity.RowDiscount2);
                }

                var totalAmount = priceFateAmount;

                if (Entity.Discount1 != decimal.Zero)
                {
                    totalAmount = priceFateAmount - (priceFateAmount / 100 * Entity.Discount1);
                }

                if (Entity.Discount2 != decimal.Zero)
                {
                    totalAmount -= (totalAmount / 100 * Entity.Discount2);
                }

                // The payment method is loaded in a new context on every read, and First throws
                // when no payment method has that id.
                if (!MathExtensions.IsNullOrZero(Entity.PaymentMethodId))
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    var pm = dbContext.PaymentMethods.First(x => x.Id == Entity.PaymentMethodId);
                    if (pm.Discount1 != decimal.Zero)
                    {
                        totalAmount = (totalAmount - (totalAmount / 100 * pm.Discount1));
                    }

                    if (pm.Discount2 != decimal.Zero)
                    {
                        totalAmount = totalAmount - (totalAmount / 100 * pm.Discount2);
                    }
                }

                // A null anywhere in the chain ends here as 0. The rounded value is stored in
                // _amount and then returned.
                totalAmount = Math.Round(totalAmount.GetValueOrDefault(), 2);
                _amount = totalAmount.GetValueOrDefault();
                return _amount;
            }
        }

        /// <summary>
        /// Unlike GetAmount with getGross, this leaves out PriceDiscount, applies no percentage and
        /// does not round.
        /// </summary>
        public decimal GrossAmount
        {
            get
            {
                return DivideQuantity * ConfirmationPrice;
            }
        }

        /// <summary>
        /// Static version of Amount for a bare entity, which returns null for a null row. With
        /// getGross it stops after the price discount and returns that value rounded to two
        /// decimals. Row discounts are checked with IsNullOrZero, and the payment method discounts
        /// are read through the PaymentMethod navigation rather than a query, so that property must
        /// be loaded or lazily loadable.
        /// </summary>
        public static decimal? GetAmount(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext, bool getGross = false)
        {
            if (salesOrderRow == null)
            {
                return null;
            }

            // A non-zero Division takes that percentage off the quantity: quantity 200 with
            // Division 25 gives 200 - 50 = 150.
            var divideQuantity = MathExtensions.IsNullOrZero(salesOrderRow.Division) ? salesOrderRow.Quantity : salesOrderRow.Quantity - (salesOrderRow.Quantity * (decimal)salesOrderRow.Division / 100);
            // The price comes from GetConfirmationPrice and uses the same context, so it follows
            // the measure-unit rules below.
            var amount = divideQuantity * (GetConfirmationPrice(salesOrderRow, dbContext) - salesOrderRow.PriceDiscount);
            if (getGross)
            {
                return Math.Round(amount.GetValueOrDefault(), 2);
            }
            var priceFateAmount = amount;

            if (!MathExtensions.IsNullOrZero(salesOrderRow.RowDiscount1))
            {
                priceFateAmount = amount - (amount / 100 * salesOrderRow.RowDiscount1);
            }

            if (!MathExtensions.IsNullOrZero(salesOrderRow.RowDiscount2))
            {
                priceFateAmount -= (priceFateAmount / 100 * salesOrderRow.RowDiscount2);
            }

            var totalAmount = priceFateAmount;

            if (salesOrderRow.Discount1 != decimal.Zero)
            {
                totalAmount = priceFateAmount - (priceFateAmount / 100 * salesOrderRow.Discount1);
            }

            if (salesOrderRow.Discount2 != decimal.Zero)
            {
                totalAmount -= (totalAmount / 100 * salesOrderRow.Discount2);
            }

            if (!MathExtensions.IsNullOrZero(salesOrderRow.PaymentMethodId))
            {
                if (salesOrderRow.PaymentMethod.Discount1 != decimal.Zero)
                {
                    totalAmount -= (totalAmount / 100 * salesOrderRow.PaymentMethod.Discount1);
                }

                if (salesOrderRow.PaymentMethod.Discount2 != decimal.Zero)
                {
                    totalAmount -= (totalAmount / 100 * salesOrderRow.PaymentMethod.Discount2);
                }
            }

            return Math.Round(totalAmount.GetValueOrDefault(), 2);
        }

        /// <summary>
        /// Gives the unit price according to the row measure unit's Type. It returns 0 when the
        /// unit is not found, when the quantity is null or zero, or when the type is not 0, 4 or 7.
        /// In each formula the quantity is multiplied in and then divided out, so it cancels; the
        /// zero check keeps that division safe.
        /// </summary>
        public static decimal GetConfirmationPrice(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            var measureUnit = dbContext.MeasureUnits.Where(x => x.Id == salesOrderRow.MeasureUnitId).AsNoTracking().FirstOrDefault();
            if (measureUnit != null && !MathExtensions.IsNullOrZero(salesOrderRow.Quantity))
            {
                switch (measureUnit.Type)
                {
                    case 0:
                        return salesOrderRow.Price;

                    // Price times the value from BomModel.GetM2UnitFromProduct: a value of 0.5
                    // with price 4 gives 2.
                    case 4:
                        return salesOrderRow.Quantity * BomModel.GetM2UnitFromProduct(salesOrderRow.ProductId, dbContext) * salesOrderRow.Price / salesOrderRow.Quantity;

                    case 7:
                        // When a non-deleted BOM exists, its detail's ConaiWeight is used (0 when
                        // the detail is null), even when that weight is zero; the product
                        // fallbacks below then do not apply. For example, weight 150 and price 2
                        // give 150 / 1000 × 2 = 0.3.
                        var boh = dbContext.Boms.Where(x => x.ProductId == salesOrderRow.ProductId && !x.IsDeleted).Include(x => x.BomDetail).FirstOrDefault();
                        if (boh != null)
                        {
                            var conaiWeight = boh.BomDetail != null ? boh.BomDetail.ConaiWeight : decimal.Zero;
                            return salesOrderRow.Quantity * (conaiWeight / 1000) * salesOrderRow.Price / salesOrderRow.Quantity;
                        }
                        // With no BOM, the weight comes from the product's own ConaiWeight or else
                        // from both dimensions and the grammage. If none of these is set, the
                        // weight and the price stay 0. This path reads salesOrderRow.Product, so
                        // the navigation must be available.
                        var weight = decimal.Zero;
                        if (!MathExtensions.IsNullOrZero(salesOrderRow.Product.ConaiWeight))
                        {
                            weight = salesOrderRow.Product.ConaiWeight.Value;
                        }
                        else if (!MathExtensions.IsNullOrZero(salesOrderRow.Product.Dimension1) && !MathExtensions.IsNullOrZero(salesOrderRow.Product.Dimension2) && !MathExtensions.IsNullOrZero(salesOrderRow.Product.Grammage))
                        {
                            // Example: 1000 × 500 / 1000 / 1000 = 0.5, times grammage 300 = 150
                            // grams, as ConaiWeight is given.
                            weight = salesOrderRow.Product.Dimension1.GetValueOrDefault() * salesOrderRow.Product.Dimension2.GetValueOrDefault()
                            / 1000 / 1000 * (decimal)salesOrderRow.Product.Grammage.GetValueOrDefault();
                        }

                        // With the 150 from the comment above and price 2, this gives 150 / 1000 ×
                        // 2 = 0.3.
                        return salesOrderRow.Quantity * weight / 1000 * salesOrderRow.Price / salesOrderRow.Quantity;
                }
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Sums the Amount of each charge model and gives 0 when there are none.
        /// </summary>
        public decimal ChargesAmount
        {
            get
            {
                var amount = default(decimal);
                foreach (var chargeModel in ChargeModels)
                {
                    amount += chargeModel.Amount;
                }

                return amount;
            }
        }

        /// <summary>
        /// Sums the prices of the non-deleted estimate details whose cost code is one of these four
        /// codes, for the row's estimate. It returns 0 when the row has no estimate.
        /// </summary>
        public decimal AmountMAT
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Entity.EstimateId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off, so only the navigations named in Include are loaded
                        // with the query.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        var materials = new List<string>()
                        {
                            CostsEnum.CARTA.ToString(),
                            CostsEnum.CRT.ToString(),
                            CostsEnum.CRTINO.ToString(),
                            CostsEnum.AGGCARTA.ToString()
                        };

                        // DefaultIfEmpty before Sum makes the result 0 instead of failing when no
                        // detail matches.
                        var totalPrice = dbContext.EstimateDetails.Include("EstimateStructureDetail").Include("EstimateStructureDetail.Cost")
                            .Where(x => !x.IsDeleted && materials.Contains(x.EstimateStructureDetail.Cost.Code) && x.EstimateId == Entity.EstimateId).Select(x => x.Price).DefaultIfEmpty().Sum();
                        return totalPrice;
                    }
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Value added of the row, starting from GrossAmount or Amount as the
        /// "Estimates.CalculateVaFromGrossTotal" setting chooses. When the order is locked and the
        /// matching production row has a purchase routing mode, the linked purchase cost is
        /// subtracted. In every other case the result is the amount less the estimate material
        /// prices, or 0 without an estimate.
        /// </summary>
        public decimal AmountVA
        {
            get
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var calculateVaFromGrossTotal = AppSettings.GetValue<bool>("Estimates.CalculateVaFromGrossTotal");
                var amount = calculateVaFromGrossTotal ? GrossAmount : Amount;
                // First throws when the row's order does not exist.
                var salesOrder = dbContext.Orders.Include("ProductionOrderRows").Where(x => x.Id == Entity.SalesOrderId).First();
                if (salesOrder.IsLocked)
                {
                    var productionOrderRow = salesOrder.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow == null)
                    {
                        // A locked order with no non-deleted production row of the same row number
                        // returns -1, not a computed value.
                        return -1M;
                    }
                    if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId
                        || productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                    {
                        // Purchase rows are matched to the first row of the same job, ordered by
                        // JobRowNumber, rather than to this row. First throws when there is none.
                        var firstProductionOrderRow = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.JobNumber == productionOrderRow.JobNumber && !x.IsDeleted).OrderBy(x => x.JobRowNumber).First();
                        // The routing mode chooses the product types that count: the carton and
                        // semifinished types for a carton purchase, or only FinishedGood for a
                        // finished-good purchase.
                        List<int> types = null;
                        if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId)
                        {
                            types = new List<int>()
                            {
                                ProductGroupProductTypes.FoldingCarton,
                                ProductGroupProductTypes.CorrugatedSheet,
                                ProductGroupProductTypes.SemifinishedSheets,
                                ProductGroupProductTypes.SemifinishedPrintedSheets,
                                ProductGroupProductTypes.PairedSemifinished,
                                ProductGroupProductTypes.SemifinishedPieces
                            };
                        }

                        if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                        {
                            types = new List<int>()
                            {
                                ProductGroupProductTypes.FinishedGood,
                            };
                        }

                        var purchaseOrderRow = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == firstProductionOrderRow.Id && types.Contains(x.Product.ProductGroup.Material.ProductTypeId) && !x.IsDeleted).FirstOrDefault();
                        if (purchaseOrderRow != null)
                        {
                            // Subtracts purchase quantity times unit value, where a null unit
                            // value counts as 0. When no purchase row matches, the code goes on to
                            // the estimate path below.
                            return amount - (purchaseOrderRow.MainQuantity * purchaseOrderRow.ValuePerUnit.GetValueOrDefault());
                        }
                    }
                }

                if (!MathExtensions.IsNullOrZero(Entity.EstimateId))
                {
                    // This list has five codes and includes COMM, while AmountMAT and AmountVAUnit
                    // use only the first four.
                    var materials = new List<string>()
                    {
                        CostsEnum.CARTA.ToString(),
                        CostsEnum.CRT.ToString(),
                        CostsEnum.CRTINO.ToString(),
                        CostsEnum.AGGCARTA.ToString(),
                        CostsEnum.COMM.ToString()
                    };

                    var totalPrice = dbContext.EstimateDetails.Include("EstimateStructureDetail").Include("EstimateStructureDetail.Cost")
                        .Where(x => !x.IsDeleted && materials.Contains(x.EstimateStructureDetail.Cost.Code) && x.EstimateId == Entity.EstimateId).Select(x => x.Price).DefaultIfEmpty().Sum();
                    return amount - totalPrice;
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Follows AmountVA but divides the result by OrderedQuantity, or by 1 when that is not
        /// positive. For example, amount 500, a purchase of 20 × 10 and ordered quantity 100 give
        /// (500 - 200) / 100 = 3. A missing production row does not return -1 here; the code goes
        /// on to the estimate path.
        /// </summary>
        public decimal AmountVAUnit
        {
            get
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var calculateVaFromGrossTotal = AppSettings.GetValue<bool>("Estimates.CalculateVaFromGrossTotal");
                var amount = calculateVaFromGrossTotal ? GrossAmount : Amount;
                var salesOrder = dbContext.Orders.Include("ProductionOrderRows").Where(x => x.Id == Entity.SalesOrderId).First();
                if (salesOrder.IsLocked)
                {
                    var productionOrderRow = salesOrder.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow != null)
                    {
                        if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId
                     || productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                        {
                            var firstProductionOrderRow = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.JobNumber == productionOrderRow.JobNumber && !x.IsDeleted).OrderBy(x => x.JobRowNumber).First();
                            List<int> types = null;
                            if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId)
                            {
                                types = new List<int>()
                                {
                                    ProductGroupProductTypes.FoldingCarton,
                                    ProductGroupProductTypes.CorrugatedSheet,
                                    ProductGroupProductTypes.SemifinishedPieces,
                                    ProductGroupProductTypes.SemifinishedPrintedSheets,
                                    ProductGroupProductTypes.SemifinishedSheets,
                                    ProductGroupProductTypes.PairedSemifinished,
                                };
                            }

                            if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                            {
                                types = new List<int>()
                                {
                                    ProductGroupProductTypes.FinishedGood,
                                };
                            }

                            var purchaseOrderRow = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == firstProductionOrderRow.Id && types.Contains(x.Product.ProductGroup.Material.ProductTypeId) && !x.IsDeleted).FirstOrDefault();
                            if (purchaseOrderRow != null)
                            {
                                return (amount - (purchaseOrderRow.MainQuantity * purchaseOrderRow.ValuePerUnit.GetValueOrDefault())) / (OrderedQuantity > decimal.Zero ? OrderedQuantity : decimal.One);
                            }
                        }
                    }
                }

                if (!MathExtensions.IsNullOrZero(Entity.EstimateId))
                {
                    var materials = new List<string>()
                    {
                        CostsEnum.CARTA.ToString(),
                        CostsEnum.CRT.ToString(),
                        CostsEnum.CRTINO.ToString(),
                        CostsEnum.AGGCARTA.ToString()
                    };

                    // Only the four material codes are summed here, without COMM.
                    var totalPrice = dbContext.EstimateDetails.Include("EstimateStructureDetail").Include("EstimateStructureDetail.Cost")
                        .Where(x => !x.IsDeleted && materials.Contains(x.EstimateStructureDetail.Cost.Code) && x.EstimateId == Entity.EstimateId).Select(x => x.Price).DefaultIfEmpty().Sum();
                    return (amount - totalPrice) / (OrderedQuantity > decimal.Zero ? OrderedQuantity : decimal.One);
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// AmountVA as a percentage of GrossAmount, whichever base the setting picks: 300 over 1200
        /// gives 25. It returns 0 when the gross amount is null or zero, and every read runs the
        /// AmountVA queries again.
        /// </summary>
        public decimal AmountVAPerc
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(GrossAmount))
                {
                    return (AmountVA / GrossAmount) * 100;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// Value added per square metre: AmountVA 300, UnitMQ 0.5 and quantity 1000 give 300 / 500
        /// = 0.6. It returns 0 unless both UnitMQ and the product of UnitMQ and quantity are
        /// positive.
        /// </summary>
        public decimal AmountVAMQTotal
        {
            get
            {
                if (UnitMQ > decimal.Zero && (UnitMQ * Entity.Quantity) > decimal.Zero)
                {
                    var result = AmountVA / (UnitMQ * Entity.Quantity);
                    return result;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// Same division as AmountVAMQTotal, but the guard only needs a non-zero quantity, so a
        /// negative quantity gives a negative result here where AmountVAMQTotal returns 0.
        /// </summary>
        public decimal AmountVAMQ
        {
            get
            {
                if (UnitMQ > decimal.Zero && Entity.Quantity != decimal.Zero)
                {
                    var result = AmountVA / (UnitMQ * Entity.Quantity);
                    return result;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// When set, ConaiAmount takes the customer from this order before Entity.Order or a
        /// database lookup.
        /// </summary>
        public Order TemporaryRecapOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Finds the customer from TemporaryRecapOrder, then Entity.Order, then the order stored in
        /// the database. It returns 0 for an exonerated customer or a producing customer of the
        /// "Yes" type from the settings. Otherwise it prices the row's total Conai weight and
        /// scales the result by the customer's ceiling percentage.
        /// </summary>
        public decimal ConaiAmount
        {
            get
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var producingCustomerTypeYesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
                int? customerId = null;
                if (TemporaryRecapOrder != null)
                {
                    customerId = TemporaryRecapOrder.CustomerId;
                }
                else if (Entity.Order != null)
                {
                    customerId = Entity.Order.CustomerId;
                }
                else if (!MathExtensions.IsNullOrZero(Entity.SalesOrderId))
                {
                    // Gives 0 when the order is missing or deleted.
                    customerId = dbContext.Orders.Where(x => !x.IsDeleted && x.Id == Entity.SalesOrderId).Select(x => x.CustomerId).DefaultIfEmpty(0).FirstOrDefault();
                }

                // A customer that is not found gives no exemption, and the ceiling then defaults
                // to 100.
                var customer = dbContext.Customers.Include("CustomerConaiCeilings").Where(x => x.Id == customerId).FirstOrDefault();
                if (customer != null)
                {
                    if (customer.IsExonerated || customer.ProducingCustomerTypeId == producingCustomerTypeYesId)
                    {
                        return decimal.Zero;
                    }
                }

                var result = 0M;
                // First throws when the product does not exist.
                var product = dbContext.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                var totalWeight = product.ConaiWeight.GetValueOrDefault() * DivideQuantity;
                // Uses the price with the latest date on or before the shipping date, or 0 when
                // there is none. All matching prices are loaded into memory before the last one is
                // taken.
                var price = dbContext.ConaiCodificationPrices
                    .Where(x => !x.IsDeleted && x.ConaiCodificationId == product.ConaiId && x.Date <= Entity.ShippingDate)
                    .OrderBy(x => x.Date).ToList().LastOrDefault()?.Price ?? 0;

                // Weight 150 times quantity 2000 gives 300000, and 300000 / 1000 = 300. With "KG"
                // this is multiplied by the price, so a price of 0.1 gives 30. Any other unit also
                // divides the price by 1000.
                if (ConaiMeasureUnit.Equals("KG"))
                {
                    result = (Math.Round(totalWeight / 1000, 2)) * price;
                }
                else
                {
                    result = Math.Round(totalWeight / 1000, 2) * (price / 1000);
                }

                // A ceiling for this codification that is valid on the shipping date takes
                // priority over the customer's general ceiling. Either one is a percentage, so 30
                // with a ceiling of 40 gives 12.
                var customerConaiCeiling = customer?.CustomerConaiCeilings.Where(x => !x.IsDeleted && x.ConaiCodificationId == product.ConaiId && x.EffectiveDate <= Entity.ShippingDate && x.ExpirationDate >= Entity.ShippingDate).FirstOrDefault();
                if (customerConaiCeiling != null)
                {
                    result = (result / 100) * customerConaiCeiling.ConaiCeiling;
                }
                else
                {
                    result = (result / 100) * (customer?.ConaiCeiling ?? 100);
                }

                return result;
            }
        }

        /// <summary>
        /// Uses the same total weight as ConaiAmount but rounds to a whole number with decimal
        /// Math.Round, which rounds midpoints to even. 300000 gives 300 for "KG" and 0.3 for any
        /// other unit, which is divided by 1000 again after rounding.
        /// </summary>
        public decimal ConaiQuantity
        {
            get
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var product = dbContext.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                var totalWeight = product.ConaiWeight.GetValueOrDefault() * DivideQuantity;
                if (ConaiMeasureUnit.Equals("KG"))
                {
                    return Math.Round(totalWeight / 1000);
                }

                return Math.Round(totalWeight / 1000) / 1000;
            }
        }
    }
}
