/*
 * Shapes one line of a product valuation export from a ProductValueExport, which is either a
 * header line (IsFromHeader, read from ProductValueReportItem and its Product) or a movement line
 * (IsFromRow, read from ProductValueReportInnerItem and its ProductTransactionRow). Each property
 * checks its line kind first and returns an empty string or null for the other kind. Header and
 * row lines therefore share one column set, left blank where a column does not apply. Quantities
 * are rounded to a decimal count taken from the data, money to 2 decimals and unit costs to 5. No
 * context is opened here; every value comes from the wrapped entity.
 */
using ERP.Core.ViewModels;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

using System;
using System.Collections.Generic;

using ERP.Database;

namespace ERP.Core.Models.Export
{
    public class ProductValueExportModel : BaseModel<ProductValueExport, IGenericTable<ITableField>>
    {
        #region Ctor
        public ProductValueExportModel(ProductValueExport productValueExport) : base(productValueExport)
        {
        }
        #endregion

        #region Exports
        public string ProductFamily
        {
            get
            {
                // Product identification appears only on header lines, and a null description
                // becomes an empty string. ProductCode and ProductDescription1 below follow the
                // same rule.
                return Entity.IsFromHeader && Entity.ProductValueReportItem.Product.ProductGroup.Description is not null ? Entity.ProductValueReportItem.Product.ProductGroup.Description : string.Empty;
            }
        }
        public string ProductCode
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.Product.Code is not null ? Entity.ProductValueReportItem.Product.Code : string.Empty;
            }
        }
        public string ProductDescription1
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.Product.Description1 is not null ? Entity.ProductValueReportItem.Product.Description1 : string.Empty;
            }
        }
        public string Date
        {
            get
            {
                DateTime date;
                if (Entity.IsFromRow)
                {
                    if (Entity.ProductValueReportInnerItem.IsEndOfMonth)
                    {
                        date = Entity.ProductValueReportInnerItem.Date;

                        // End-of-month rows print the month name in the current culture with its
                        // first letter upper-cased, followed by the four-digit year. For example,
                        // "marzo" becomes "Marzo" plus the year. The [1..] slice works because
                        // both format strings begin with the same month name.
                        return $"{Char.ToUpper(date.ToString("MMMM")[0])}{date.ToString("MMMM yyyy")[1..]}";
                    }
                    else
                    {
                        date = Entity.ProductValueReportInnerItem.Date;
                        date = date.Date;
                        // Other rows print day/month/year. In a custom format the "/" is replaced
                        // by the current culture's date separator.
                        return date.ToString("dd/MM/yyyy");
                    }
                }
                return string.Empty;
            }
        }
        public string MovementType
        {
            get
            {
                // Every link up to TransactionType is null-checked, so a row without a transaction
                // or type gives an empty string.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.ProductTransactionRow is not null && Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction is not null && Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction.TransactionType is not null
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction.TransactionType.Description : string.Empty;
            }
        }
        public string DocumentNumber
        {
            get
            {
                // A missing transaction, or one whose Id is zero, gives an empty document number.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.ProductTransactionRow is not null && !(Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction?.Id).IsNullOrZero()
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction.DocumentNumber : string.Empty;
            }
        }
        public decimal? LoadQuantity
        {
            get
            {
                // Shown on load rows only, as the absolute quantity rounded to the inner item's
                // DecimalsNumber; for example, 12.3456 with 2 decimals gives 12.35.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.IsLoad ? Math.Round(Entity.ProductValueReportInnerItem.AbsoluteMainQuantity.Value, (int)Entity.ProductValueReportInnerItem.DecimalsNumber) : null;
            }
        }
        public decimal? LoadUnitValue
        {
            get
            {
                // Prefers InvoiceValuePerUnit and falls back to ValuePerUnit when it has no value.
                // Unlike the other amounts, the result is not rounded.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.IsLoad
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.InvoiceValuePerUnit.HasValue
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.InvoiceValuePerUnit : Entity.ProductValueReportInnerItem.ProductTransactionRow.ValuePerUnit
                    : null;
            }
        }
        public decimal? LoadAmount
        {
            get
            {
                // Math.Round uses the default to-even midpoint rule here, so 2.345 becomes 2.34
                // and 2.355 becomes 2.36. The other two-decimal amounts behave the same way.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.IsLoad ? Math.Round(Entity.ProductValueReportInnerItem.Amount.Value, 2) : null;
            }
        }
        public string RowDiscounts
        {
            get
            {
                // Missing discounts count as 0; for example, Discount1 5 with Discount2 null gives
                // "5.00% + 0.00%", with the decimal separator following the current culture.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.ProductTransactionRow is not null
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.Discount1.GetValueOrDefault().ToString("N2") + "% + " + Entity.ProductValueReportInnerItem.ProductTransactionRow.Discount2.GetValueOrDefault().ToString("N2") + "%" : string.Empty;
            }
        }
        public string Discounts
        {
            get
            {
                // Uses the same format as RowDiscounts, but reads the transaction header's
                // discounts and requires the transaction to be present.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.ProductTransactionRow is not null && Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction is not null
                    ? Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction.Discount1.GetValueOrDefault().ToString("N2") + "% + " + Entity.ProductValueReportInnerItem.ProductTransactionRow.ProductTransaction.Discount2.GetValueOrDefault().ToString("N2") + "%" : string.Empty;
            }
        }
        public decimal? UnitExpenses
        {
            get
            {
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.ProductTransactionRow is not null && Entity.ProductValueReportInnerItem.ProductTransactionRow.ExpensePerUnit.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.ProductTransactionRow.ExpensePerUnit.Value, 2) : null;
            }
        }
        public decimal? Expenses
        {
            get
            {
                // The expense total comes from the inner item, while UnitExpenses reads the
                // transaction row.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.Expense.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.Expense.Value, 2) : null;
            }
        }
        public decimal? TotalLoadAmount
        {
            get
            {
                // Unlike LoadAmount, this is not limited to load rows; any row with a Value shows
                // it.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.Value.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.Value.Value, 2) : null;
            }
        }
        public decimal? UnloadQuantity
        {
            get
            {
                // The unload counterpart of LoadQuantity: it covers non-load rows that have a
                // quantity and uses the same DecimalsNumber rounding.
                return Entity.IsFromRow && !Entity.ProductValueReportInnerItem.IsLoad && Entity.ProductValueReportInnerItem.AbsoluteMainQuantity.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.AbsoluteMainQuantity.Value, (int)Entity.ProductValueReportInnerItem.DecimalsNumber) : null;
            }
        }
        public decimal? UnloadAmount
        {
            get
            {
                return Entity.IsFromRow && !Entity.ProductValueReportInnerItem.IsLoad && Entity.ProductValueReportInnerItem.Amount.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.Amount.Value, 2) : null;
            }
        }
        public decimal? Stock
        {
            get
            {
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.Stock != null
                    ? Math.Round(Entity.ProductValueReportInnerItem.Stock, (int)Entity.ProductValueReportInnerItem.DecimalsNumber) : null;
            }
        }
        public decimal? StockValue
        {
            get
            {
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.StockValue.HasValue
                    ? Math.Round(Entity.ProductValueReportInnerItem.StockValue.Value, 2) : null;
            }
        }
        public decimal? Cost
        {
            get
            {
                // Unit cost is shown only on end-of-month rows, rounded to 5 decimals; for
                // example, 1.234567 gives 1.23457.
                return Entity.IsFromRow && Entity.ProductValueReportInnerItem.IsEndOfMonth
                    ? Math.Round(Entity.ProductValueReportInnerItem.CostPerUnit, 5) : null;
            }
        }
        public decimal? RecapStock
        {
            get
            {
                // Header recap stock is rounded with the product group's DecimalsNumber rather
                // than the inner item's, and RecapFinalStock does the same. Recap values keep 2
                // decimals and recap costs per unit keep 5.
                return Entity.IsFromHeader && Entity.ProductValueReportItem.Stock != null
                    ? Math.Round(Entity.ProductValueReportItem.Stock, Entity.ProductValueReportItem.Product.ProductGroup.DecimalsNumber) : null;
            }
        }
        public decimal? RecapStockValue
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.StockValue != null
                    ? Math.Round(Entity.ProductValueReportItem.StockValue, 2) : null;
            }
        }
        public decimal? RecapCostPerUnit
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.CostPerUnit != null
                    ? Math.Round(Entity.ProductValueReportItem.CostPerUnit, 5) : null;
            }
        }
        public decimal? RecapFinalStock
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.FinalStock != null
                    ? Math.Round(Entity.ProductValueReportItem.FinalStock, Entity.ProductValueReportItem.Product.ProductGroup.DecimalsNumber) : null;
            }
        }
        public decimal? RecapFinalStockValue
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.FinalStockValue != null
                    ? Math.Round(Entity.ProductValueReportItem.FinalStockValue, 2) : null;
            }
        }
        public decimal? RecapFinalCostPerUnit
        {
            get
            {
                return Entity.IsFromHeader && Entity.ProductValueReportItem.FinalCostPerUnit != null
                    ? Math.Round(Entity.ProductValueReportItem.FinalCostPerUnit, 5) : null;
            }
        }

        #endregion
    }
}
