/*
 * Writes one block per product into a single SpreadsheetLight workbook. Each block holds a header
 * with the product's details and a per-deposit stock pair from _getStockWarning, then the
 * product's most recent movement rows of UDC-handled transaction types, then per-deposit load and
 * unload totals, balances and a grand total. Every deposit gets two adjacent columns (loads,
 * unloads) in a "Movimenti" section and the same two in a "Bancali" section 2n columns further
 * right, so a movement cell and its UDC counterpart always differ by deposits*2 columns.
 * _getRowStyle supplies the fills that mark matching, mismatching and not-handled cells. The row
 * counter runs across all products, and the finished workbook is saved on the Desktop and its path
 * returned.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.String;
using MongoDB.Bson;
using Newtonsoft.Json;
using SpreadsheetLight;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZetaLongPaths;

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns the full path of the saved .xlsx. productIds are exported in list order, one
        /// block each. results caps how many movement rows are listed per product, and older ones
        /// are folded into a single summary row. An empty list still produces and saves a workbook
        /// with no blocks.
        /// </summary>
        public static string GetDisalignedProductsXls(
          List<int> productIds,
          int results = 20)
        {
            string path = string.Empty;
            string resultPath = string.Empty;
            // One document and its default sheet collect every product's block; nothing is written
            // to disk until SaveAs at the end.
            SLDocument slDocument = new SLDocument();
            SLStyle headerStyle = new SLStyle();
            // Used on label cells and, later, across the whole summary area of each block.
            headerStyle.Font.FontSize = new double?((double)13);
            // Single-side thin black borders, set on individual cells to outline each block and to
            // separate its Movimenti and Bancali sections.
            SLStyle topBorderStyle = new SLStyle();
            topBorderStyle.SetTopBorder(DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin, Color.Black);
            SLStyle bottomBorderStyle = new SLStyle();
            bottomBorderStyle.SetBottomBorder(DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin, Color.Black);
            SLStyle rightBorderStyle = new SLStyle();
            rightBorderStyle.SetRightBorder(DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin, Color.Black);
            SLStyle leftBorderStyle = new SLStyle();
            leftBorderStyle.SetLeftBorder(DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin, Color.Black);
            // Red marks a movement figure that differs from its UDC figure, green marks an
            // agreeing pair and yellow marks a deposit that is not UDC-handled. The two order
            // colours tint the Commessa cell of movement rows.
            SLStyle mismatchStyle = _getRowStyle(_red, _gray);
            SLStyle matchStyle = _getRowStyle(_green, _gray);
            SLStyle notHandledStyle = _getRowStyle(_yellow, _gray);
            SLStyle productionOrderStyle = _getRowStyle(System.Drawing.Color.MediumSeaGreen, _gray);
            SLStyle shippingOrderStyle = _getRowStyle(System.Drawing.Color.CornflowerBlue, _gray);
            // Shared across products: each block starts where the previous one stopped, with one
            // blank row between blocks.
            int row = 1;
            foreach (int productId in productIds)
            {
                int column = 1;
                // Columns 1–6 hold document and product fields, and deposits start at column 7.
                // With n deposits, Movimenti uses columns 7..6+2n and Bancali uses 7+2n..6+4n,
                // with two columns (load, unload) per deposit.
                int firstDepositColumn = 7;
                // Each product gets its own context, disposed once its block is complete. The
                // items built later are read only inside this scope.
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    ProductModel productModel = new ProductModel(productId, db);
                    bool updated;
                    int previousRow;
                    int previousColumn;
                    List<DisalignedProductItem> items;
                    // Supplies the deposits of this product together with a pair of stock figures
                    // per deposit.
                    Dictionary<string, object> stockWarning = productModel._getStockWarning(out updated);
                    // Widths are reset for every product; columns 7 to 29 get 18 regardless of how
                    // many deposits exist.
                    slDocument.SetColumnWidth(1, 30.0);
                    slDocument.SetColumnWidth(2, 20.0);
                    slDocument.SetColumnWidth(3, 25.0);
                    slDocument.SetColumnWidth(4, 30.0);
                    slDocument.SetColumnWidth(5, 30.0);
                    slDocument.SetColumnWidth(6, 20.0);
                    for (column = firstDepositColumn; column < 30; ++column)
                        slDocument.SetColumnWidth(column, 18.0);
                    slDocument.SetCellValue(row, 1, "Codice - Famiglia Prodotto");
                    slDocument.SetCellStyle(row, 1, headerStyle);
                    // Merging columns 2 and 3 matches the merged description cells in the product
                    // rows below.
                    slDocument.MergeWorksheetCells(row, 2, row, 3);
                    slDocument.SetCellValue(row, 2, "Descrizione - Categoria Merceologica");
                    slDocument.SetCellStyle(row, 2, headerStyle);
                    slDocument.SetCellValue(row, 4, "2a Descrizione - Unità di Misura");
                    slDocument.SetCellStyle(row, 4, headerStyle);
                    slDocument.SetCellValue(row, 5, "3a Descrizione - Stato");
                    slDocument.SetCellStyle(row, 5, headerStyle);
                    slDocument.SetCellValue(row, 6, "");
                    slDocument.SetCellStyle(row, 6, headerStyle);
                    slDocument.SetCellStyle(row, 6, rightBorderStyle);
                    // Bottom border under the six field columns of the first header row.
                    for (int index = 0; index < firstDepositColumn - 1; ++index)
                        slDocument.SetCellStyle(row, index + 1, bottomBorderStyle);
                    column = firstDepositColumn;
                    // If the entry holds another type, `as` yields null and the Keys access on the
                    // next line throws. The pair's Key is shown under Movimenti and its Value
                    // under Bancali. The deposit order taken from Keys fixes the column order for
                    // every row of this block.
                    Dictionary<Deposit, KeyValuePair<Decimal, Decimal>> depositStocks = stockWarning["DepositsWithStocks"] as Dictionary<Deposit, KeyValuePair<Decimal, Decimal>>;
                    List<Deposit> deposits = depositStocks.Keys.ToList<Deposit>();
                    // Example: with 3 deposits, lastColumn = 7 − 1 + 3*4 = 18.
                    int lastColumn = firstDepositColumn - 1 + deposits.Count<Deposit>() * 4;
                    for (int index = 0; index <= lastColumn; ++index)
                        slDocument.SetCellStyle(row, index, topBorderStyle);
                    // With 3 deposits, "Movimenti" spans columns 7–12 and "Bancali" spans 13–18. A
                    // right border on the last cell of each span, and on the cell below it,
                    // separates the sections.
                    slDocument.MergeWorksheetCells(row, column, row, column + deposits.Count<Deposit>() * 2 - 1);
                    slDocument.SetCellValue(row, column, "Movimenti");
                    slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2 - 1, rightBorderStyle);
                    slDocument.SetCellStyle(row + 1, column + deposits.Count<Deposit>() * 2 - 1, rightBorderStyle);
                    slDocument.MergeWorksheetCells(row, column + deposits.Count<Deposit>() * 2, row, column + deposits.Count<Deposit>() * 4 - 1);
                    slDocument.SetCellValue(row, column + deposits.Count<Deposit>() * 2, "Bancali");
                    slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 4 - 1, rightBorderStyle);
                    slDocument.SetCellStyle(row + 1, column + deposits.Count<Deposit>() * 4 - 1, rightBorderStyle);
                    // Second header row: deposit names, product code and descriptions.
                    ++row;
                    // Two passes write each deposit name over its merged pair, first in Movimenti
                    // and then in Bancali, leaving column at 7+4n.
                    for (int index = 0; index < 2; ++index)
                    {
                        foreach (Deposit deposit1 in deposits)
                        {
                            slDocument.MergeWorksheetCells(row, column, row, column + 1);
                            slDocument.SetCellValue(row, column, deposit1.Description);
                            column += 2;
                        }
                    }
                    slDocument.SetCellValue(row, 1, productModel.Entity.Code);
                    slDocument.MergeWorksheetCells(row, 2, row, 3);
                    slDocument.SetCellValue(row, 2, productModel.Entity.Description1);
                    slDocument.SetCellValue(row, 4, productModel.Entity.Description2);
                    slDocument.SetCellValue(row, 5, productModel.Entity.Description3);
                    slDocument.SetCellStyle(row, firstDepositColumn - 1, rightBorderStyle);
                    ++row;
                    // Third header row: product group, category (blank when there is none), main
                    // unit, status, and each deposit's stock pair.
                    slDocument.SetCellValue(row, 1, productModel.ProductGroup.Description);
                    slDocument.MergeWorksheetCells(row, 2, row, 3);
                    slDocument.SetCellValue(row, 2, productModel.ProductCategory?.Description ?? string.Empty);
                    slDocument.SetCellValue(row, 4, productModel.MainMeasureUnit.Code);
                    slDocument.SetCellValue(row, 5, productModel.ProductStatus.Description);
                    slDocument.SetCellStyle(row, firstDepositColumn - 1, rightBorderStyle);
                    for (int index = 0; index < lastColumn; ++index)
                        slDocument.SetCellStyle(row, index + 1, bottomBorderStyle);
                    column = firstDepositColumn;
                    // The first loop leaves column at the start of Bancali, so the second loop
                    // writes each deposit's Value under that deposit's Bancali name.
                    foreach (Deposit key in deposits)
                    {
                        slDocument.MergeWorksheetCells(row, column, row, column + 1);
                        slDocument.SetCellValue(row, column, depositStocks[key].Key);
                        column += 2;
                    }
                    foreach (Deposit key in deposits)
                    {
                        slDocument.MergeWorksheetCells(row, column, row, column + 1);
                        slDocument.SetCellValue(row, column, depositStocks[key].Value);
                        column += 2;
                    }
                    column = firstDepositColumn;
                    // Colours the left cell of each pair in both sections. It is yellow when the
                    // deposit is not UDC-handled, otherwise red when Key and Value differ and
                    // green when they are equal. column + 2n is the same deposit's Bancali cell.
                    foreach (Deposit key in deposits)
                    {
                        if (!key.IsUdcHandled)
                        {
                            slDocument.SetCellStyle(row, column, notHandledStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, notHandledStyle);
                        }
                        else if (depositStocks[key].Key != depositStocks[key].Value)
                        {
                            slDocument.SetCellStyle(row, column, mismatchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, mismatchStyle);
                        }
                        else
                        {
                            slDocument.SetCellStyle(row, column, matchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, matchStyle);
                        }
                        column += 2;
                    }
                    // Left borders open each section and a right border closes the block on the
                    // stock row.
                    slDocument.SetCellStyle(row, firstDepositColumn, leftBorderStyle);
                    slDocument.SetCellStyle(row, firstDepositColumn + deposits.Count<Deposit>() * 2, leftBorderStyle);
                    slDocument.SetCellStyle(row, firstDepositColumn - 1 + deposits.Count<Deposit>() * 4, rightBorderStyle);
                    ++row;
                    // Fourth header row: titles for the movement columns, then Carichi/Scarichi
                    // (loads/unloads) under every deposit in both sections.
                    slDocument.SetCellValue(row, 1, "Numero Documento");
                    slDocument.SetCellStyle(row, 1, headerStyle);
                    slDocument.SetCellValue(row, 2, "Data");
                    slDocument.SetCellStyle(row, 2, headerStyle);
                    slDocument.SetCellValue(row, 3, "Tipologia");
                    slDocument.SetCellStyle(row, 3, headerStyle);
                    slDocument.SetCellValue(row, 4, "Intestatario");
                    slDocument.SetCellStyle(row, 4, headerStyle);
                    slDocument.SetCellValue(row, 5, "Deposito");
                    slDocument.SetCellStyle(row, 5, headerStyle);
                    slDocument.SetCellValue(row, 6, "Commessa");
                    slDocument.SetCellStyle(row, 6, headerStyle);
                    column = firstDepositColumn;
                    for (int index = 0; index < 2; ++index)
                    {
                        foreach (Deposit deposit in deposits)
                        {
                            slDocument.SetCellValue(row, column, "Carichi");
                            slDocument.SetCellStyle(row, column, headerStyle);
                            ++column;
                            slDocument.SetCellValue(row, column, "Scarichi");
                            slDocument.SetCellStyle(row, column, headerStyle);
                            ++column;
                        }
                    }
                    for (int index = 0; index < lastColumn; ++index)
                        slDocument.SetCellStyle(row, index + 1, bottomBorderStyle);
                    ++row;

                    // Lists only non-deleted rows for this product whose transaction type is
                    // UDC-handled. Ids are fetched first, and each is wrapped in a
                    // DisalignedProductItem in memory. The list is sorted by movement date, with
                    // loads before unloads on the same date because descending order on a bool
                    // puts true first.
                    items = db.ProductTransactionRows.Where<ProductTransactionRow>(x => x.ProductId == productId && !x.IsDeleted && x.ProductTransaction.TransactionType.IsUdcHandled)
                        .Select<ProductTransactionRow, int>(x => x.Id)
                        .ToList<int>()
                        .Select<int, DisalignedProductItem>(x => new DisalignedProductItem(x))
                        .OrderBy<DisalignedProductItem, DateTime>(x => x.MovementDate)
                        .ThenByDescending<DisalignedProductItem, bool>(x => x.IsLoad)
                        .ToList<DisalignedProductItem>();

                    // When there are at least `results` items, an extra row is reserved for
                    // everything older than the listed ones. Example: 25 items with results 20
                    // give a row labelled with the document number of item 6, the first one
                    // listed, and items 1–5 are summed into this row later. With exactly 20 items
                    // the row still appears and its sums stay zero.
                    if (items.Count<DisalignedProductItem>() >= results)
                    {
                        slDocument.MergeWorksheetCells(row, 1, row, 5);
                        slDocument.SetCellValue(row, 1, "Movimenti antecedenti " + items.Skip<DisalignedProductItem>(items.Count<DisalignedProductItem>() - results).First<DisalignedProductItem>().ProductTransactionRow.ProductTransaction.DocumentNumber);
                        ++row;
                    }

                    // Lists the last `results` items. Math.Max keeps the skip at zero when fewer
                    // exist, so then all items are listed.
                    foreach (DisalignedProductItem disalignedProductItem in items.Skip<DisalignedProductItem>(Math.Max(0, items.Count() - results)).ToList())
                    {
                        slDocument.SetCellValue(row, 1, disalignedProductItem.ProductTransactionRow.ProductTransaction.DocumentNumber);
                        slDocument.SetCellValue(row, 2, disalignedProductItem.MovementDate.ToString("yyyy/MM/dd"));
                        slDocument.SetCellValue(row, 3, disalignedProductItem.ProductTransactionRow.ProductTransaction.TransactionType.Description);
                        slDocument.SetCellValue(row, 4, disalignedProductItem.Holder);
                        slDocument.SetCellValue(row, 5, disalignedProductItem.Deposit);
                        // The Commessa cell is tinted blue when the row is shipping-order-only and
                        // sea green when it is production-order-only. If both are true, the
                        // production colour is applied last and wins.
                        slDocument.SetCellValue(row, 6, disalignedProductItem.OrderRowString);
                        if (disalignedProductItem.ShippingOrderOnly)
                            slDocument.SetCellStyle(row, 6, shippingOrderStyle);
                        if (disalignedProductItem.ProductionOrderOnly)
                            slDocument.SetCellStyle(row, 6, productionOrderStyle);
                        // Each deposit consumes exactly two columns in every branch. After this
                        // loop, column sits at 7+2n, the start of Bancali, ready for the next
                        // loop.
                        column = firstDepositColumn;
                        foreach (Deposit key in deposits)
                        {
                            // For the row's own deposit, a load goes in the left (Carichi) cell as
                            // the signed MainQuantity and an unload goes in the right (Scarichi)
                            // cell as its absolute value. Red marks a UDC-handled deposit whose
                            // UDC quantity differs from the absolute movement quantity.
                            if (key.Id == disalignedProductItem.DepositId)
                            {
                                if (disalignedProductItem.IsLoad)
                                {
                                    slDocument.SetCellValue(row, column, disalignedProductItem.ProductTransactionRow.MainQuantity);
                                    if (disalignedProductItem.IsDepositUDCHandled && Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.UDCQuantity)
                                        slDocument.SetCellStyle(row, column, mismatchStyle);
                                    column += 2;
                                }
                                else
                                {
                                    ++column;
                                    slDocument.SetCellValue(row, column, Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity));
                                    if (disalignedProductItem.IsDepositUDCHandled && Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.UDCQuantity)
                                        slDocument.SetCellStyle(row, column, mismatchStyle);
                                    ++column;
                                }
                            }
                            else if (key.Id == disalignedProductItem.HolderDepositId)
                            {
                                if (disalignedProductItem.IsLoadHolderDeposit.Value)
                                {
                                    slDocument.SetCellValue(row, column, disalignedProductItem.ProductTransactionRow.MainQuantity);
                                    if (disalignedProductItem.IsHolderDepositUDCHandled.Value && Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.HolderUDCQuantity)
                                        slDocument.SetCellStyle(row, column, mismatchStyle);
                                    column += 2;
                                }
                                else
                                {
                                    ++column;
                                    // An unload on the holder deposit is shown only when the
                                    // transaction's treatment is not the inbound one, or when the
                                    // row's return type is IntelligentInventoryCountSn. Otherwise
                                    // the cell stays empty, but the column still advances.
                                    if (disalignedProductItem.ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId != DynaTransactionTypeModel.InboundTreatmentId || disalignedProductItem.ProductTransactionRow.ReturnType.GetValueOrDefault() == ReturnType.IntelligentInventoryCountSn)
                                    {
                                        slDocument.SetCellValue(row, column, Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity));
                                        if (disalignedProductItem.IsHolderDepositUDCHandled.Value && Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.HolderUDCQuantity)
                                            slDocument.SetCellStyle(row, column, mismatchStyle);
                                    }
                                    ++column;
                                }
                            }
                            else
                                column += 2;
                        }
                        // Bancali part: writes the UDC quantity instead of the movement quantity,
                        // and only for UDC-handled deposits. The cell is red when the UDC quantity
                        // differs from the absolute MainQuantity. A holder deposit that is not
                        // UDC-handled leaves both its cells empty.
                        foreach (Deposit deposit in deposits)
                        {
                            if (deposit.Id == disalignedProductItem.DepositId && disalignedProductItem.IsDepositUDCHandled)
                            {
                                if (disalignedProductItem.IsLoad)
                                {
                                    slDocument.SetCellValue(row, column, disalignedProductItem.UDCQuantity);
                                    if (Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.UDCQuantity)
                                        slDocument.SetCellStyle(row, column, mismatchStyle);
                                    column += 2;
                                }
                                else
                                {
                                    ++column;
                                    slDocument.SetCellValue(row, column, disalignedProductItem.UDCQuantity);
                                    if (Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.UDCQuantity)
                                        slDocument.SetCellStyle(row, column, mismatchStyle);
                                    ++column;
                                }
                            }
                            else if (deposit.Id == disalignedProductItem.HolderDepositId)
                            {
                                if (disalignedProductItem.IsHolderDepositUDCHandled.Value)
                                {
                                    if (disalignedProductItem.IsLoadHolderDeposit.Value)
                                    {
                                        slDocument.SetCellValue(row, column, disalignedProductItem.HolderUDCQuantity);
                                        if (Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.HolderUDCQuantity)
                                            slDocument.SetCellStyle(row, column, mismatchStyle);
                                        column += 2;
                                    }
                                    else
                                    {
                                        ++column;
                                        slDocument.SetCellValue(row, column, disalignedProductItem.HolderUDCQuantity);
                                        if (Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity) != disalignedProductItem.HolderUDCQuantity)
                                            slDocument.SetCellStyle(row, column, mismatchStyle);
                                        ++column;
                                    }
                                }
                                else
                                    column = column + 2;
                            }
                            else
                                column += 2;
                        }
                        ++row;
                    }
                    // Row after the list: TOT CARICHI and TOT SCARICHI titles in both sections.
                    column = firstDepositColumn;
                    for (int index = 0; index < 2; ++index)
                    {
                        foreach (Deposit key in deposits)
                        {
                            slDocument.SetCellValue(row, column, "TOT CARICHI");
                            slDocument.SetCellStyle(row, column, headerStyle);
                            ++column;
                            slDocument.SetCellValue(row, column, "TOT SCARICHI");
                            slDocument.SetCellStyle(row, column, headerStyle);
                            ++column;
                        }
                    }
                    ++row;
                    column = firstDepositColumn;
                    // totalBalance sums loads − unloads over all deposits and totalUdcBalance sums
                    // the UDC equivalent. notHandledBalance collects only the movement balance of
                    // deposits that are not UDC-handled.
                    Decimal totalBalance = 0;
                    Decimal notHandledBalance = 0;
                    Decimal totalUdcBalance = 0;
                    foreach (Deposit deposit in deposits)
                    {
                        Decimal loads = 0.0M;
                        Decimal unloads = 0.0M;
                        Decimal udcLoads = 0.0M;
                        Decimal udcUnloads = 0.0M;
                        // The older, unlisted items are summed first and the listed items are
                        // added afterwards, so the totals row covers every item in both cases.
                        if (items.Count<DisalignedProductItem>() >= results)
                        {
                            // Take(count − results) selects exactly the items before the listed
                            // window; it selects none when the count equals results.
                            foreach (DisalignedProductItem disalignedProductItem in items.Take<DisalignedProductItem>(items.Count<DisalignedProductItem>() - results).ToList<DisalignedProductItem>())
                            {
                                // Attribution follows the listing: the own deposit uses IsLoad and
                                // UDCQuantity, and the holder deposit uses IsLoadHolderDeposit and
                                // HolderUDCQuantity.
                                if (deposit.Id == disalignedProductItem.DepositId)
                                {
                                    if (disalignedProductItem.IsLoad)
                                    {
                                        loads += disalignedProductItem.ProductTransactionRow.MainQuantity;
                                        udcLoads += disalignedProductItem.UDCQuantity;
                                    }
                                    else
                                    {
                                        unloads += Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity);
                                        udcUnloads += disalignedProductItem.UDCQuantity;
                                    }
                                }
                                else if (deposit.Id == disalignedProductItem.HolderDepositId)
                                {
                                    if (disalignedProductItem.IsLoadHolderDeposit.Value)
                                    {
                                        loads += disalignedProductItem.ProductTransactionRow.MainQuantity;
                                        udcLoads += disalignedProductItem.HolderUDCQuantity;
                                    }
                                    else
                                    {
                                        unloads += Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity);
                                        udcUnloads += disalignedProductItem.HolderUDCQuantity;
                                    }
                                }
                            }
                            // Recovers the reserved row. row is now the totals row, which lies
                            // results + 2 rows below it (the listed rows plus the TOT title row).
                            // Example: reserved row 10, listed rows 11–30, titles on 31, totals on
                            // 32; 32 − 22 = 10.
                            previousRow = row - (results + 2);
                            previousColumn = column;
                            // Writes the older items' sums into this deposit's pair, with movement
                            // figures in Movimenti and UDC figures 2n columns to the right. The
                            // same variables then keep accumulating the listed items for the
                            // totals row.
                            slDocument.SetCellValue(previousRow, previousColumn, loads);
                            slDocument.SetCellValue(previousRow, previousColumn + deposits.Count<Deposit>() * 2, udcLoads);
                            ++previousColumn;
                            slDocument.SetCellValue(previousRow, previousColumn, unloads);
                            slDocument.SetCellValue(previousRow, previousColumn + deposits.Count<Deposit>() * 2, udcUnloads);
                        }
                        // Adds the listed items using the same own-deposit and holder-deposit
                        // attribution.
                        foreach (DisalignedProductItem disalignedProductItem in items.Skip<DisalignedProductItem>(Math.Max(0, items.Count() - results)).ToList())
                        {
                            if (deposit.Id == disalignedProductItem.DepositId)
                            {
                                if (disalignedProductItem.IsLoad)
                                {
                                    loads += disalignedProductItem.ProductTransactionRow.MainQuantity;
                                    udcLoads += disalignedProductItem.UDCQuantity;
                                }
                                else
                                {
                                    unloads += Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity);
                                    udcUnloads += disalignedProductItem.UDCQuantity;
                                }
                            }
                            else if (deposit.Id == disalignedProductItem.HolderDepositId)
                            {
                                if (disalignedProductItem.IsLoadHolderDeposit.Value)
                                {
                                    loads += disalignedProductItem.ProductTransactionRow.MainQuantity;
                                    udcLoads += disalignedProductItem.HolderUDCQuantity;
                                }
                                else
                                {
                                    unloads += Math.Abs(disalignedProductItem.ProductTransactionRow.MainQuantity);
                                    udcUnloads += disalignedProductItem.HolderUDCQuantity;
                                }
                            }
                        }
                        // Applies the label style to the deposit columns of the totals row and the
                        // three rows below it. This happens before this deposit's colours are set.
                        for (int index = firstDepositColumn; index < firstDepositColumn + deposits.Count<Deposit>() * 4; ++index)
                        {
                            for (int styledRow = row; styledRow < row + 4; ++styledRow)
                                slDocument.SetCellStyle(styledRow, index, headerStyle);
                        }
                        // The totals row holds signed loads and absolute unloads. Colouring
                        // follows the stock-row rule: yellow for a deposit that is not
                        // UDC-handled, red when the movement and UDC figures differ, green when
                        // they are equal.
                        slDocument.SetCellValue(row, column, loads);
                        slDocument.SetCellValue(row, column + deposits.Count<Deposit>() * 2, udcLoads);
                        if (!deposit.IsUdcHandled)
                        {
                            slDocument.SetCellStyle(row, column, notHandledStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, notHandledStyle);
                        }
                        else if (loads != udcLoads)
                        {
                            slDocument.SetCellStyle(row, column, mismatchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, mismatchStyle);
                        }
                        else
                        {
                            slDocument.SetCellStyle(row, column, matchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, matchStyle);
                        }
                        ++column;
                        slDocument.SetCellValue(row, column, unloads);
                        slDocument.SetCellValue(row, column + deposits.Count<Deposit>() * 2, udcUnloads);
                        if (!deposit.IsUdcHandled)
                        {
                            slDocument.SetCellStyle(row, column, notHandledStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, notHandledStyle);
                        }
                        else if (unloads != udcUnloads)
                        {
                            slDocument.SetCellStyle(row, column, mismatchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, mismatchStyle);
                        }
                        else
                        {
                            slDocument.SetCellStyle(row, column, matchStyle);
                            slDocument.SetCellStyle(row, column + deposits.Count<Deposit>() * 2, matchStyle);
                        }
                        // The row below holds each deposit's balance merged across its pair: the
                        // movement balance in Movimenti and the UDC balance in Bancali, coloured
                        // by the same rule. Example: loads 50 and unloads 30 against UDC 50 and 25
                        // give 20 against 25, so both cells turn red.
                        slDocument.MergeWorksheetCells(row + 1, column - 1, row + 1, column);
                        slDocument.SetCellValue(row + 1, column - 1, loads - unloads);
                        slDocument.MergeWorksheetCells(row + 1, column - 1 + deposits.Count<Deposit>() * 2, row + 1, column + deposits.Count<Deposit>() * 2);
                        slDocument.SetCellValue(row + 1, column - 1 + deposits.Count<Deposit>() * 2, udcLoads - udcUnloads);
                        if (!deposit.IsUdcHandled)
                        {
                            slDocument.SetCellStyle(row + 1, column - 1, notHandledStyle);
                            slDocument.SetCellStyle(row + 1, column - 1 + deposits.Count<Deposit>() * 2, notHandledStyle);
                        }
                        else if (loads - unloads != udcLoads - udcUnloads)
                        {
                            slDocument.SetCellStyle(row + 1, column - 1, mismatchStyle);
                            slDocument.SetCellStyle(row + 1, column - 1 + deposits.Count<Deposit>() * 2, mismatchStyle);
                        }
                        else
                        {
                            slDocument.SetCellStyle(row + 1, column - 1, matchStyle);
                            slDocument.SetCellStyle(row + 1, column - 1 + deposits.Count<Deposit>() * 2, matchStyle);
                        }
                        ++column;
                        totalUdcBalance = totalUdcBalance + udcLoads - udcUnloads;
                        totalBalance = totalBalance + loads - unloads;
                        // Only deposits that are not UDC-handled add to this balance.
                        notHandledBalance = deposit.IsUdcHandled ? notHandledBalance : notHandledBalance + loads - unloads;
                    }
                    // Moves from the totals row past the balance row to the grand-total row.
                    row += 2;
                    column = firstDepositColumn;
                    slDocument.MergeWorksheetCells(row, column, row, column + deposits.Count<Deposit>() * 2 - 1);
                    // Each grand total is merged across its whole section.
                    slDocument.SetCellValue(row, column, totalBalance);
                    column += deposits.Count<Deposit>() * 2;
                    slDocument.MergeWorksheetCells(row, column, row, column + deposits.Count<Deposit>() * 2 - 1);
                    slDocument.SetCellValue(row, column, totalUdcBalance);
                    // Compares the movement balance of UDC-handled deposits only with the UDC
                    // balance. Example: a handled deposit nets 10, a non-handled one nets 4 and
                    // the UDC balance is 10; 14 − 4 = 10, so both cells turn green.
                    if (totalBalance - notHandledBalance != totalUdcBalance)
                    {
                        slDocument.SetCellStyle(row, firstDepositColumn, mismatchStyle);
                        slDocument.SetCellStyle(row, firstDepositColumn + deposits.Count<Deposit>() * 2, mismatchStyle);
                    }
                    else
                    {
                        slDocument.SetCellStyle(row, firstDepositColumn, matchStyle);
                        slDocument.SetCellStyle(row, firstDepositColumn + deposits.Count<Deposit>() * 2, matchStyle);
                    }
                    // Draws the right border of the block by walking upward from the grand total
                    // row, covering the listed movements plus the fixed rows of this product's block.
                    for (int index = 0; index < Math.Min(items.Count<DisalignedProductItem>(), results) + (items.Count<DisalignedProductItem>() >= results ? 8 : 7); ++index)
                        slDocument.SetCellStyle(row - index, firstDepositColumn - 1 + deposits.Count<Deposit>() * 4, rightBorderStyle);
                    // Puts a bottom border under the grand-total row, then leaves one empty row
                    // before the next product.
                    ++row;
                    for (int index = 0; index < lastColumn; ++index)
                        slDocument.SetCellStyle(row - 1, index + 1, bottomBorderStyle);
                    ++row;
                }
            }
            // Saves to Export\Excel under the current user's Desktop, creating the folder if it is
            // missing. The name combines the company code and today's date as yyyyMMdd, passed
            // through MakeValidFileName.
            string exportFolder = "\\Export\\Excel";
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + exportFolder;
            string fileName = "Export_ArticoliDisallineati_" + CustomizedCode.CompanyCode + "_" + System.DateTime.Now.ToString("yyyyMMdd");
            string validFileName = StringExtensions.MakeValidFileName(fileName);
            if (!ZlpIOHelper.DirectoryExists(folder))
                ZlpIOHelper.CreateDirectory(folder);
            if (path != string.Empty)
                folder = path;
            slDocument.SaveAs(folder + "\\" + validFileName + ".xlsx");
            // The returned path is built the same way as the one passed to SaveAs.
            resultPath = folder + "\\" + validFileName + ".xlsx";
            return resultPath;
        }

        /// <summary>
        /// Sets a LightGray pattern whose foreground and background are both primary, so the cell
        /// shows the primary colour.
        /// </summary>
        public static SLStyle _getRowStyle(System.Drawing.Color primary, System.Drawing.Color secondary)
        {
            SLStyle slStyle = new SLStyle();
            slStyle.Fill.SetPattern(DocumentFormat.OpenXml.Spreadsheet.PatternValues.LightGray, primary, primary);
            return slStyle;
        }
    }
}
