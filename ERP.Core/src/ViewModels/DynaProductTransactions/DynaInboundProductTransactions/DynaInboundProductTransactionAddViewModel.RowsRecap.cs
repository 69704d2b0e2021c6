/*
 * Builds two read-only summaries of an inbound product transaction's rows for display, plus a
 * helper that computes one row's cascaded discount. The recap collection is built once from the
 * model's row entities through an inner editable list view model. Its rows are grouped by
 * secondary and invoice measure unit, with a subtotal row after each group and a grand total when
 * there is more than one group. The text recap instead opens a new database context with the
 * selected connection string and reads the saved, non-deleted rows of the transaction by its Id,
 * so it shows persisted data rather than the in-memory rows. Amounts in the text are rounded with
 * each product group's quantity and price decimals.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, Database.ProductTransaction>
    {
        /// <summary>
        /// Built lazily and cached in the backing field, so later reads return the same collection
        /// unchanged until the field is set back to null. Order is, for each unit pair, its rows by
        /// RowNumber and then its subtotal. For example, rows in pairs (A,X),(A,X),(B,X) give 2
        /// rows, a subtotal, 1 row, a subtotal and a grand total, 6 items in all.
        /// </summary>
        public ObservableCollection<DynaInboundProductTransactionRowModel> DynaInboundProductTransactionRowRecap 
        {
            get 
            {
                if(_dynaInboundProductTransactionRowsRecap == null)
                {
                    _dynaInboundProductTransactionRowsRecap = new ObservableCollection<DynaInboundProductTransactionRowModel>();

                    // Wraps the entity rows in row models so model-level values such as
                    // RecapAmount and RowTotal can be summed; deleted rows are still present here
                    // and are filtered out below.
                    var rows = new DynaInboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, null, null).ModelsList;

                    //Ottenere un elenco di combinazioni di alternativemeasureunitid e invoicemeasureunitid
                    var measureUnitCombinations = (rows
                        .Where(x => !x.Entity.IsDeleted)
                        .Select(x => new KeyValuePair<int, int?>(x.AlternativeMeasureUnitId, x.InvoiceMeasureUnitId)))
                        .Distinct()
                        .ToList();


                    // KeyValuePair is a struct, so Distinct compares both ids by value; a null
                    // invoice unit id forms its own group.
                    foreach (var secondaryAndInvoiceMeasureUnitId in measureUnitCombinations)
                    {
                        // Deferred query: every Sum and First below re-runs it over rows. It is
                        // never empty, since each pair was taken from these same non-deleted rows,
                        // so First() cannot throw; the subtotal takes units, decimals and currency
                        // from the group's first row and sums the rest.
                        var rowsFiltered = rows.Where(x => !x.Entity.IsDeleted 
                                                        && x.AlternativeMeasureUnitId == secondaryAndInvoiceMeasureUnitId.Key 
                                                        && x.InvoiceMeasureUnitId == secondaryAndInvoiceMeasureUnitId.Value);


                        foreach (var productTransactionRow in rowsFiltered.OrderBy(x => x.Entity.RowNumber))
                        {
                            _dynaInboundProductTransactionRowsRecap.Add(productTransactionRow);
                        }

                        //aggiungere una riga complessiva
                        _dynaInboundProductTransactionRowsRecap.Add(new DynaInboundProductTransactionRowModel
                        {
                            IsRowTotal = true,
                            DefaultRecapParsedPriceDecimalsNumber = rowsFiltered.First().DefaultParsedPriceDecimalsNumber,
                            RecapParsedPriceDecimalsNumber = rowsFiltered.First().ParsedPriceDecimalsNumber,
                            RecapSecondaryMeasureUnit = rowsFiltered.First().SecondaryMeasureUnit,
                            RecapInvoiceMeasureUnit = rowsFiltered.First().InvoiceMeasureUnit,
                            MainQuantitesTotal = rowsFiltered.Sum(x => x.SecondaryQuantity),
                            InvoiceQuantitesTotal = rowsFiltered.Sum(x => x.Entity.InvoiceQuantity),
                            TotalForeignCurrency = rowsFiltered.First().ForeignCurrencySymbol,
                            TotalOrderHasForeignCurrency = rowsFiltered.First().OrderHasForeignCurrency,
                            RecapAmountsTotal = rowsFiltered.Sum(x => x.RecapAmount),
                            RecapForeignAmountsTotal = rowsFiltered.Sum(x => x.RecapForeignAmount),
                            TotalDiscountAmount = rowsFiltered.Sum(x => x.Entity.DiscountAmount.GetValueOrDefault()),
                            ExchangedDiscountAmountsTotal = rowsFiltered.Sum(x => x.ExchangedDiscountAmount),
                            TotalDiscountForeignAmount = rowsFiltered.Sum(x => x.RecapDiscountedForeignAmount),
                            DiscountAmountsTotal = rowsFiltered.Sum(x => x.DiscountAmount),
                            ForeignDiscountAmountsTotal = rowsFiltered.Sum(x => x.DiscountForeignAmount),
                            RecapDiscountedAmountsTotal = rowsFiltered.Sum(x => x.RecapDiscountedAmount),
                            ExpensePerUnitTotal = rowsFiltered.Sum(x => x.ExchangedExpensePerUnit),
                            DiscountAmountTotal = rowsFiltered.Sum(x => x.ExchangedDiscountAmount),
                            ExpenseTotal = rowsFiltered.Sum(x => x.ExpenseValue),
                            ForeignExpenseTotal = rowsFiltered.Sum(x => x.ForeignExpenseValue),
                            RowsTotal = rowsFiltered.Sum(x => x.RowTotal),
                            UdcTotal = rowsFiltered.Sum(x => x.UdcNumber)
                        });
                    }

                    //Totale
                    if (measureUnitCombinations.Count > 1)
                    {
                        // At this point only subtotal rows have IsRowTotal set, and the query is
                        // enumerated inside the initializer before the grand total is added, so
                        // the grand total is not counted in its own sums. Quantities and measure
                        // units are not carried over because the subtotals are in different units;
                        // e.g. subtotals with RowsTotal 100 and 40 give 140.
                        var totalRows = _dynaInboundProductTransactionRowsRecap.Where(x => x.IsRowTotal);
                        _dynaInboundProductTransactionRowsRecap.Add(new DynaInboundProductTransactionRowModel
                        {
                            IsRowTotal = true,
                            DefaultRecapParsedPriceDecimalsNumber = totalRows.First().DefaultRecapParsedPriceDecimalsNumber,
                            RecapParsedPriceDecimalsNumber = totalRows.First().RecapParsedPriceDecimalsNumber,
                            RecapAmountsTotal = totalRows.Sum(x => x.RecapAmountsTotal),
                            DiscountAmountsTotal = totalRows.Sum(x => x.DiscountAmountsTotal),
                            TotalForeignCurrency = totalRows.First().TotalForeignCurrency,
                            TotalOrderHasForeignCurrency = totalRows.First().TotalOrderHasForeignCurrency,
                            RecapForeignAmountsTotal = totalRows.Sum(x => x.RecapForeignAmountsTotal),
                            TotalDiscountAmount = totalRows.Sum(x => x.TotalDiscountAmount),
                            ExchangedDiscountAmountsTotal = totalRows.Sum(x => x.ExchangedDiscountAmountsTotal),
                            TotalDiscountForeignAmount = totalRows.Sum(x => x.TotalDiscountForeignAmount),
                            RecapDiscountedAmountsTotal = totalRows.Sum(x => x.RecapDiscountedAmountsTotal),
                            ForeignDiscountAmountsTotal = totalRows.Sum(x => x.ForeignDiscountAmountsTotal),
                            ExpensePerUnitTotal = totalRows.Sum(x => x.ExpensePerUnitTotal),
                            DiscountAmountTotal = totalRows.Sum(x => x.DiscountAmountTotal),
                            ExpenseTotal = totalRows.Sum(x => x.ExpenseTotal),
                            ForeignExpenseTotal = totalRows.Sum(x => x.ForeignExpenseTotal),
                            RowsTotal = totalRows.Sum(x => x.RowsTotal),
                            UdcTotal = totalRows.Sum(x => x.UdcTotal),
                        });
                    }
                }

                // Empty when the model has no non-deleted rows, since then no pairs exist and no
                // subtotal or grand total is added.
                return _dynaInboundProductTransactionRowsRecap;
            }
        }

        public string RowsRecap
        {
            get
            {
                try
                {
                    decimal rowsTotal = 0;
                    // Header line with the transaction's two discount percentages, null shown as
                    // 0, rounded to two places.
                    string rowsRecap = $"Sconto Testata: {Math.Round(Model.Entity.Discount1 ?? 0, 2)}% + {Math.Round(Model.Entity.Discount2 ?? 0, 2)}%\n\n";

                    // Short-lived context disposed after the loop; because it reads from the
                    // database, unsaved edits held in DbContext do not appear in this text.
                    using (var dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productTransactionRows = dbContext.ProductTransactionRows.Include("ProductTransaction").Where(x => x.ProductTransactionId == Model.Entity.Id && !x.IsDeleted).ToList();
                        foreach (var productTransactionRow in productTransactionRows)
                        {
                            // Product and invoice measure unit are loaded per row without
                            // tracking; if either is not found, the dereference below throws and
                            // the catch returns the fallback text.
                            Database.Product product = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == productTransactionRow.ProductId).AsNoTracking().FirstOrDefault();
                            Database.MeasureUnit measureUnit = dbContext.MeasureUnits.Where(x => x.Id == productTransactionRow.InvoiceMeasureUnitId).AsNoTracking().FirstOrDefault();

                            // Quantity and price are first rounded to the product group's
                            // decimals, and their product is then rounded to 2. For example,
                            // quantity 2.345 with 2 decimals becomes 2.34, because Math.Round
                            // sends halves to even, and times price 1.5 that gives 3.51.
                            rowsRecap += $"Riga {productTransactionRow.RowNumber} - {product.ProductGroup.Description ?? ""} {product.Code ?? ""} - {measureUnit.Code ?? ""} {Math.Round(productTransactionRow.InvoiceQuantity ?? 0, product.ProductGroup.DecimalsNumber)} : Prezzo: {Math.Round(productTransactionRow.InvoiceValuePerUnit ?? 0, product.ProductGroup.PriceDecimalsNumber)} - Importo: {Math.Round(Math.Round(productTransactionRow.InvoiceQuantity ?? 0, product.ProductGroup.DecimalsNumber) * Math.Round(productTransactionRow.InvoiceValuePerUnit ?? 0, product.ProductGroup.PriceDecimalsNumber), 2)} - Sconti: {Math.Round(productTransactionRow.Discount1 ?? 0, 2)}% + {Math.Round(productTransactionRow.Discount2 ?? 0, 2)}% - Importo Scontato: {RowAmount(productTransactionRow)}\n";
                            // The total adds up the same RowAmount values printed as Importo
                            // Scontato, not the gross Importo values.
                            rowsTotal += RowAmount(productTransactionRow);
                        }
                    }

                    rowsRecap += $"\nTotale: {Math.Round(rowsTotal, 2)}\n";
                    return rowsRecap;
                }
                catch (Exception)
                {
                    // Any failure, in the queries or in formatting a row, yields this fixed
                    // message instead of a partial text.
                    return "Impossibile calcolare il riepilogo righe";
                }
            }
        }

        /// <summary>
        /// Discounts cascade: Discount1 applies to quantity times price, Discount2 to what remains
        /// after Discount1, and the two amounts are added. For example, 10 × 5 = 50, 10% gives 5,
        /// 5% of 45 gives 2.25, result 7.25. No rounding is done.
        /// </summary>
        public decimal? RowDiscountValue(ProductTransactionRow productTransactionRow)
        {
            // Stays 0 when neither discount is set; lifted nullable arithmetic makes the result
            // null if quantity or price is null and any discount applies.
            decimal? discountValue = 0;
            int percentageDivider = 100;
            var quantityPerPrice = productTransactionRow.InvoiceQuantity * productTransactionRow.InvoiceValuePerUnit;
            // Base for Discount2; it remains the gross amount when Discount1 is null or zero.
            var total = quantityPerPrice;

            //Sconto
            if (productTransactionRow.Discount1 != null && productTransactionRow.Discount1 != 0)
            {
                decimal? divider = quantityPerPrice / percentageDivider;
                discountValue = divider * productTransactionRow.Discount1;
                var amount = quantityPerPrice / percentageDivider;
                amount = amount * productTransactionRow.Discount1;
                // Amount left after Discount1, which Discount2 is applied to.
                total = quantityPerPrice - amount;
            }

            if (productTransactionRow.Discount2 != null && productTransactionRow.Discount2 != 0)
            {
                // Applies Discount2 to the remaining total rather than the gross, so 10% + 10%
                // removes 19%, not 20%.
                decimal? divider = total / percentageDivider;
                var totalDiscount = divider * productTransactionRow.Discount2;
                discountValue += totalDiscount;
            }

            return discountValue;
        }
    }
}
