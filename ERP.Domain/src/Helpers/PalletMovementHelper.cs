using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// One stop of a document's pallet route: the subject that pallets leave (IsFrom) or reach
    /// under one of the pallet rules of the document's transaction type.
    /// </summary>
    public class PalletMovementSubject
    {
        public int Sequence { get; set; }

        public int SubjectTypeId { get; set; }

        public int SubjectId { get; set; }

        public bool IsFrom { get; set; }
    }

    /// <summary>
    /// Pallet movements of a document: its transaction type's pallet rules move pallets (a pallet
    /// product) from one subject (a negative quantity) to another (a positive one); the pallets
    /// that reach or leave a deposit are the document's pallet stock rows.
    /// </summary>
    public static class PalletMovementHelper
    {
        private static int ComboBoxItemId(string key) => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds." + key);

        /// <summary>
        /// Pallet services whose pallets are billed on the document rather than tracked.
        /// </summary>
        public static List<int> ShouldGeneratePalletMovementRowsServiceIds => new List<int> { ComboBoxItemId("PalletServices:Invoice") };

        /// <summary>
        /// Pallet services whose pallets are not tracked at all.
        /// </summary>
        public static List<int> ShouldNotGeneratePalletMovementsServiceIds => new List<int> { ComboBoxItemId("PalletServices:Loss") };

        /// <summary>
        /// The live pallet rules of a transaction type, in their sequence.
        /// </summary>
        public static List<TransactionTypePalletRule> GetTransactionTypePalletRules(ErpDatabaseContainer dbContext, int transactionTypeId)
        {
            return dbContext.TransactionTypePalletRules
                .Where(x => x.TransactionTypeId == transactionTypeId && !x.IsDeleted)
                .OrderBy(x => x.Sequence)
                .ToList();
        }

        /// <summary>
        /// The pallet service of a document's holder for a pallet product: the customer's own rule
        /// for that product, else the destination's service (unless it falls back to the
        /// customer's), else the customer's, else the supplier's. Null when none is set.
        /// </summary>
        public static ComboBoxItem GetPalletServiceId(ProductTransaction productTransaction, ErpDatabaseContainer dbContext, int productId = 0)
        {
            int? palletServiceId = null;

            if (!productTransaction.CustomerId.IsNullOrZero() && productId != 0)
                palletServiceId = dbContext.PalletMovementCustomRules
                    .Where(x => !x.IsDeleted && x.CustomerId == productTransaction.CustomerId && x.ProductId == productId)
                    .Select(x => (int?)x.PalletServiceId).FirstOrDefault();

            if (palletServiceId == null && !productTransaction.DestinationId.IsNullOrZero())
            {
                var destination = dbContext.Destinations.Where(x => x.Id == productTransaction.DestinationId)
                    .Select(x => new { x.PalletServiceId, x.PalletServiceFallBacksToDefault }).FirstOrDefault();
                if (destination != null && destination.PalletServiceFallBacksToDefault != true)
                    palletServiceId = destination.PalletServiceId;
            }

            if (palletServiceId == null && !productTransaction.CustomerId.IsNullOrZero())
                palletServiceId = dbContext.Customers.Where(x => x.Id == productTransaction.CustomerId).Select(x => x.PalletServiceId).FirstOrDefault();

            if (palletServiceId == null && !productTransaction.SupplierId.IsNullOrZero())
                palletServiceId = dbContext.Suppliers.Where(x => x.Id == productTransaction.SupplierId).Select(x => x.PalletServiceId).FirstOrDefault();

            return palletServiceId.IsNullOrZero() ? null : dbContext.ComboBoxItems.FirstOrDefault(x => x.Id == palletServiceId);
        }

        /// <summary>
        /// The subject of a document of the given subject type: its customer, destination,
        /// supplier, plant, deposit (the holder deposit on the receiving side) or carrier; the
        /// subject row is added when it does not exist yet. 0 when the document has none.
        /// </summary>
        public static int GetSubjectId(int subjectTypeId, ProductTransaction productTransaction, ErpDatabaseContainer dbContext, bool isFrom)
        {
            int? recordId = null;
            string tableName = null;
            if (subjectTypeId == ComboBoxItemId("SubjectTypes:Customer")) { recordId = productTransaction.CustomerId; tableName = "Customers"; }
            else if (subjectTypeId == ComboBoxItemId("SubjectTypes:Destination")) { recordId = productTransaction.DestinationId; tableName = "Destinations"; }
            else if (subjectTypeId == ComboBoxItemId("SubjectTypes:Supplier")) { recordId = productTransaction.SupplierId; tableName = "Suppliers"; }
            else if (subjectTypeId == ComboBoxItemId("SubjectTypes:Plant")) { recordId = productTransaction.PlantId; tableName = "Plants"; }
            else if (subjectTypeId == ComboBoxItemId("SubjectTypes:Deposit")) { recordId = isFrom ? productTransaction.DepositId : productTransaction.HolderDepositId ?? productTransaction.DepositId; tableName = "Deposits"; }
            else if (subjectTypeId == ComboBoxItemId("SubjectTypes:Carrier")) { recordId = productTransaction.CarrierId; tableName = "Carriers"; }

            int tableId = tableName == null ? 0 : dbContext.Tables.Where(x => x.Name == tableName).Select(x => x.Id).FirstOrDefault();
            if (recordId.IsNullOrZero() || tableId == 0)
                return 0;

            var subject = dbContext.Subjects.FirstOrDefault(x => x.TableId == tableId && x.TableRecordId == recordId && !x.IsDeleted);
            if (subject == null)
            {
                subject = new Subject { TypeId = subjectTypeId, TableId = tableId, TableRecordId = recordId.Value, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
                dbContext.Subjects.Add(subject);
                dbContext.SaveChanges();
            }
            return subject.Id;
        }

        /// <summary>
        /// The document's pallet route: for each rule in sequence, the subject pallets leave and
        /// the one they reach (a side the rule leaves empty, or the document lacks, is skipped).
        /// </summary>
        public static List<PalletMovementSubject> GetSubjectsList(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, List<TransactionTypePalletRule> transactionTypePalletRules)
        {
            var subjects = new List<PalletMovementSubject>();
            foreach (var rule in transactionTypePalletRules)
            {
                foreach (var (subjectTypeId, isFrom) in new[] { (rule.FromSubjectTypeId, true), (rule.ToSubjectTypeId, false) })
                {
                    if (subjectTypeId.IsNullOrZero())
                        continue;
                    int subjectId = GetSubjectId(subjectTypeId.Value, productTransaction, dbContext, isFrom);
                    if (subjectId != 0)
                        subjects.Add(new PalletMovementSubject { Sequence = rule.Sequence, SubjectTypeId = subjectTypeId.Value, SubjectId = subjectId, IsFrom = isFrom });
                }
            }
            return subjects;
        }

        /// <summary>
        /// Adds to the document the movements its rules give for a pallet line entered by hand,
        /// whatever the pallet's service.
        /// </summary>
        public static void ForceBuildPalletMovements(ProductTransaction productTransaction, List<TransactionTypePalletRule> transactionTypePalletRules, PalletMovementDTO palletMovementDTO, ErpDatabaseContainer dbContext)
        {
            palletMovementDTO.PalletMovementEntities = transactionTypePalletRules
                .SelectMany(rule => _addMovements(productTransaction, rule, palletMovementDTO.ProductId, palletMovementDTO.Quantity, dbContext))
                .ToList();
        }

        /// <summary>
        /// The same for a pallet line of a subject (a return): the line's pallets leave its own
        /// subject where a rule's "from" side is of that subject's type.
        /// </summary>
        public static void ForceBuildPalletMovements(ProductTransaction productTransaction, List<TransactionTypePalletRule> transactionTypePalletRules, PalletMovement palletMovement, ErpDatabaseContainer dbContext)
        {
            int lineSubjectTypeId = dbContext.Subjects.Where(x => x.Id == palletMovement.SubjectId).Select(x => x.TypeId).FirstOrDefault();
            foreach (var rule in transactionTypePalletRules)
                _addMovements(productTransaction, rule, palletMovement.ProductId, Math.Abs(palletMovement.Quantity), dbContext,
                    lineSubjectTypeId != 0 && rule.FromSubjectTypeId == lineSubjectTypeId ? palletMovement.SubjectId : 0);
        }

        /// <summary>
        /// Rebuilds a document's pallet movements from its rules: the live ones are marked
        /// deleted, then each rule moves the pallets of the document's rows, except pallets whose
        /// service bills them or does not track them. Nothing is saved.
        /// </summary>
        public static void Build(int productTransactionId, ErpDatabaseContainer dbContext)
        {
            var productTransaction = dbContext.ProductTransactions
                .Include(x => x.ProductTransactionRows)
                .Include(x => x.PalletMovements)
                .FirstOrDefault(x => x.Id == productTransactionId);
            if (productTransaction == null)
                return;

            foreach (var palletMovement in productTransaction.PalletMovements.Where(x => !x.IsDeleted))
                palletMovement.IsDeleted = true;

            var untrackedServiceIds = ShouldGeneratePalletMovementRowsServiceIds.Concat(ShouldNotGeneratePalletMovementsServiceIds).ToList();
            foreach (var rule in GetTransactionTypePalletRules(dbContext, productTransaction.TransactionTypeId))
            {
                foreach (var (productId, quantity) in _getPalletQuantities(productTransaction, rule, dbContext))
                {
                    var palletService = GetPalletServiceId(productTransaction, dbContext, productId);
                    if (palletService != null && untrackedServiceIds.Contains(palletService.Id))
                        continue;
                    _addMovements(productTransaction, rule, productId, quantity, dbContext);
                }
            }
        }

        /// <summary>
        /// Rebuilds the document's pallet stock rows from its saved movements: one row per pallet
        /// product that reaches (positive) or leaves (negative) a deposit, numbered -1, -2, ... as
        /// pallet movement rows are; then saves.
        /// </summary>
        public static void BuildStockMovement(ErpDatabaseContainer dbContext, int productTransactionId)
        {
            var productTransaction = dbContext.ProductTransactions
                .Include(x => x.ProductTransactionRows)
                .Include(x => x.PalletMovements)
                .FirstOrDefault(x => x.Id == productTransactionId);
            if (productTransaction == null)
                return;

            DeletePalletStockMovement(dbContext, productTransactionId);

            int depositsTableId = dbContext.Tables.Where(x => x.Name == "Deposits").Select(x => x.Id).FirstOrDefault();
            var movements = productTransaction.PalletMovements.Where(x => !x.IsDeleted).ToList();
            var subjectIds = movements.Select(x => x.SubjectId).Distinct().ToList();
            var depositSubjectIds = dbContext.Subjects.Where(x => subjectIds.Contains(x.Id) && x.TableId == depositsTableId).Select(x => x.Id).ToList();

            int rowNumber = 0;
            foreach (var group in movements.Where(x => depositSubjectIds.Contains(x.SubjectId)).GroupBy(x => x.ProductId))
                if (_addStockRow(productTransaction, group.Key, group.Sum(x => x.Quantity), rowNumber - 1, dbContext))
                    rowNumber--;

            dbContext.SaveChanges();
        }

        /// <summary>
        /// Adds to a document a pallet stock row per (pallet product, quantity) given: the pallets
        /// leave stock (a negative quantity), numbered -1, -2, ... Nothing is saved.
        /// </summary>
        public static void ForceBuildPalletMovementRows(ProductTransaction productTransaction, List<(int, decimal)> movementRows, ErpDatabaseContainer dbContext)
        {
            int rowNumber = 0;
            foreach (var (productId, quantity) in movementRows)
                if (_addStockRow(productTransaction, productId, -Math.Abs(quantity), rowNumber - 1, dbContext))
                    rowNumber--;
        }

        /// <summary>
        /// Marks the document's saved pallet stock rows deleted. Nothing is saved.
        /// </summary>
        public static void DeletePalletStockMovement(ErpDatabaseContainer dbContext, int productTransactionId)
        {
            foreach (var row in dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionId && x.IsPalletMovement && !x.IsDeleted).ToList())
                row.IsDeleted = true;
        }

        /// <summary>
        /// The pallets a rule moves, per pallet product: with the "product" kind, the document's
        /// rows of pallet products; with the "BOM" kind, the pallet type of each row's production
        /// routing, its detail products times the row's count. The count is the row's unit loads
        /// or its quantity, as the rule's quantity kind says.
        /// </summary>
        private static List<(int productId, decimal quantity)> _getPalletQuantities(ProductTransaction productTransaction, TransactionTypePalletRule rule, ErpDatabaseContainer dbContext)
        {
            var rows = productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement).ToList();
            bool isUdc = rule.QuantityTypeId == ComboBoxItemId("PalletRuleQuantityTypes:Udc");
            decimal Count(ProductTransactionRow row) => Math.Abs(isUdc ? row.UdcNumber : row.MainQuantity);

            var quantities = new List<(int productId, decimal quantity)>();
            if (rule.ProductTypeId == ComboBoxItemId("PalletRuleProductTypes:Bom"))
            {
                foreach (var row in rows.Where(x => !x.ProductionOrderRowId.IsNullOrZero()))
                {
                    var palletTypeId = dbContext.ProductionOrderRowRoutings
                        .Where(x => x.ProductionOrderRowId == row.ProductionOrderRowId && x.PalletTypeId != null && !x.IsDeleted)
                        .OrderByDescending(x => x.Sequence)
                        .Select(x => x.PalletTypeId).FirstOrDefault();
                    if (palletTypeId == null)
                        continue;
                    foreach (var detail in dbContext.PalletTypeDetails.Where(x => x.PalletTypeId == palletTypeId && !x.IsDeleted).ToList())
                        quantities.Add((detail.ProductId, detail.Quantity * Count(row)));
                }
            }
            else
            {
                int palletProductTypeId = ComboBoxItemId("ProductGroupProductTypes:Pallet");
                var productIds = rows.Select(x => x.ProductId).Distinct().ToList();
                var palletProductIds = dbContext.Products
                    .Where(x => productIds.Contains(x.Id) && x.ProductGroup.Material.ProductTypeId == palletProductTypeId)
                    .Select(x => x.Id).ToList();
                quantities.AddRange(rows.Where(x => palletProductIds.Contains(x.ProductId)).Select(x => (x.ProductId, Count(x))));
            }

            return quantities.GroupBy(x => x.productId)
                .Select(x => (x.Key, x.Sum(y => y.quantity)))
                .Where(x => x.Item2 != 0)
                .ToList();
        }

        private static bool _addStockRow(ProductTransaction productTransaction, int productId, decimal quantity, int rowNumber, ErpDatabaseContainer dbContext)
        {
            var product = dbContext.Products.Include(x => x.ProductGroup).FirstOrDefault(x => x.Id == productId);
            if (quantity == 0 || product == null)
                return false;
            productTransaction.ProductTransactionRows.Add(new ProductTransactionRow
            {
                RowNumber = rowNumber,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                MainQuantity = quantity,
                MainMeasureUnitId = product.ProductGroup?.MainMeasureUnitId ?? product.MainMeasureUnitId,
                AlternativeQuantity = quantity,
                AlternativeMeasureUnitId = product.ProductGroup?.AlternativeMeasureUnitId ?? product.AlternativeMeasureUnitId,
                InvoiceQuantity = quantity,
                InvoiceMeasureUnitId = product.ProductGroup?.MainMeasureUnitId ?? product.MainMeasureUnitId,
                VatId = product.VatId,
                IsPalletMovement = true,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now,
            });
            return true;
        }

        /// <summary>
        /// The quantity leaves the rule's "from" subject (the one given, if any) and reaches its "to"
        /// subject.
        /// </summary>
        private static List<PalletMovement> _addMovements(ProductTransaction productTransaction, TransactionTypePalletRule rule, int productId, decimal quantity, ErpDatabaseContainer dbContext, int fromSubjectId = 0)
        {
            var movements = new List<PalletMovement>();
            foreach (var (subjectTypeId, isFrom) in new[] { (rule.FromSubjectTypeId, true), (rule.ToSubjectTypeId, false) })
            {
                if (subjectTypeId.IsNullOrZero())
                    continue;
                int subjectId = isFrom && fromSubjectId != 0 ? fromSubjectId : GetSubjectId(subjectTypeId.Value, productTransaction, dbContext, isFrom);
                if (subjectId == 0)
                    continue;
                var palletMovement = new PalletMovement
                {
                    ProductId = productId,
                    SubjectId = subjectId,
                    Quantity = isFrom ? -quantity : quantity,
                    CreatedAt = DateTime.Now,
                    UpdatedAt = DateTime.Now
                };
                productTransaction.PalletMovements.Add(palletMovement);
                movements.Add(palletMovement);
            }
            return movements;
        }
    }
}
