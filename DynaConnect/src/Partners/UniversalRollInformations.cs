using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;

namespace DynaConnect.UniversalRollInformations
{
    /// <summary>
    /// Universal rolls scanned into a transformation document (the roll's SSCC and its product
    /// information).
    /// </summary>
    public static class UniversalRollInformations
    {
        /// <summary>
        /// The live inbound document of universal rolls (transaction type of the
        /// InboundTransactionTypeId setting) from the supplier into the deposit on the date, with its
        /// rows; null when there is none.
        /// </summary>
        public static Task<ProductTransaction> GetProductTransaction(ErpDatabaseContainer dbContext, int supplierId, int? depositId, DateTime documentDate)
        {
            int transactionTypeId = ERP.Domain.Components.AppSettings.GetValue<int>("DynaConnect.UniversalRollInformations.InboundTransactionTypeId");
            return dbContext.ProductTransactions
                .Include(x => x.ProductTransactionRows)
                .Where(x => !x.IsDeleted && x.TransactionTypeId == transactionTypeId && x.SupplierId == supplierId && x.DepositId == depositId && x.DocumentDate == documentDate)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// A new inbound document of universal rolls from the supplier into the deposit, numbered and
        /// dated as given, of the InboundTransactionTypeId setting's transaction type; the caller adds
        /// it to the context.
        /// </summary>
        public static async Task<ProductTransaction> AddProductTransaction(ErpDatabaseContainer dbContext, int supplierId, int? depositId, string documentNumber, DateTime documentDate)
        {
            int transactionTypeId = ERP.Domain.Components.AppSettings.GetValue<int>("DynaConnect.UniversalRollInformations.InboundTransactionTypeId");
            var supplier = await dbContext.Suppliers.FirstAsync(x => x.Id == supplierId);
            return new ProductTransaction
            {
                TransactionTypeId = transactionTypeId,
                SupplierId = supplier.Id,
                Supplier = supplier,
                DepositId = depositId.GetValueOrDefault(),
                DocumentNumber = documentNumber,
                DocumentDate = documentDate,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
        }

        /// <summary>
        /// The document's live row for the product (and purchase order row); when there is none, a
        /// new empty row for it, numbered after the last one, in the product's units and at the
        /// purchase order row's price, added to the document.
        /// </summary>
        public static async Task<ProductTransactionRow> GetProductTransactionRow(ProductTransaction productTransaction, int productId, ErpDatabaseContainer dbContext, int? purchaseOrderRowId = null)
        {
            var productTransactionRow = productTransaction.ProductTransactionRows
                .FirstOrDefault(x => !x.IsDeleted && x.ProductId == productId && x.PurchaseOrderRowId == purchaseOrderRowId);
            if (productTransactionRow != null)
                return productTransactionRow;

            var product = await dbContext.Products.FirstAsync(x => x.Id == productId);
            decimal? valuePerUnit = purchaseOrderRowId.HasValue
                ? await dbContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRowId.Value).Select(x => x.ValuePerUnit).FirstOrDefaultAsync()
                : null;

            productTransactionRow = new ProductTransactionRow
            {
                ProductTransaction = productTransaction,
                ProductTransactionId = productTransaction.Id,
                RowNumber = (productTransaction.ProductTransactionRows.Select(x => (int?)x.RowNumber).Max() ?? 0) + 1,
                ProductId = productId,
                Product = product,
                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                InvoiceMeasureUnitId = product.InvoiceMeasureUnitId ?? product.MainMeasureUnitId,
                PurchaseOrderRowId = purchaseOrderRowId,
                ValuePerUnit = valuePerUnit,
                VatId = product.VatId,
                ProductCategoryId = product.ProductCategoryId,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
            productTransaction.ProductTransactionRows.Add(productTransactionRow);
            return productTransactionRow;
        }

        /// <summary>
        /// The roll's pallet from its two scanned codes: the SSCC from the first (an "(00)" prefix
        /// dropped), the product code (GTIN, AI 01/02), lot (10), expiry (17), count (30/37) and net
        /// weight in kg (310n) from the GS1 application identifiers of the second. The supplier
        /// code is the SSCC's company prefix (its seven digits after the extension digit). The
        /// product is the one whose code is the product code; the quantity is the count, else the
        /// net weight. Null, with the reason in <paramref name="error"/>, when a part is missing.
        /// </summary>
        public static Pallet Parse(ErpDatabaseContainer dbContext, string sscc, string productInformations, out string supplierCode, out string productCode, out string lot, out decimal quantity, out DateTime? expirationDate, out decimal? netWeight, out string error)
        {
            supplierCode = null;
            productCode = null;
            lot = null;
            quantity = 0;
            expirationDate = null;
            netWeight = null;
            error = null;

            string code = (sscc ?? string.Empty).Trim();
            if (code.Length == 20 && code.StartsWith("00"))
                code = code.Substring(2);
            if (code.Length == 0 || !code.All(char.IsDigit))
            {
                error = "SSCC not readable: " + sscc;
                return null;
            }
            if (code.Length > 8)
                supplierCode = code.Substring(1, 7);

            Dictionary<string, string> fields = ParseApplicationIdentifiers(productInformations);
            if (fields == null)
            {
                error = "Product information not readable: " + productInformations;
                return null;
            }

            fields.TryGetValue("01", out productCode);
            if (productCode == null)
                fields.TryGetValue("02", out productCode);
            fields.TryGetValue("10", out lot);
            if (fields.TryGetValue("17", out string expiry) && DateTime.TryParseExact(expiry, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                expirationDate = date;
            string weightAi = fields.Keys.FirstOrDefault(x => x.StartsWith("310"));
            if (weightAi != null && decimal.TryParse(fields[weightAi], NumberStyles.None, CultureInfo.InvariantCulture, out decimal weight))
                netWeight = weight / (decimal)Math.Pow(10, weightAi[3] - '0');
            if ((fields.TryGetValue("30", out string count) || fields.TryGetValue("37", out count)) && decimal.TryParse(count, NumberStyles.None, CultureInfo.InvariantCulture, out decimal units))
                quantity = units;
            else if (netWeight.HasValue)
                quantity = netWeight.Value;

            if (string.IsNullOrEmpty(productCode))
            {
                error = "Product code missing: " + productInformations;
                return null;
            }
            if (quantity <= 0)
            {
                error = "Quantity missing: " + productInformations;
                return null;
            }

            string productCodeToFind = productCode;
            var product = dbContext.Products.FirstOrDefault(x => x.Code == productCodeToFind && !x.IsDeleted);
            if (product == null)
            {
                error = "Product not found: " + productCode;
                return null;
            }

            return new Pallet
            {
                Sscc = code,
                ProductId = product.Id,
                Product = product,
                Quantity = quantity,
                ExpirationDate = expirationDate,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
        }

        /// <summary>The inventory's form: the supplier code and the reason only.</summary>
        public static Pallet Parse(ErpDatabaseContainer dbContext, string sscc, string productInformations, out string supplierCode, out string error) =>
            Parse(dbContext, sscc, productInformations, out supplierCode, out _, out _, out _, out _, out _, out error);

        private static readonly Dictionary<string, int> FixedLengths = new Dictionary<string, int>
        {
            { "00", 18 }, { "01", 14 }, { "02", 14 }, { "11", 6 }, { "13", 6 }, { "15", 6 }, { "17", 6 }
        };

        /// <summary>
        /// The GS1 element string's fields by application identifier: "(01)...(10)..." with
        /// brackets, or plain, variable fields ended by the group separator (FNC1). Null when it
        /// cannot be read.
        /// </summary>
        private static Dictionary<string, string> ParseApplicationIdentifiers(string text)
        {
            var fields = new Dictionary<string, string>();
            text = (text ?? string.Empty).Trim();
            if (text.Length == 0)
                return null;

            if (text.StartsWith("("))
            {
                foreach (string part in text.Split(new[] { '(' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int close = part.IndexOf(')');
                    if (close <= 0)
                        return null;
                    fields[part.Substring(0, close)] = part.Substring(close + 1).Trim('\u001d');
                }
                return fields;
            }

            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == '\u001d') { i++; continue; }
                if (i + 2 > text.Length)
                    return null;
                string ai = text.Substring(i, 2);
                int aiLength = ai.StartsWith("3") ? 4 : 2;
                if (ai == "30" || ai == "37" || ai == "10")
                    aiLength = 2;
                if (i + aiLength > text.Length)
                    return null;
                ai = text.Substring(i, aiLength);
                i += aiLength;

                int end;
                if (FixedLengths.TryGetValue(ai, out int length))
                    end = i + length;
                else if (ai.StartsWith("31"))
                    end = i + 6;
                else
                {
                    end = text.IndexOf('\u001d', i);
                    if (end < 0)
                        end = text.Length;
                }
                if (end > text.Length)
                    return null;
                fields[ai] = text.Substring(i, end - i);
                i = end;
            }
            return fields;
        }
    }
}
