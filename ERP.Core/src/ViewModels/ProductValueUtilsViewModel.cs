/*
 * Works out money values for product transaction rows: the line amount after row and header
 * discounts, the expense amount, and values shared out by pallet. GetProductValueRowAmount splits
 * deposit-account rows by type. Outbound ones reload the row's pallets and add up each pallet's
 * share of its inbound row's amount and expense. Inbound ones use the inbound row's linked row
 * instead. Every other row goes to GetRowAmount and GetProductValueRowExpense.
 * GetOnTimeProductValueRowAmount uses GetFirstAncestor to trace each pallet to its root and values
 * it against that pallet's source row.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public static class ProductValueUtilsViewModel
    {
        /// <summary>
        /// Only the returned amount is rounded to cents; the out expense is left unrounded. Example
        /// share: pallet quantity 30 from an inbound row with MainQuantity 120 and amount 480 gives
        /// 30 / 120 × 480 = 120.
        /// </summary>
        public static decimal GetProductValueRowAmount(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, out decimal expense)
        {
            expense = 0;
            // Outbound deposit rows have no price of their own here, so their value comes from the
            // inbound rows that brought their pallets in.
            if (productTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
            {
                var result = 0m;
                // The row is reloaded without tracking, together with its pallet graph, so the
                // caller's row does not need its pallets loaded. First throws if no row with that
                // Id exists.
                var row = dbContext.ProductTransactionRows.Include("ProductTransactionRowPallets.Pallet.InboundProductTransactionRow.ProductTransaction").AsNoTracking().Where(x => x.Id == productTransactionRow.Id).First();
                foreach (var pallet in row.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.Pallet))
                {
                    // GetRowAmount gets no context here, so it opens and disposes its own for
                    // every pallet. An inbound MainQuantity of zero makes the decimal division
                    // throw.
                    result += ((pallet.Quantity / pallet.InboundProductTransactionRow.MainQuantity) * pallet.InboundProductTransactionRow.GetRowAmount());
                    expense += (pallet.Quantity / pallet.InboundProductTransactionRow.MainQuantity) * GetProductValueRowExpense(pallet.InboundProductTransactionRow, dbContext);
                }
                return Math.Round(result, 2);
            }
            // This branch does not apply when CustomizedCode.IsPapelera() is true, and such rows
            // drop to the direct valuation at the end.
            if (productTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !CustomizedCode.IsPapelera())
            {
                var result1 = 0m;
                var row1 = dbContext.ProductTransactionRows.Include("ProductTransactionRowPallets.Pallet.InboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction").AsNoTracking().Where(x => x.Id == productTransactionRow.Id).First();
                foreach (var pallet1 in row1.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.Pallet))
                {
                    // A pallet whose inbound row has no linked row adds nothing to either the
                    // amount or the expense.
                    if (!pallet1.InboundProductTransactionRow.LinkedProductTransactionRowId.IsNullOrZero())
                    {
                        result1 += (pallet1.Quantity / pallet1.InboundProductTransactionRow.LinkedProductTransactionRow.MainQuantity) * pallet1.InboundProductTransactionRow.LinkedProductTransactionRow.GetRowAmount();
                        expense += (pallet1.Quantity / pallet1.InboundProductTransactionRow.LinkedProductTransactionRow.MainQuantity) * GetProductValueRowExpense(pallet1.InboundProductTransactionRow.LinkedProductTransactionRow, dbContext);
                    }
                }
                return Math.Round(result1, 2);
            }
            // All other rows are valued on their own figures, with the expense from the same row.
            expense = GetProductValueRowExpense(productTransactionRow, dbContext);
            return GetRowAmount(productTransactionRow, dbContext);
        }

        /// <summary>
        /// Returns 0 unless the product group is IsUdcHandled. It reads the row's own pallet
        /// collection without reloading it, and the sum is not rounded.
        /// </summary>
        public static decimal GetOnTimeProductValueRowAmount(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            if (!productTransactionRow.Product.ProductGroup.IsUdcHandled)
            {
                return 0;
            }

            var result = 0m;
            foreach (var pallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.Pallet))
            {
                // The source row is the inbound row of the pallet's root ancestor, not of the
                // pallet itself.
                var sourceProductTransactionRow = GetFirstAncestor(pallet, dbContext).InboundProductTransactionRow;
                // An inbound deposit source that has a link is valued through its linked row,
                // which is loaded with the pallets, transaction type and product group that
                // GetRowAmount and later reads use.
                if (sourceProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && sourceProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !sourceProductTransactionRow.LinkedProductTransactionRowId.IsNullOrZero())
                {
                    var linkedProductTransactionRow = dbContext.ProductTransactionRows.Include(x => x.ProductTransactionRowPallets.Select(y => y.Pallet.InboundProductTransactionRow.ProductTransaction)).AsNoTracking()
                        .Include(x => x.ProductTransaction.TransactionType)
                        .Include(x => x.Product.ProductGroup)
                        .Where(x => x.Id == sourceProductTransactionRow.LinkedProductTransactionRowId.Value).First();
                    // Math.Abs keeps a negative MainQuantity from flipping the share's sign.
                    // Example: pallet 10 against MainQuantity -40 and amount 200 gives 10 / 40 ×
                    // 200 = 50.
                    result += ((pallet.Quantity/Math.Abs(linkedProductTransactionRow.MainQuantity))) * linkedProductTransactionRow.GetRowAmount(dbContext);
                }
                else
                {
                    result += ((pallet.Quantity/Math.Abs(sourceProductTransactionRow.MainQuantity)) * sourceProductTransactionRow.GetRowAmount(dbContext));
                }
            }
            return result;
        }

        /// <summary>
        /// Recursive, with one query per generation, until it reaches a pallet with no
        /// FatherPalletId. When the input is already a root, it is returned as is, so its inbound
        /// row must already be reachable.
        /// </summary>
        public static Pallet GetFirstAncestor(Pallet pallet, ErpDatabaseContainer dbContext)
        {
            if (!pallet.FatherPalletId.HasValue)
            {
                return pallet;
            }
            var fatherPallet = dbContext.Pallets.Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType).Where(x => x.Id == pallet.FatherPalletId).First();
            return GetFirstAncestor(fatherPallet, dbContext);
        }

        /// <summary>
        /// A missing CostPerUnit counts as 0, and Math.Abs makes the result non-negative whatever
        /// the quantity's sign.
        /// </summary>
        public static decimal GetRowStockAmount(this ProductTransactionRow productTransactionRow)
        {
            return
                Math.Round(
                    Math.Abs(productTransactionRow.MainQuantity *
                             productTransactionRow.CostPerUnit.GetValueOrDefault()), 2);
        }

        public static decimal GetRowAmount(this ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext = null)
        {
            var createdContext = false;
            if (dbContext == null)
            {
                createdContext = true;
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }

            // Invoice quantity and invoice unit value are used when they are nonzero; otherwise
            // the main quantity and ValuePerUnit are used.
            var invoiceQuantity = productTransactionRow.InvoiceQuantity.IsNullOrZero() ? productTransactionRow.MainQuantity : productTransactionRow.InvoiceQuantity.GetValueOrDefault();
            var valuePerUnit = productTransactionRow.InvoiceValuePerUnit.IsNullOrZero() ? productTransactionRow.ValuePerUnit.GetValueOrDefault() : productTransactionRow.InvoiceValuePerUnit.GetValueOrDefault();
            // The extra decimals are floor(log10) of the PriceManagement setting. A setting of 100
            // adds 2, so a group with PriceDecimalsNumber 2 rounds to 4 places.
            int decimalCoArrotondamento = Convert.ToInt32(Math.Floor(Math.Log10(ERP.Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement"))));
            int decimalsArrotondamento = dbContext.Products.Include("ProductGroup")
                    .Where(x => x.Id == productTransactionRow.ProductId)
                    .Select(x => x.ProductGroup.PriceDecimalsNumber).First() +
                    decimalCoArrotondamento;
            // Row discounts compound. A unit value of 100 with Discount1 10 and Discount2 5
            // becomes 90 and then 85.5, each step rounded to decimalsArrotondamento.
            if (valuePerUnit != 0)
            {
                if (!productTransactionRow.Discount1.IsNullOrZero())
                {
                    valuePerUnit = Math.Round(valuePerUnit - (valuePerUnit / 100 *
                                                              productTransactionRow.Discount1)
                                                              .GetValueOrDefault(), decimalsArrotondamento);
                }
                if (!productTransactionRow.Discount2.IsNullOrZero())
                {
                    valuePerUnit = Math.Round(valuePerUnit - (valuePerUnit / 100 *
                                                              productTransactionRow.Discount2)
                                                              .GetValueOrDefault(), decimalsArrotondamento);
                }
            }
            // The line total is rounded to cents before the header discounts are applied.
            var result = Math.Round(valuePerUnit * invoiceQuantity, 2);
            if (result != 0)
            {
                // Header discounts also compound on the rounded total, but each step rounds to
                // decimalsArrotondamento rather than to cents.
                if (!productTransactionRow.ProductTransaction.Discount1.IsNullOrZero())
                {
                    result = Math.Round(result - (result / 100 * productTransactionRow.ProductTransaction.Discount1)
                         .GetValueOrDefault(), decimalsArrotondamento);
                }
                if (!productTransactionRow.ProductTransaction.Discount2.IsNullOrZero())
                {
                    result = Math.Round(result - (result / 100 * productTransactionRow.ProductTransaction.Discount2)
                    .GetValueOrDefault(), decimalsArrotondamento);
                }
            }
            // The unit expense from GetExchangedExpensePerUnit is multiplied by the same quantity
            // chosen above.
            var expenses = productTransactionRow.GetExchangedExpensePerUnit() * invoiceQuantity;
            var discountAmount = productTransactionRow.GetExchangedDiscountAmount();
            // Expenses are added and rounded to cents before the discount amount is taken off, and
            // the result is rounded again on return.
            result = Math.Round(result + expenses, 2) - discountAmount;
            // Only a context opened by this method is disposed; one passed in by the caller stays
            // open.
            if (createdContext)
            {
                dbContext.Dispose();
            }
            return Math.Round(result, 2);
        }

        /// <summary>
        /// ExpensePerUnit is used whenever it is non-null, even when it is 0, and PreExpensePerUnit
        /// only replaces a null. Example: 2.5 × 40 = 100, and a row exchange rate of 1.25 gives 80.
        /// </summary>
        public static decimal GetProductValueRowExpense(this ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var createdContext = false;
            if (dbContext == null)
            {
                createdContext = true;
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            var invoiceQuantity = productTransactionRow.InvoiceQuantity.IsNullOrZero() ? productTransactionRow.MainQuantity : productTransactionRow.InvoiceQuantity.GetValueOrDefault();
            var result = Math.Round((productTransactionRow.ExpensePerUnit ?? productTransactionRow.PreExpensePerUnit.GetValueOrDefault())
                * invoiceQuantity, 2);
            // The row's own exchange rate takes precedence over the header's. With neither set,
            // the amount is left as it is.
            if (!productTransactionRow.ExchangeRateValue.IsNullOrZero())
            {
                result = result / productTransactionRow.ExchangeRateValue.Value;
            }
            else if (!productTransactionRow.ProductTransaction.ExchangeRateValue.IsNullOrZero())
            {
                result = result / productTransactionRow.ProductTransaction.ExchangeRateValue.Value;
            }
            if (createdContext)
            {
                dbContext.Dispose();
            }
            return Math.Round(result, 2);
        }

        /// <summary>
        /// Same quantity and expense rule as GetProductValueRowExpense, but with no exchange-rate
        /// division.
        /// </summary>
        public static decimal GetProductValueRowNotExchangedExpense(this ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var createdContext = false;
            if (dbContext == null)
            {
                createdContext = true;
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            var invoiceQuantity = productTransactionRow.InvoiceQuantity.IsNullOrZero() ? productTransactionRow.MainQuantity : productTransactionRow.InvoiceQuantity.GetValueOrDefault();
            var result = Math.Round((productTransactionRow.ExpensePerUnit ?? productTransactionRow.PreExpensePerUnit.GetValueOrDefault())
                * invoiceQuantity, 2);
            if (createdContext)
            {
                dbContext.Dispose();
            }
            return Math.Round(result, 2);
        }
    }
}
