using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a pallet movement: pallets (a pallet product) moved to (positive) or from
    /// (negative) a subject — a customer, destination, supplier, plant, deposit or carrier — by a
    /// product transaction; the subject's balance is the sum of its movements.
    /// </summary>
    public class PalletMovementModel : BaseModel<PalletMovement, IGenericTable<ITableField>>
    {
        #region Tables, subject types and pallet services

        private static int TableId(string tableName)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Tables.Where(x => x.Name == tableName).Select(x => x.Id).FirstOrDefault();
            }
        }

        public static int CustomersTableId => TableId("Customers");

        public static int DestinationsTableId => TableId("Destinations");

        public static int SuppliersTableId => TableId("Suppliers");

        public static int PlantsTableId => TableId("Plants");

        public static int DepositsTableId => TableId("Deposits");

        public static int CarriersTableId => TableId("Carriers");

        public static int SubjectTypeCustomer => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Customer");

        public static int SubjectTypeDestination => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Destination");

        public static int SubjectTypeSupplier => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Supplier");

        public static int SubjectTypePlant => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Plant");

        public static int SubjectTypeDeposit => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Deposit");

        public static int SubjectTypeCarrier => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SubjectTypes:Carrier");

        public static int PalletServicesInvoice => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Invoice");

        public static int PalletServicesInvoiceEndOfMonth => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:InvoiceEndOfMonth");

        public static int PalletServicesLoss => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Loss");

        public static int PalletServicesMixed => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Mixed");

        public static int PalletServicesReturn => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Return");

        public static int PalletServicesReturnOrPay => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:ReturnOrPay");

        #endregion

        #region Constructors

        public PalletMovementModel() : base() { }

        public PalletMovementModel(PalletMovement entity) : base(entity ?? new PalletMovement()) { }

        public PalletMovementModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public PalletMovementModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        #region Quantities and balances

        public decimal Quantity
        {
            get => Entity.Quantity;
            set
            {
                Entity.Quantity = value;
                NotifyPropertyChanged(nameof(Quantity));
                NotifyPropertyChanged(nameof(AbsoluteQuantity));
            }
        }

        /// <summary>
        /// The pallets moved, whatever the direction.
        /// </summary>
        public decimal AbsoluteQuantity => Math.Abs(Entity.Quantity);

        /// <summary>
        /// The subject's pallets of the product after the movements (received minus sent).
        /// </summary>
        public int Balance { get; set; }

        /// <summary>
        /// The customer a balance line is worked out for.
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// Pallets of the line to throw away as broken (pallet returns).
        /// </summary>
        public decimal QuantityToThrowAway { get; set; }

        /// <summary>
        /// Report figures: the balance before the period, pallets loaded, unloaded and wasted in
        /// it, and the balances seen from the subject's side.
        /// </summary>
        public decimal InitialBalance { get; set; }

        public decimal TotalLoadedQuantity { get; set; }

        public decimal TotalUnloadedQuantity { get; set; }

        public decimal TotalWastedQuantity { get; set; }

        public decimal InverseInitialBalance => -InitialBalance;

        public decimal InverseBalance => -(InitialBalance + TotalLoadedQuantity - TotalUnloadedQuantity);

        /// <summary>
        /// The balance of a subject in a pallet product: the sum of its live movements, whole
        /// pallets each.
        /// </summary>
        public static int GetBalance(int subjectId, int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.PalletMovements.Where(x => !x.IsDeleted && x.SubjectId == subjectId && x.ProductId == productId)
                    .Select(x => x.Quantity).ToList().Sum(x => (int)x);
            }
        }

        #endregion

        #region Document, product and subject

        private ProductTransaction Transaction => Entity.ProductTransaction ?? Read(db => db.ProductTransactions.Include(x => x.Deposit).FirstOrDefault(x => x.Id == Entity.ProductTransactionId));

        public DateTime? DocumentDate => Transaction?.DocumentDate;

        public string DocumentNumber => Transaction?.DocumentNumber;

        public string DepositName => (Transaction?.Deposit ?? Read(db => db.Deposits.FirstOrDefault(x => x.Id == Transaction.DepositId)))?.Description;

        private Product Product => Entity.Product ?? Read(db => db.Products.FirstOrDefault(x => x.Id == Entity.ProductId));

        public string ProductCode => Product?.Code;

        public string ProductDescription1 => Product?.Description1;

        private SubjectModel _subjectModel;

        public SubjectModel SubjectModel => _subjectModel ??= new SubjectModel(Entity.Subject ?? Read(db => db.Subjects.FirstOrDefault(x => x.Id == Entity.SubjectId)));

        public string HolderName => SubjectModel.SubjectName;

        public string FullNameCode => SubjectModel.SubjectCode;

        public string HolderCity => SubjectModel.SubjectLocation;

        public string SubjectPalletService => SubjectModel.SubjectPalletService;

        public string HolderStatisticalGroupDescription => SubjectModel.SubjectStatisticalGroupDescription;

        private Customer HolderCustomer
        {
            get
            {
                var subject = SubjectModel.Entity;
                if (subject == null)
                    return null;
                int customerId = subject.TableId == CustomersTableId
                    ? subject.TableRecordId
                    : subject.TableId == DestinationsTableId
                        ? Read(db => db.CustomersDestinations.Where(x => x.DestinationId == subject.TableRecordId && !x.IsDeleted).Select(x => x.CustomerId).FirstOrDefault())
                        : 0;
                return customerId == 0 ? null : Read(db => db.Customers.Include(x => x.SalesAgent).Include(x => x.SalesAgent2).Include(x => x.Commercial).FirstOrDefault(x => x.Id == customerId));
            }
        }

        public SalesAgent HolderSalesAgent => HolderCustomer?.SalesAgent;

        public SalesAgent HolderSalesAgent2 => HolderCustomer?.SalesAgent2;

        public Commercial HolderCommercial => HolderCustomer?.Commercial;

        private static T Read<T>(Func<ErpDatabaseContainer, T> query)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                return query(dbContext);
            }
        }

        #endregion

        #region Consumption

        /// <summary>
        /// The subject of a transaction of the given subject type: its customer, destination,
        /// supplier, plant, deposit (the holder deposit on the receiving side) or carrier; the
        /// subject row is added when it does not exist yet. 0 when the transaction has none.
        /// </summary>
        public static int GetSubjectId(int subjectTypeId, ProductTransaction productTransaction, ErpDatabaseContainer dbContext, bool isFrom)
        {
            int? recordId = null;
            int tableId = 0;
            if (subjectTypeId == SubjectTypeCustomer) { recordId = productTransaction.CustomerId; tableId = CustomersTableId; }
            else if (subjectTypeId == SubjectTypeDestination) { recordId = productTransaction.DestinationId; tableId = DestinationsTableId; }
            else if (subjectTypeId == SubjectTypeSupplier) { recordId = productTransaction.SupplierId; tableId = SuppliersTableId; }
            else if (subjectTypeId == SubjectTypePlant) { recordId = productTransaction.PlantId; tableId = PlantsTableId; }
            else if (subjectTypeId == SubjectTypeDeposit) { recordId = isFrom ? productTransaction.DepositId : productTransaction.HolderDepositId ?? productTransaction.DepositId; tableId = DepositsTableId; }
            else if (subjectTypeId == SubjectTypeCarrier) { recordId = productTransaction.CarrierId; tableId = CarriersTableId; }
            if (recordId.IsNullOrZero() || tableId == 0)
                return 0;

            var subject = dbContext.Subjects.FirstOrDefault(x => x.TableId == tableId && x.TableRecordId == recordId && !x.IsDeleted)
                ?? dbContext.Subjects.Local.FirstOrDefault(x => x.TableId == tableId && x.TableRecordId == recordId && !x.IsDeleted);
            if (subject == null)
            {
                subject = new Subject { TypeId = subjectTypeId, TableId = tableId, TableRecordId = recordId.Value, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
                dbContext.Subjects.Add(subject);
                dbContext.SaveChanges();
            }
            return subject.Id;
        }

        /// <summary>
        /// Adds to the transaction, for a pallet line of the movements report, the movements its
        /// type's pallet rules give: the line's balance leaves the rule's "from" subject and
        /// reaches its "to" subject. With quantity given, that quantity moves instead of the balance.
        /// </summary>
        public static void CreateConsumptionPalletMovements(ProductTransactionModel productTransactionModel, List<TransactionTypePalletRule> transactionTypeRules, GetPalletMovementsReportResult palletMovement, ErpDatabaseContainer dbContext, decimal? quantityToMove = null)
        {
            var productTransaction = productTransactionModel.Entity;
            decimal quantity = quantityToMove ?? Math.Abs(palletMovement.Balance);
            if (quantity == 0)
                return;
            foreach (var rule in transactionTypeRules)
            {
                if (!rule.FromSubjectTypeId.IsNullOrZero())
                {
                    int fromSubjectId = palletMovement.SubjectId != 0 && rule.FromSubjectTypeId == palletMovement.TypeId
                        ? palletMovement.SubjectId
                        : GetSubjectId(rule.FromSubjectTypeId.Value, productTransaction, dbContext, true);
                    if (fromSubjectId != 0)
                        productTransaction.PalletMovements.Add(new PalletMovement { ProductId = palletMovement.ProductId, SubjectId = fromSubjectId, Quantity = -quantity, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
                }
                if (!rule.ToSubjectTypeId.IsNullOrZero())
                {
                    int toSubjectId = GetSubjectId(rule.ToSubjectTypeId.Value, productTransaction, dbContext, false);
                    if (toSubjectId != 0)
                        productTransaction.PalletMovements.Add(new PalletMovement { ProductId = palletMovement.ProductId, SubjectId = toSubjectId, Quantity = quantity, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
                }
            }
        }

        /// <summary>
        /// One row per pallet product of the report lines consumed: the sum of their balances
        /// leaves stock (a negative quantity); with quantityOf given, the sum of what it gives.
        /// </summary>
        public static void CreateConsumptionProductTransactionRows(ProductTransaction productTransaction, List<GetPalletMovementsReportResult> palletMovementsToConsume, ErpDatabaseContainer dbContext, Func<GetPalletMovementsReportResult, decimal> quantityOf = null)
        {
            quantityOf ??= x => Math.Abs(x.Balance);
            int rowNumber = productTransaction.ProductTransactionRows.Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;
            foreach (var group in palletMovementsToConsume.GroupBy(x => x.ProductId))
            {
                var product = dbContext.Products.Include(x => x.ProductGroup).FirstOrDefault(x => x.Id == group.Key);
                if (product == null)
                    continue;
                decimal quantity = group.Sum(quantityOf);
                productTransaction.ProductTransactionRows.Add(new ProductTransactionRow
                {
                    RowNumber = rowNumber++,
                    ProductId = product.Id,
                    Description1 = product.Description1,
                    Description2 = product.Description2,
                    Description3 = product.Description3,
                    MainQuantity = -quantity,
                    MainMeasureUnitId = product.ProductGroup?.MainMeasureUnitId ?? product.MainMeasureUnitId,
                    AlternativeQuantity = -quantity,
                    AlternativeMeasureUnitId = product.ProductGroup?.AlternativeMeasureUnitId ?? product.AlternativeMeasureUnitId,
                    InvoiceQuantity = -quantity,
                    InvoiceMeasureUnitId = product.ProductGroup?.MainMeasureUnitId ?? product.MainMeasureUnitId,
                    VatId = product.VatId,
                    CreatedAt = DateTime.Now,
                    UpdatedAt = DateTime.Now,
                });
            }
        }

        /// <summary>
        /// The invoice of the pallets chosen on the movements report for one subject: a document of
        /// the given type in the editing state, dated on the invoice date, numbered by the counter of
        /// its type, its header taken from the document of the subject's last movement; one row per
        /// pallet product for the quantities to invoice, and the movements the type's pallet rules
        /// give for them. Lines with nothing to invoice are left out; with none left, no document.
        /// Nothing is saved.
        /// </summary>
        public static ProductTransaction CreateInvoiceProductTransaction(List<GetPalletMovementsReportResult> subjectLines, TransactionType transactionType, int editingStateId, DateTime invoiceDate, ErpDatabaseContainer dbContext)
        {
            var linesToInvoice = subjectLines.Where(x => x.ToInvoiceQuantity > 0).ToList();
            if (!linesToInvoice.Any())
                return null;

            int subjectId = linesToInvoice.First().SubjectId;
            var lastProductTransaction = dbContext.PalletMovements.Where(x => x.SubjectId == subjectId && !x.IsDeleted)
                .OrderByDescending(x => x.Id).Select(x => x.ProductTransaction).FirstOrDefault();

            var productTransaction = new ProductTransaction
            {
                DocumentNumber = string.Empty,
                DocumentDate = invoiceDate,
                IssueDate = invoiceDate.Date,
                IssueDateTime = DateTime.Now,
                TransactionTypeId = transactionType.Id,
                StateId = editingStateId,
                DepositId = lastProductTransaction?.DepositId ?? 0,
                CustomerId = lastProductTransaction?.CustomerId,
                DestinationId = lastProductTransaction?.DestinationId,
                SupplierId = lastProductTransaction?.SupplierId,
                PlantId = lastProductTransaction?.PlantId,
                PaymentMethodId = lastProductTransaction?.PaymentMethodId,
                DeadlineId = lastProductTransaction?.DeadlineId,
                CurrencyId = lastProductTransaction?.CurrencyId,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now,
            };

            var counterModel = DynaTransformationProductTransactionModel.GetCounterModel(productTransaction, transactionType, null, dbContext);
            if (counterModel is not null)
            {
                productTransaction.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out var counterId);
                productTransaction.DocumentNumberCounterId = counterId;
            }

            var transactionTypeRules = dbContext.TransactionTypePalletRules.Where(x => x.TransactionTypeId == transactionType.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();
            foreach (var line in linesToInvoice)
                CreateConsumptionPalletMovements(new ProductTransactionModel(productTransaction), transactionTypeRules, line, dbContext, line.ToInvoiceQuantity);
            CreateConsumptionProductTransactionRows(productTransaction, linesToInvoice, dbContext, x => x.ToInvoiceQuantity);

            return productTransaction;
        }

        #endregion

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PalletMovementValidator();
            return base.Validate();
        }
    }
}
