/*
 * Lazily builds a read-only recap of an outbound transaction's rows, interleaving the real row
 * models with synthetic total rows for display. Pallet-movement rows come first, sorted by row
 * number, followed by one VAT row per VAT rate and a pallet total. The remaining rows are then
 * grouped by their alternative and invoice measure-unit pair, each group followed by its own total
 * row. After the groups come per-rate VAT rows and a single final total. The result is cached in
 * the backing field, and two related properties are notified once it is built.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Recap list, built on first read. Real row models and synthetic total rows share one type
        /// and are told apart by the IsRowTotal, IsPalletMovementTotal and IsFinalTotal flags.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecap
        {
            get
            {
                // While the backing field is non-null, every later read returns the same
                // collection unchanged, so edits made after the first read are not reflected here.
                if(_dynaOutboundProductTransactionRowsRecap == null)
                {
                    _dynaOutboundProductTransactionRowsRecap = new ObservableCollection<DynaOutboundProductTransactionRowModel>();

                    // Wraps the entity's rows in a list view model only to obtain its ModelsList.
                    // The row models added below are those same wrapper objects, not copies.
                    var rows = new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, null, null).ModelsList;

                    // The pallet section is added only when some row that is not deleted is a
                    // pallet movement, so palletRows is never empty below.
                    if(rows.Any(x => x.Entity.IsDeleted == false && x.IsPalletMovement))
                    {
                        // This is a deferred query, so each Sum and First below re-runs the filter
                        // over rows.
                        var palletRows =
                            rows.Where(x => x.Entity.IsDeleted == false && x.IsPalletMovement == true);

                        foreach (var row in palletRows.OrderBy(x => x.Entity.RowNumber))
                        {
                            _dynaOutboundProductTransactionRowsRecap.Add(row);
                        }

                        #region Vat

                        // Distinct removes repeated VAT ids, so there is one recap row per rate.
                        var palletVatIds = rows.Where(x => x.Entity.IsDeleted == false && x.IsPalletMovement == true).Select(x => x.Entity.VatId).ToList().Distinct();

                        // Null and zero ids are filtered out before the foreach casts each id to
                        // int.
                        foreach (int vatId in palletVatIds.Where(x => x != null && x != 0))
                        {
                            var newTotalVatRow = new DynaOutboundProductTransactionRowModel();

                            newTotalVatRow.IsRowTotal = true;
                            newTotalVatRow.IsPalletMovementTotal = true;
                            // First throws if no Vat record has this id.
                            newTotalVatRow.RecapVat = DbContext.Vats.Where(x => x.Id == vatId).First();

                            // Like the row list above, this filter excludes deleted rows.
                            var recapAmountsTotal =
                                rows
                                    .Where(x => x.Entity.IsDeleted == false && x.IsPalletMovement == true && x.IsRowTotal == false && x.Entity.VatId == vatId)
                                    .Sum(x => x.RowsRecapAmount + x.ConaiAmount);

                            // The VAT is computed on the summed base rather than per row. For
                            // example, a base of 200 at 22 percent gives 200 / 100 * 22 = 44.
                            newTotalVatRow.RecapVatAmount = recapAmountsTotal / 100 * newTotalVatRow.RecapVat.Percentage;

                            _dynaOutboundProductTransactionRowsRecap.Add(newTotalVatRow);
                        }

                        #endregion Vat

                        var newTotalRow = new DynaOutboundProductTransactionRowModel();
                        // palletRows is not sorted here, so First takes the first pallet row in
                        // list order, not the lowest row number. Its decimals and measure units
                        // label the whole pallet total.
                        newTotalRow.RecapParsedPriceDecimalsNumber = palletRows.First().ParsedPriceDecimalsNumber;
                        newTotalRow.IsRowTotal = true;
                        newTotalRow.IsPalletMovementTotal = true;
                        newTotalRow.RecapSecondaryMeasureUnit = palletRows.First().SecondaryMeasureUnit;
                        newTotalRow.RecapInvoiceMeasureUnit = palletRows.First().InvoiceMeasureUnit;
                        // MainQuantitesTotal is filled from SecondaryQuantity, not from a main
                        // quantity.
                        newTotalRow.MainQuantitesTotal = palletRows.Sum(x => x.SecondaryQuantity);
                        newTotalRow.InvoiceQuantitesTotal = palletRows.Sum(x => x.Entity.InvoiceQuantity);
                        newTotalRow.RecapAmountsTotal = palletRows.Sum(x => x.RecapAmount);
                        newTotalRow.RecapVatAmountTotal = _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowVatTotal == true).Select(x => x.RecapVatAmount).DefaultIfEmpty(0).Sum();
                        newTotalRow.RecapConaiAmountTotal = palletRows.Sum(x => x.RecapConaiAmount);
                        newTotalRow.DiscountAmountsTotal = palletRows.Sum(x => x.DiscountAmount);
                        newTotalRow.RecapDiscountedAmountsTotal = palletRows.Sum(x => x.RecapDiscountedAmount);
                        // For each row, PreExpensePerUnit is used unless IsNullOrZero reports it
                        // as null or zero. Otherwise ExpensePerUnit is used, with null counting as
                        // 0.
                        newTotalRow.ExpensePerUnitTotal = palletRows.Sum(x => !x.Entity.PreExpensePerUnit.IsNullOrZero() ? x.Entity.PreExpensePerUnit.GetValueOrDefault() : x.Entity.ExpensePerUnit.GetValueOrDefault());
                        newTotalRow.ExpenseTotal = palletRows.Sum(x => x.ExpenseValue);
                        // At this point the collection holds only pallet rows and the pallet VAT
                        // rows just added, so only those VAT amounts are counted. For example,
                        // rows worth 100 and 50 without VAT, plus a single VAT row of 33, give
                        // 183.
                        newTotalRow.RowsTotal = palletRows.Sum(x => x.RowTotalWithoutVat) + _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowVatTotal == true).Select(x => x.RecapVatAmount).DefaultIfEmpty(0).Sum();
                        newTotalRow.UdcTotal = palletRows.Sum(x => x.Entity.UdcNumber);

                        _dynaOutboundProductTransactionRowsRecap.Add(newTotalRow);
                    }
                    // Anonymous-type Distinct compares both ids by value. The pairs are taken from
                    // pallet rows too, so a pair may match no non-pallet row.
                    var alternativeAndInvoiceMeasureUnitIds = rows.Where(x => x.Entity.IsDeleted == false).Select(x => new { x.AlternativeMeasureUnitId, x.InvoiceMeasureUnitId }).ToList().Distinct();

                    #region Rows

                    foreach (var secondaryAndInvoiceMeasureUnitId in alternativeAndInvoiceMeasureUnitIds)
                    {
                        var alternativeAndInvoiceMeasureUnitRows =
                            rows.Where(x => x.Entity.IsDeleted == false &&
                                            x.AlternativeMeasureUnitId == secondaryAndInvoiceMeasureUnitId.AlternativeMeasureUnitId &&
                                            x.InvoiceMeasureUnitId == secondaryAndInvoiceMeasureUnitId.InvoiceMeasureUnitId &&
                                            x.IsPalletMovement == false);

                        // Skips pairs that only pallet rows use, which would otherwise produce an
                        // empty group and make First throw.
                        if (alternativeAndInvoiceMeasureUnitRows.Any())
                        {

                            #region Rows

                            foreach (var row in alternativeAndInvoiceMeasureUnitRows.OrderBy(x => x.Entity.RowNumber))
                            {
                                _dynaOutboundProductTransactionRowsRecap.Add(row);
                            }

                            #endregion Rows

                            #region Row Totals

                            // Every row in the group shares the same unit pair, so the first row's
                            // units and decimals describe the whole group.
                            var newTotalRow = new DynaOutboundProductTransactionRowModel();

                            newTotalRow.IsRowTotal = true;
                            newTotalRow.RecapParsedPriceDecimalsNumber = alternativeAndInvoiceMeasureUnitRows.First().ParsedPriceDecimalsNumber;
                            newTotalRow.RecapSecondaryMeasureUnit = alternativeAndInvoiceMeasureUnitRows.First().SecondaryMeasureUnit;
                            newTotalRow.RecapInvoiceMeasureUnit = alternativeAndInvoiceMeasureUnitRows.First().InvoiceMeasureUnit;
                            newTotalRow.MainQuantitesTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.SecondaryQuantity);
                            newTotalRow.InvoiceQuantitesTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.Entity.InvoiceQuantity);
                            newTotalRow.RecapAmountsTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RecapAmount);
                            // Group VAT is the sum of each row's RecapTheoricalVatAmount, while
                            // the final total further down takes its VAT from the per-rate VAT
                            // rows.
                            newTotalRow.RecapVatAmountTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RecapTheoricalVatAmount);
                            newTotalRow.RecapConaiAmountTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RecapConaiAmount);
                            newTotalRow.DiscountAmountsTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.DiscountAmount);
                            newTotalRow.RecapDiscountedAmountsTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RecapDiscountedAmount);
                            newTotalRow.ExpensePerUnitTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => !x.Entity.PreExpensePerUnit.IsNullOrZero() ? x.Entity.PreExpensePerUnit.GetValueOrDefault() : x.Entity.ExpensePerUnit.GetValueOrDefault());
                            newTotalRow.ExpenseTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.ExpenseValue);
                            // RowsTotal sums each row's RowTotal. The final total does not read
                            // this value and rebuilds its own from RowsTotalWithoutVat.
                            newTotalRow.RowsTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RowTotal);
                            // RowsTotalWithoutVat is set here, and the final total sums it.
                            newTotalRow.RowsTotalWithoutVat = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.RowTotalWithoutVat);
                            newTotalRow.UdcTotal = alternativeAndInvoiceMeasureUnitRows.Sum(x => x.Entity.UdcNumber);

                            _dynaOutboundProductTransactionRowsRecap.Add(newTotalRow);

                            #endregion Row Totals
                        }
                    }

                    #endregion Rows

                    #region Vat

                    // Only non-pallet rows contribute here, because pallet VAT was already handled
                    // in the pallet section.
                    var vatIds = rows.Where(x => x.Entity.IsDeleted == false && x.IsPalletMovement == false).Select(x => x.Entity.VatId).ToList().Distinct();

                    foreach (int vatId in vatIds.Where(x => x != null && x != 0))
                    {
                        var newTotalVatRow = new DynaOutboundProductTransactionRowModel();

                        newTotalVatRow.IsRowTotal = true;
                        newTotalVatRow.RecapVat = DbContext.Vats.Where(x => x.Id == vatId).First();

                        // The IsRowTotal filter keeps synthetic totals out, although rows holds
                        // only real row models at this point.
                        var recapAmountsTotal =
                            rows
                                .Where(x => x.Entity.IsDeleted == false && x.IsPalletMovement == false && x.IsRowTotal == false && x.Entity.VatId == vatId)
                                .Sum(x => x.RowsRecapAmount + x.ConaiAmount);

                        // Uses the same base / 100 * percentage formula as the pallet VAT rows.
                        newTotalVatRow.RecapVatAmount = recapAmountsTotal / 100 * newTotalVatRow.RecapVat.Percentage;

                        _dynaOutboundProductTransactionRowsRecap.Add(newTotalVatRow);
                    }
                    #endregion Vat

            #region Totals

            // Keeps the total rows that are neither VAT rows nor pallet totals, which in practice
            // means the per-group totals built above. Pallet figures are therefore left out of the
            // final total.
            var rowTotalRows = _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowTotal == true && x.IsRowVatTotal == false && x.IsPalletMovementTotal == false);

                    // Keeps the VAT rows not flagged as pallet totals, so the pallet VAT rows,
                    // which carry IsPalletMovementTotal, are excluded.
                    var rowVatTotalRows = _dynaOutboundProductTransactionRowsRecap.Where(x => x.IsRowTotal == true && x.IsRowVatTotal == true && x.IsPalletMovementTotal == false);

                    // A final total exists only when at least one non-pallet group was built. A
                    // transaction with only pallet rows ends with the pallet total.
                    if (rowTotalRows.Any())
                    {

                        var newTotalRow = new DynaOutboundProductTransactionRowModel();

                        newTotalRow.IsRowTotal = true;
                        newTotalRow.IsFinalTotal = true;
                        // The price decimals are copied from the first group total, which in turn
                        // took them from the first row of its group.
                        newTotalRow.RecapParsedPriceDecimalsNumber = rowTotalRows.First().RecapParsedPriceDecimalsNumber;
                        newTotalRow.RecapAmountsTotal = rowTotalRows.Sum(x => x.RecapAmountsTotal);
                        newTotalRow.InvoiceQuantitesTotal = rowTotalRows.Sum(x => x.InvoiceQuantitesTotal);
                        newTotalRow.DiscountAmountsTotal = rowTotalRows.Sum(x => x.DiscountAmountsTotal);
                        newTotalRow.RecapDiscountedAmountsTotal = rowTotalRows.Sum(x => x.RecapDiscountedAmountsTotal);
                        // VAT is summed from the per-rate VAT rows rather than from the groups'
                        // RecapVatAmountTotal.
                        newTotalRow.RecapVatAmountTotal = rowVatTotalRows.Sum(x => x.RecapVatAmount);
                        newTotalRow.RecapConaiAmountTotal = rowTotalRows.Sum(x => x.RecapConaiAmountTotal);
                        newTotalRow.ExpensePerUnitTotal = rowTotalRows.Sum(x => x.ExpensePerUnitTotal);
                        newTotalRow.ExpenseTotal = rowTotalRows.Sum(x => x.ExpenseTotal);
                        newTotalRow.RowsTotalWithoutVat = rowTotalRows.Sum(x => x.RowsTotalWithoutVat);
                        // For example, groups worth 100 and 50 without VAT and VAT rows of 22 and
                        // 11 give 150 + 33 = 183.
                        newTotalRow.RowsTotal = rowTotalRows.Sum(x => x.RowsTotalWithoutVat) + rowVatTotalRows.Sum(x => x.RecapVatAmount);
                        newTotalRow.UdcTotal = rowTotalRows.Sum(x => x.UdcTotal);

                        _dynaOutboundProductTransactionRowsRecap.Add(newTotalRow);
                    }

                    #endregion Totals
                    // Raised only after the whole collection is built, so listeners of these two
                    // properties re-read them once the recap exists.
                    NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapPalletMovements));
                    NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapNoPalletMovements));
                }
                // Returns the cached collection, whether it was built on this call or an earlier
                // one.
                return _dynaOutboundProductTransactionRowsRecap;
            }
        }
    }
}
