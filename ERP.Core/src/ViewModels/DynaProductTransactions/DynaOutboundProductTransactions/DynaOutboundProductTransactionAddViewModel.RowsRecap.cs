/*
 * Builds, on first read, a flat recap list for an outbound product transaction that mixes real row
 * models with synthetic total rows created here. Non-deleted pallet-movement rows come first,
 * followed by one VAT row per rate and a pallet total. Then come the other rows, grouped by their
 * pair of secondary and invoice measure unit, each group followed by its own total. VAT rows for
 * those other rows follow, then one final total. Later totals read earlier ones from the
 * collection, so the order of the steps matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Lazily built recap used by the view; once the backing field is non-null the getter
        /// returns the same collection without rebuilding it.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecap
        {
            get
            {
                // The whole recap is built only when the field is null, so the property change
                // notifications at the end are raised only on that first build.
                if (_dynaOutboundProductTransactionRowsRecap == null)
                {
                    _dynaOutboundProductTransactionRowsRecap = new ObservableCollection<DynaOutboundProductTransactionRowModel>();
                    // A fresh inner list view model wraps the entity's rows, and its models are
                    // the source for every step below; rows flagged as deleted stay in this list
                    // and are filtered out at each query.
                    var listToRecap = new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model).ModelsList;
                    // Pallet rows, their VAT rows and the pallet total are added only if at least
                    // one non-deleted pallet row exists, which also keeps the First() calls below
                    // from failing on an empty sequence.
                    if (listToRecap.Any(x => !x.Entity.IsDeleted && x.IsPalletMovement))
                    {
                        // Deferred query, evaluated again by each enumeration, First() and Sum()
                        // below.
                        var palletMovements = listToRecap.Where(x => !x.Entity.IsDeleted && x.IsPalletMovement);
                        foreach (var model in palletMovements.OrderBy(x => x.Entity.RowNumber))
                        {
                            _dynaOutboundProductTransactionRowsRecap.Add(model);
                        }

                        // Distinct rates among the pallet rows; null and zero ids are skipped in
                        // the loop, so rows without a rate produce no VAT row.
                        var vatIdsPalletMovements = listToRecap.Where(x => !x.Entity.IsDeleted && x.IsPalletMovement).Select(x => x.Entity.VatId).Distinct().ToList();
                        foreach (var vatId in vatIdsPalletMovements.Where(x => x != null && x != 0))
                        {
                            DynaOutboundProductTransactionRowModel recapRowModel = new DynaOutboundProductTransactionRowModel();
                            recapRowModel.IsRowTotal = true;
                            recapRowModel.IsPalletMovementTotal = true;
                            // First() throws if no Vat record has this id.
                            recapRowModel.RecapVat = DbContext.Vats.Where(x => x.Id == vatId).First();
                            // The taxable base for this rate is each matching row's
                            // RowsRecapAmount plus its ConaiAmount.
                            var totalVatAmount = listToRecap.Where(x => !x.Entity.IsDeleted && x.IsPalletMovement && !x.IsRowTotal && x.Entity.VatId == vatId).Sum(x => x.RowsRecapAmount + x.ConaiAmount);
                            // Divides before multiplying; for a base of 200 and a Percentage of 22
                            // this gives 200 / 100 * 22 = 44.
                            recapRowModel.RecapVatAmount = totalVatAmount / 100 * recapRowModel.RecapVat.Percentage;
                            _dynaOutboundProductTransactionRowsRecap.Add(recapRowModel);
                        }

                        /* Add total between rows and vats */
                        DynaOutboundProductTransactionRowModel rowPalletTotal = new DynaOutboundProductTransactionRowModel();
                        // The first pallet row by list order, not by row number, supplies the
                        // decimal count and the measure units shown on the total.
                        rowPalletTotal.RecapParsedPriceDecimalsNumber = palletMovements.First().ParsedPriceDecimalsNumber;
                        rowPalletTotal.IsRowTotal = true;
                        rowPalletTotal.IsPalletMovementTotal = true;
                        rowPalletTotal.RecapSecondaryMeasureUnit = palletMovements.First().SecondaryMeasureUnit;
                        rowPalletTotal.RecapInvoiceMeasureUnit = palletMovements.First().InvoiceMeasureUnit;
                        rowPalletTotal.MainQuantitesTotal = palletMovements.Sum(x => x.SecondaryQuantity);
                        rowPalletTotal.InvoiceQuantitesTotal = palletMovements.Sum(x => x.Entity.InvoiceQuantity);
                        rowPalletTotal.RecapAmountsTotal = palletMovements.Sum(x => x.RecapAmount);
                        // At this point the collection holds only pallet rows and pallet VAT rows,
                        // so this sums only the pallet VAT; moving this step after the later VAT
                        // loop would add the other rows' VAT too. DefaultIfEmpty makes the sum
                        // zero when no rate qualified.
                        rowPalletTotal.RecapVatAmountTotal = _dynaOutboundProductTransactionRowsRecap
                            .Where(x => x.IsRowVatTotal)
                            .Select(x => x.RecapVatAmount)
                            .DefaultIfEmpty(Decimal.Zero)
                            .Sum();
                        rowPalletTotal.RecapConaiAmountTotal = palletMovements.Sum(x => x.RecapConaiAmount);
                        rowPalletTotal.DiscountAmountsTotal = palletMovements.Sum(x => x.DiscountAmount);
                        rowPalletTotal.RecapDiscountedAmountsTotal = palletMovements.Sum(x => x.RecapDiscountedAmount);
                        // Uses PreExpensePerUnit when it is neither null nor zero, otherwise
                        // ExpensePerUnit, with null counting as 0; Pre null and Expense 2.5 gives
                        // 2.5, while Pre 3 gives 3.
                        rowPalletTotal.ExpensePerUnitTotal = palletMovements.Sum(x => x.Entity.PreExpensePerUnit.IsNullOrZero() ? x.Entity.ExpensePerUnit ?? 0 : x.Entity.PreExpensePerUnit ?? 0);
                        rowPalletTotal.ExpenseTotal = palletMovements.Sum(x => x.ExpenseValue);
                        // The pallet grand total is the net row totals plus the pallet VAT
                        // computed above.
                        rowPalletTotal.RowsTotal = palletMovements.Sum(x => x.RowTotalWithoutVat) + _dynaOutboundProductTransactionRowsRecap
                            .Where(x => x.IsRowVatTotal)
                            .Select(x => x.RecapVatAmount)
                            .DefaultIfEmpty(Decimal.Zero)
                            .Sum();
                        rowPalletTotal.UdcTotal = palletMovements.Sum(x => x.Entity.UdcNumber);
                        _dynaOutboundProductTransactionRowsRecap.Add(rowPalletTotal);
                    }

                    // KeyValuePair compares by key and value, so each distinct pair of alternative
                    // and invoice measure unit ids appears once, in the order first met in the
                    // list.
                    var secondaryAndInvoiceMeasureUnitIds = listToRecap.Where(x => !x.Entity.IsDeleted).ToList().Select(x => new KeyValuePair<int,int?>(x.AlternativeMeasureUnitId, x.InvoiceMeasureUnitId)).Distinct().ToList();
                    foreach (var secondaryAndInvoiceMeasureUnitId in secondaryAndInvoiceMeasureUnitIds)
                    {
                        // Pallet rows are excluded here, so a pair used only by pallet rows yields
                        // an empty group, which the check below skips.
                        var rowsWiteSameMu = listToRecap.Where(x => !x.Entity.IsDeleted && x.AlternativeMeasureUnitId == secondaryAndInvoiceMeasureUnitId.Key && x.InvoiceMeasureUnitId == secondaryAndInvoiceMeasureUnitId.Value && !x.IsPalletMovement);
                        if (rowsWiteSameMu.Any())
                        {
                            foreach (var model in rowsWiteSameMu.OrderBy(x => x.Entity.RowNumber))
                            {
                                _dynaOutboundProductTransactionRowsRecap.Add(model);
                            }

                            DynaOutboundProductTransactionRowModel rowTotal = new DynaOutboundProductTransactionRowModel();
                            rowTotal.IsRowTotal = true;
                            // The first row of the group supplies the formatting and units, which
                            // all rows of the group share by construction except for the decimal
                            // count.
                            rowTotal.RecapParsedPriceDecimalsNumber = rowsWiteSameMu.First().ParsedPriceDecimalsNumber;
                            rowTotal.RecapSecondaryMeasureUnit = rowsWiteSameMu.First().SecondaryMeasureUnit;
                            rowTotal.RecapInvoiceMeasureUnit = rowsWiteSameMu.First().InvoiceMeasureUnit;
                            rowTotal.MainQuantitesTotal = rowsWiteSameMu.Sum(x => x.SecondaryQuantity);
                            rowTotal.InvoiceQuantitesTotal = rowsWiteSameMu.Sum(x => x.Entity.InvoiceQuantity);
                            rowTotal.RecapAmountsTotal = rowsWiteSameMu.Sum(x => x.RecapAmount);
                            // Unlike the pallet total, the group total sums each row's theoretical
                            // VAT rather than per-rate VAT rows.
                            rowTotal.RecapVatAmountTotal = rowsWiteSameMu.Sum(x => x.RecapTheoricalVatAmount);
                            rowTotal.RecapConaiAmountTotal = rowsWiteSameMu.Sum(x => x.RecapConaiAmount);
                            rowTotal.DiscountAmountsTotal = rowsWiteSameMu.Sum(x => x.DiscountAmount);
                            rowTotal.RecapDiscountedAmountsTotal = rowsWiteSameMu.Sum(x => x.RecapDiscountedAmount);
                            rowTotal.ExpensePerUnitTotal = rowsWiteSameMu.Sum(x => x.Entity.PreExpensePerUnit.IsNullOrZero() ? x.Entity.ExpensePerUnit ?? 0 : x.Entity.PreExpensePerUnit ?? 0);
                            rowTotal.ExpenseTotal = rowsWiteSameMu.Sum(x => x.ExpenseValue);
                            rowTotal.RowsTotal = rowsWiteSameMu.Sum(x => x.RowTotal);
                            rowTotal.RowsTotalWithoutVat = rowsWiteSameMu.Sum(x => x.RowTotalWithoutVat);
                            rowTotal.UdcTotal = rowsWiteSameMu.Sum(x => x.Entity.UdcNumber);
                            _dynaOutboundProductTransactionRowsRecap.Add(rowTotal);
                        }
                    }

                    // Same per-rate calculation as for pallets, restricted to non-pallet rows;
                    // these VAT rows are not flagged as pallet totals, so the final total picks
                    // them up.
                    var vatIds = listToRecap.Where(x => !x.Entity.IsDeleted && !x.IsPalletMovement).Select(x => x.Entity.VatId).Distinct().ToList();
                    foreach (var vatId in vatIds.Where(x => x != null && x != 0))
                    {
                        DynaOutboundProductTransactionRowModel recapRowModel = new DynaOutboundProductTransactionRowModel();
                        recapRowModel.IsRowTotal = true;
                        recapRowModel.RecapVat = DbContext.Vats.Where(x => x.Id == vatId).First();
                        // IsDeleted is checked here, so deleted rows with this rate do not add
                        // to the base.
                        var totalVatAmount = listToRecap.Where(x => !x.Entity.IsDeleted && !x.IsPalletMovement && !x.IsRowTotal && x.Entity.VatId == vatId).Sum(x => x.RowsRecapAmount + x.ConaiAmount);
                        recapRowModel.RecapVatAmount = totalVatAmount / 100 * recapRowModel.RecapVat.Percentage;
                        _dynaOutboundProductTransactionRowsRecap.Add(recapRowModel);
                    }

                    /* Total Rows */
                    var noPalletMovementsRowModelNonVatTotal = _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowTotal && !x.IsRowVatTotal && !x.IsPalletMovementTotal);
                    var noPalletMovementsRowModelVatTotal = _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowTotal && x.IsRowVatTotal && !x.IsPalletMovementTotal);
                    // No final total is added when there are no non-pallet groups.
                    if (noPalletMovementsRowModelNonVatTotal.Any())
                    {
                        DynaOutboundProductTransactionRowModel finalRowModel = new DynaOutboundProductTransactionRowModel();
                        finalRowModel.IsRowTotal = true;
                        finalRowModel.IsFinalTotal = true;
                        finalRowModel.RecapParsedPriceDecimalsNumber = noPalletMovementsRowModelNonVatTotal.First().RecapParsedPriceDecimalsNumber;
                        finalRowModel.RecapAmountsTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.RecapAmountsTotal);
                        finalRowModel.InvoiceQuantitesTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.InvoiceQuantitesTotal);
                        finalRowModel.DiscountAmountsTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.DiscountAmountsTotal);
                        finalRowModel.RecapDiscountedAmountsTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.RecapDiscountedAmountsTotal);
                        finalRowModel.RecapVatAmountTotal = noPalletMovementsRowModelVatTotal.Sum(x => x.RecapVatAmount);
                        finalRowModel.RecapConaiAmountTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.RecapConaiAmountTotal);
                        finalRowModel.ExpensePerUnitTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.ExpensePerUnitTotal);
                        finalRowModel.ExpenseTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.ExpenseTotal);
                        finalRowModel.RowsTotalWithoutVat = noPalletMovementsRowModelNonVatTotal.Sum(x => x.RowsTotalWithoutVat);
                        // Net group totals plus the non-pallet VAT rows; groups of 100 and 50 with
                        // VAT rows of 22 and 11 give 150 + 33 = 183.
                        finalRowModel.RowsTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.RowsTotalWithoutVat) + noPalletMovementsRowModelVatTotal.Sum(x => x.RecapVatAmount);
                        finalRowModel.UdcTotal = noPalletMovementsRowModelNonVatTotal.Sum(x => x.UdcTotal);
                        _dynaOutboundProductTransactionRowsRecap.Add(finalRowModel);
                    }

                    // Raised after the collection is filled so that listeners of these two
                    // properties read them again.
                    NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapPalletMovements));
                    NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapNoPalletMovements));
                }
                return _dynaOutboundProductTransactionRowsRecap;
            }
        }
    }
}
