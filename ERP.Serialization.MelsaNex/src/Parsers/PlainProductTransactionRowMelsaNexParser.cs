/*
 * Produces flat object models for product transaction rows and works out the square metres per
 * unit of a product. Encode reads the row's transaction, measure units, customer and currency
 * through navigation properties. It then calls GetM2UnitFromProduct, which opens its own context,
 * and GetM2UnitFromBom picks the area according to the BOM type and two application settings.
 * EncodeMany instead takes invoice view rows and looks up the currency and customer for each one
 * in a shared context.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class PlainProductTransactionRowMelsaNexParser : BaseMelsaNexParser
    {
        public static PlainProductTransactionRowObjectModel Encode(ProductTransactionRow entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A transaction with no destination sends an empty code rather than null.
            var destinationCode = entity.ProductTransaction.Destination != null ? entity.ProductTransaction.Destination.Code : "";
            // Encode reads TransactionType, MainMeasureUnit and AlternativeMeasureUnit through
            // navigation properties, so these must be present on the row.
            return new PlainProductTransactionRowObjectModel
            {
                documentNumber = entity.ProductTransaction.DocumentNumber,
                documentDate = entity.ProductTransaction.DocumentDate,
                transactionTypeCode = entity.ProductTransaction.TransactionType.Code,
                transactionTypeDescription = entity.ProductTransaction.TransactionType.Description,
                destinationCode = destinationCode,
                mainQuantity = entity.MainQuantity,
                invoiceQuantity = entity.InvoiceQuantity,
                mainMeasureUnit = entity.MainMeasureUnit.Code,
                alternativeMeasureUnit = entity.AlternativeMeasureUnit.Code,
                valuePerUnit = entity.ValuePerUnit,
                invoiceNumber = entity.ProductTransaction.InvoiceNumber,
                invoiceDate = entity.ProductTransaction.InvoiceDate,
                isClosed = entity.IsClosed,
                customer = CustomerMelsaNexParser.Encode(entity.ProductTransaction.Customer),
                m2Unit = GetM2UnitFromProduct(entity.ProductId),
                udcNumber = entity.UdcNumber,
                currency = CurrencyMelsaNexParser.Encode(entity.ProductTransaction.Currency)
            };
        }

        public static decimal GetM2UnitFromProduct(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // The BOM is chosen by product id, and only its id is read. With no BOM,
                // FirstOrDefault yields 0, so GetM2UnitFromBom finds nothing and returns 0.
                var bomId = dbContext.Boms.Where(x => x.ProductId == productId).AsNoTracking().Select(x => x.Id).FirstOrDefault();
                return GetM2UnitFromBom(bomId, dbContext);
            }
        }

        public static decimal GetM2UnitFromBom(int bomId, ErpDatabaseContainer dbContext)
        {
            // The BOM is loaded with its detail included, and AsNoTracking keeps the result out of
            // the context's change tracking.
            var bom = dbContext.Boms.Include(nameof(Bom.BomDetail)).Include(nameof(Bom.BomComponents) + ".BomRouting").Where(x => x.Id == bomId).AsNoTracking().FirstOrDefault();
            if (bom != null)
            {
                // Sheet BOMs choose between piece-based and sheet-based values. A null or zero
                // PieceLength falls through to the sheet branch.
                if (bom.Type == (int)BomType.SHEET)
                {
                    if (!MathExtensions.IsNullOrZero(bom.BomDetail.PieceLength))
                    {
                        // With the sales-roll setting on, the area is SalesRollSize/1000 ×
                        // PieceLength/1000. For example, 1250 and 800 give 1.25 × 0.8 = 1.0. A
                        // null SalesRollSize counts as 0 and gives 0.
                        if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize"))
                            return Convert.ToDecimal(bom.BomDetail.SalesRollSize.GetValueOrDefault()) / 1000m * (Convert.ToDecimal(bom.BomDetail.PieceLength) / 1000m);
                        else
                            return bom.BomDetail.M2Unit;
                    }
                    else
                    {
                        // The same roll formula is used here with SheetLength in place of
                        // PieceLength. Otherwise the stored M2Sheet is returned.
                        if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize"))
                            return Convert.ToDecimal(bom.BomDetail.SalesRollSize.GetValueOrDefault()) / 1000m * (Convert.ToDecimal(bom.BomDetail.SheetLength) / 1000m);
                        else
                            return bom.BomDetail.M2Sheet;
                    }
                }
                else
                {
                    // For BOMs that are not sheets, the gross-area setting picks GrossM2Unit over
                    // M2Unit.
                    if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseGrossM2Unit"))
                        return bom.BomDetail.GrossM2Unit;
                    else
                        return bom.BomDetail.M2Unit;
                }
            }

            // An id that matches no BOM gives an area of 0.
            return 0;
        }

        /// <summary>
        /// Null or empty input returns null. Each row must have a DocumentDate, because .Value is
        /// read directly.
        /// </summary>
        public static List<PlainProductTransactionRowObjectModel> EncodeMany(List<InvoiceProductTransactionItem> entities)
        {
            if (entities == null || entities != null && !entities.Any())
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var plainProductTransactionRowObjectModels = new List<PlainProductTransactionRowObjectModel>();
                entities.ToList().ForEach(entity =>
                {
                    // Each row costs two queries, one for the currency and one for the customer.
                    // Both skip deleted rows, so a deleted customer or currency is passed to its
                    // encoder as null.
                    var currency = dbContext.Currencies.Where(x => x.Id == entity.CurrencyId && !x.IsDeleted).FirstOrDefault();
                    var customer = dbContext.Customers.Where(x => x.Id == entity.CustomerId && !x.IsDeleted).FirstOrDefault();
                    plainProductTransactionRowObjectModels.Add(new PlainProductTransactionRowObjectModel
                    {
                        customer = CustomerMelsaNexParser.Encode(customer),
                        documentNumber = entity.DocumentNumber,
                        documentDate = entity.DocumentDate.Value,
                        invoiceNumber = entity.InvoiceNumber,
                        invoiceDate = entity.InvoiceDate,
                        currency = CurrencyMelsaNexParser.Encode(currency),
                        netAmount = entity.NetAmount,
                        transactionTypeCode = entity.TransactionTypeCode,
                        transactionTypeDescription = entity.TransactionTypeDescription
                    });
                });
                return plainProductTransactionRowObjectModels;
            }
        }
    }
}
