/*
 * Wraps a pallet entity for a consignment stock view and exposes read-only properties that each
 * open their own database context. Those properties load related transaction, product and order
 * data on every read. Inbound and outbound values follow the pallet's inbound or outbound
 * transaction-row id to its transaction and then to its supplier, customer or machine. DaysInStock
 * combines ProductValuesDocumentDate with the outbound transaction date or with today to count
 * days. IsChecked holds selection state and can notify an owner through a callback. The
 * persistence overrides add new pallets on save, refuse deletion and read pallets without change
 * tracking.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class ConsignmentStockModel : BaseModel<Pallet, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Invoked from the IsChecked setter after the new value is stored, and only while
        /// IsCallBackActive is true; null means no callback runs.
        /// </summary>
        public Action IsCheckedCallBack;
        private bool _isChecked;

        #region Proprieties

        /// <summary>
        /// Loads the inbound transaction row with its transaction, the transaction type and that
        /// type's TreatmentIdComboBoxItem, untracked, so the returned graph is detached; null when
        /// no row has the pallet's inbound row id.
        /// </summary>
        public ProductTransactionRow InboundProductTransactionRow
        {
            get
            {
                // Every getter below opens its own context from the selected connection string, so
                // each read of these properties is a separate database query returning current
                // data rather than a cached value.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows
                        .Include(nameof(ProductTransactionRow.ProductTransaction))
                        .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.TransactionType)}")
                        .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.TransactionType)}.{nameof(ProductTransactionRow.ProductTransaction.TransactionType.TreatmentIdComboBoxItem)}")
                        .Where(x => x.Id == Entity.InboundProductTransactionRowId)
                        .AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Reads the pallet's product with its group and category on each access; null when no
        /// product matches Entity.ProductId.
        /// </summary>
        public Product Product
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Products
                        .Include(nameof(Product.ProductGroup))
                        .Include(nameof(Product.ProductCategory))
                        .Where(x => x.Id == Entity.ProductId)
                        .AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Name of whoever holds the inbound transaction: the supplier's Name1 if set, else the
        /// customer's Name1, else the machine's Description, else an empty string. A transaction
        /// with both a supplier and a customer yields the supplier name.
        /// </summary>
        public string InboundHolderName
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query runs only when IsNullOrZero reports false for the inbound row id;
                    // otherwise the getter falls through to the empty string.
                    if (!Entity.InboundProductTransactionRowId.IsNullOrZero())
                    {
                        // First throws when no row carries the id, unlike the FirstOrDefault reads
                        // above, so a stored id must match an existing row.
                        var productTransactionRow = dbContext.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Supplier)}")
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Customer)}")
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Machine)}")
                            .First(x => x.Id == Entity.InboundProductTransactionRowId);

                        if (productTransactionRow.ProductTransaction.Supplier != null) { return productTransactionRow.ProductTransaction.Supplier.Name1; }
                        if (productTransactionRow.ProductTransaction.Customer != null) { return productTransactionRow.ProductTransaction.Customer.Name1; }
                        if (productTransactionRow.ProductTransaction.Machine != null) { return productTransactionRow.ProductTransaction.Machine.Description; }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Document date of the inbound transaction, or null when there is no inbound row id; the
        /// row is read only to reach its transaction.
        /// </summary>
        public DateTime? InboundDocumentDate
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.InboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .First(x => x.Id == Entity.InboundProductTransactionRowId);

                        return productTransactionRow.ProductTransaction.DocumentDate;
                    }
                }

                return default(DateTime?);
            }
        }

        /// <summary>
        /// Expiration date stored on the inbound row itself, so no Include is needed; null when
        /// there is no inbound row id.
        /// </summary>
        public DateTime? InboundExpirationDate
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.InboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                            .First(x => x.Id == Entity.InboundProductTransactionRowId);

                        return productTransactionRow.ExpirationDate;
                    }
                }

                return default(DateTime?);
            }
        }

        /// <summary>
        /// Document number of the inbound transaction, or an empty string when there is no inbound
        /// row id.
        /// </summary>
        public string InboundDocumentNumber
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.InboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .First(x => x.Id == Entity.InboundProductTransactionRowId);

                        return productTransactionRow.ProductTransaction.DocumentNumber;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same supplier, then customer, then machine precedence as InboundHolderName, applied to
        /// the outbound transaction row.
        /// </summary>
        public string OutboundHolderName
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.OutboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Supplier)}")
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Customer)}")
                            .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.Machine)}")
                            .First(x => x.Id == Entity.OutboundProductTransactionRowId);

                        if (productTransactionRow.ProductTransaction.Supplier != null) { return productTransactionRow.ProductTransaction.Supplier.Name1; }
                        if (productTransactionRow.ProductTransaction.Customer != null) { return productTransactionRow.ProductTransaction.Customer.Name1; }
                        if (productTransactionRow.ProductTransaction.Machine != null) { return productTransactionRow.ProductTransaction.Machine.Description; }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Outbound counterpart of InboundDocumentDate, keyed on OutboundProductTransactionRowId;
        /// null when that id is absent.
        /// </summary>
        public DateTime? OutboundDocumentDate
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.OutboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                          .Include(nameof(ProductTransactionRow.ProductTransaction))
                          .First(x => x.Id == Entity.OutboundProductTransactionRowId);

                        return productTransactionRow.ProductTransaction.DocumentDate;
                    }
                }

                return default(DateTime?);
            }
        }

        /// <summary>
        /// Outbound document number; an empty string when the pallet has no outbound row id.
        /// </summary>
        public string OutboundDocumentNumber
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.OutboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                          .Include(nameof(ProductTransactionRow.ProductTransaction))
                          .First(x => x.Id == Entity.OutboundProductTransactionRowId);

                        return productTransactionRow.ProductTransaction.DocumentNumber;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Deposit id of the outbound transaction; 0 is returned when the pallet has no outbound
        /// row id.
        /// </summary>
        public int OutboundDepositId
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.OutboundProductTransactionRowId.IsNullOrZero())
                    {
                        var productTransactionRow = dbContext.ProductTransactionRows
                          .Include(nameof(ProductTransactionRow.ProductTransaction))
                          .First(x => x.Id == Entity.OutboundProductTransactionRowId);

                        return productTransactionRow.ProductTransaction.DepositId;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Takes the first ProductTransactionRowPallet linking a transaction row to this pallet.
        /// When that row belongs to a production order row, returns that order's document number;
        /// otherwise an empty string.
        /// </summary>
        public string OrderDocumentNumber
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRowPallet = dbContext.ProductTransactionRowPallets
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}")
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow)}")
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}" +
                                 $".{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow.Order)}")
                        .Where(x => x.PalletId == Entity.Id)
                        .FirstOrDefault();

                    if (productTransactionRowPallet != null && productTransactionRowPallet.ProductTransactionRow.ProductionOrderRow != null)
                        return productTransactionRowPallet.ProductTransactionRow.ProductionOrderRow.Order.DocumentNumber;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as OrderDocumentNumber, but wraps the production order row in a
        /// ProductionOrderRowModel to read JobFullName; the model is built inside the using block,
        /// while the context that loaded the row is still open.
        /// </summary>
        public string OrderJobFullName
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRowPallet = dbContext.ProductTransactionRowPallets
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}")
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow)}")
                        .Include($"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}" +
                                 $".{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow.ProductionOrderRow.Order)}")
                        .Where(x => x.PalletId == Entity.Id)
                        .FirstOrDefault();

                    if (productTransactionRowPallet != null && productTransactionRowPallet.ProductTransactionRow.ProductionOrderRow != null)
                    {
                        var productionOrderRowModel = new ProductionOrderRowModel(productTransactionRowPallet.ProductTransactionRow.ProductionOrderRow);
                        return productionOrderRowModel.JobFullName;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reference date for stock age: the inbound transaction's IssueDate when it has one,
        /// otherwise its DocumentDate. A transaction with both an issue date and a later document
        /// date yields the issue date.
        /// </summary>
        public DateTime ProductValuesDocumentDate
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRow = dbContext.ProductTransactionRows
                        .Include(x => x.ProductTransaction)
                        .Where(x => x.Id == Entity.InboundProductTransactionRowId)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return productTransactionRow.ProductTransaction.IssueDate.HasValue
                        ? productTransactionRow.ProductTransaction.IssueDate.Value
                        : productTransactionRow.ProductTransaction.DocumentDate;
                }
            }
        }

        /// <summary>
        /// Stock age as the whole-day part of a date difference. A pallet not downloaded counts
        /// from ProductValuesDocumentDate to today, or to the outbound document date once an
        /// outbound row id is set. A downloaded pallet counts from the outbound transaction's
        /// document date to today.
        /// </summary>
        public int DaysInStock
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.HasBeenDownloaded)
                    {
                        if (!Entity.OutboundProductTransactionRowId.HasValue)
                        {
                            // Example: a reference date at midnight ten days before today gives
                            // 10; any leftover part of a day is dropped by TimeSpan.Days.
                            return (DateTime.Today - ProductValuesDocumentDate).Days;
                        }
                        else
                        {
                            // Reaches the outbound row and its transaction through Entity's
                            // navigation properties, not through this getter's context.
                            return (Entity.OutboundProductTransactionRow.ProductTransaction.DocumentDate - ProductValuesDocumentDate).Days;
                        }
                    }
                    else if (Entity.HasBeenDownloaded)
                    {
                        // Looks up the outbound transaction by the outbound row's transaction id,
                        // skipping transactions flagged IsDeleted.
                        var productTransaction = dbContext.ProductTransactions
                            .Include(x => x.ProductTransactionRows)
                            .Where(x => x.Id == Entity.OutboundProductTransactionRow.ProductTransactionId && !x.IsDeleted)
                            .FirstOrDefault();

                        return (DateTime.Today - productTransaction.DocumentDate).Days;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// The setter stores the value, then runs IsCheckedCallBack when one is set and
        /// IsCallBackActive is true, and raises the change notification in either case.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                if (IsCheckedCallBack != null && IsCallBackActive)
                {
                    IsCheckedCallBack();
                }

                NotifyPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Set to false to change IsChecked without running the callback; the property-changed
        /// notification still fires.
        /// </summary>
        public bool IsCallBackActive = true;

        #endregion Proprieties

        #region Constructors

        public ConsignmentStockModel() { }

        /// <summary>
        /// Both overloads pass the pallet id and context to the base constructor; the second also
        /// passes navigation paths to include.
        /// </summary>
        public ConsignmentStockModel(int palletId, ErpDatabaseContainer dbContext) : base(palletId, dbContext) { }

        public ConsignmentStockModel(int palletId, ErpDatabaseContainer dbContext, List<string> includes) : base(palletId, dbContext, includes) { }

        /// <summary>
        /// With no entity given, wraps a new Pallet, so Entity is never null after this
        /// constructor.
        /// </summary>
        public ConsignmentStockModel(Pallet entity = null, Action isCheckedCallBack = null) : base(entity ?? new Pallet())
        {
            IsCheckedCallBack = isCheckedCallBack;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds the pallet when the context reports it as Added or Entity.IsNew is set; any other
        /// pallet is saved with whatever changes the context already tracks.
        /// </summary>
        public override Pallet Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.Pallets.Add(Entity);
            }

            // Returns the entity only when SaveChanges reports exactly one written entry; a count
            // of zero or of more than one returns null.
            var succes = dbContext.SaveChanges();
            if (succes == 1)
            {
                return Entity;
            }

            return default(Pallet);
        }

        /// <summary>
        /// Forwards to the id overload with this pallet's id, so it returns whatever that overload
        /// returns.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Disable Delete
            return false;
        }

        /// <summary>
        /// Applies each include path in the order given, then fetches the pallet untracked from a
        /// short-lived context; null when the id matches nothing.
        /// </summary>
        public override Pallet GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallets = dbContext.Pallets as IQueryable<Pallet>;
                if (defaultIncludes != null)
                {
                    foreach (var entity in defaultIncludes)
                    {
                        pallets = pallets.Include(entity);
                    }
                }

                return pallets.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Same include handling as GetEntity, but filtered by the predicate and returning every
        /// match.
        /// </summary>
        public override IEnumerable<Pallet> GetEntities(System.Linq.Expressions.Expression<Func<Pallet, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallets = dbContext.Pallets as IQueryable<Pallet>;
                if (defaultIncludes != null)
                {
                    foreach (var entity in defaultIncludes)
                    {
                        pallets = pallets.Include(entity);
                    }
                }

                // ToList runs the query before the using block disposes the context; a deferred
                // query would be enumerated after disposal.
                return pallets
                    .Where(predicate)
                    .AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion Methods
    }
}
