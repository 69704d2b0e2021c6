/*
 * Wraps a supplier for editing and data binding. It exposes the supplier's fields with change
 * notifications, works out credit coverage and a warning level from the credit limits and risk
 * amounts, and loads, saves, deletes and validates the supplier. Most reads open their own
 * short-lived database context from the selected connection string. Save and the counter helpers
 * work on a context the caller passes in, and Delete uses one when it is given. A static method
 * turns chosen subcontracting load and unload rows into a new numbered transaction whose rows link
 * back to their originals.
 */
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.DynaSync;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity is the wrapped Supplier. Table is the metadata row whose entity name is Supplier, as
    /// returned by the override below.
    /// </summary>
    public class SupplierModel : BaseModel<Supplier, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache behind AllSubcontractorModels. Null means not loaded yet, so the next get queries
        /// the database.
        /// </summary>
        private  List<ProductTransactionRowModel> _allSubcontractorModels;

        public  List<ProductTransactionRowModel> AllSubcontractorModels
        {
            get
            {
                // Loads once per instance, then sorts in memory by supplier name, product,
                // treatment id descending and main quantity descending. These are the same keys
                // GetSubcontractorModels already orders by. Later database changes are not seen
                // until the setter replaces or clears the cache.
                if (_allSubcontractorModels is null)
                    _allSubcontractorModels = GetSubcontractorModels()
                        .OrderBy(x => x.Entity.ProductTransaction.Supplier.Name1)
                        .ThenBy(x => x.Entity.ProductId)
                        .ThenByDescending(x => x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId)
                        .ThenByDescending(x => x.Entity.MainQuantity).ToList();

                return _allSubcontractorModels;
            }
            set
            {
                // Assigning null makes the next get reload from the database. An assigned list is
                // kept as it is, without sorting.
                _allSubcontractorModels = value;
                NotifyPropertyChanged(nameof(AllSubcontractorModels));
            }
        }

        /// <summary>
        /// Returns one model per matching row of this supplier. The rows are read in a context that
        /// is disposed before the method returns.
        /// </summary>
        public  List<ProductTransactionRowModel> GetSubcontractorModels()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var models = new List<ProductTransactionRowModel>();

                // These navigation paths are loaded with each row because the context is gone by
                // the time callers, and the sort in AllSubcontractorModels, read the transaction,
                // supplier, transaction type, product and unit.
                List<string> includes = new List<string>()
                {
                    // Transaction
                    "ProductTransaction",
                    "ProductTransaction.Supplier",
                    "ProductTransaction.TransactionType",
                    
                    // Product
                    "Product",
                    "Product.ProductGroup",
                    "MainMeasureUnit"
                };

                var transactionRows = dbContext.ProductTransactionRows.AsQueryable();
                foreach (var includeItem in includes)
                    transactionRows = transactionRows.Include(includeItem);

                // Keeps rows of this supplier, matched on Entity.Id, that are not deleted, have no
                // production order row, and whose transaction type has a subcontractor treatment.
                // A supplier with no such rows gives an empty list.
                transactionRows = transactionRows.Where(
                        x => x.ProductionOrderRowId == null
                             && x.IsDeleted == false
                             && x.ProductTransaction.TransactionType.SubcontractorTreatmentId != null
                             && x.ProductTransaction.SupplierId == Entity.Id)
                    .OrderBy(x => x.ProductTransaction.Supplier.Name1)
                    .ThenBy(x => x.ProductId)
                    .ThenByDescending(x => x.ProductTransaction.TransactionType.SubcontractorTreatmentId)
                    .ThenByDescending(x => x.MainQuantity);

                // Enumerating the query is what runs it against the database, and this happens
                // while the context is still open.
                foreach (var transactionRow in transactionRows)
                {
                    // Create model
                    ProductTransactionRowModel model = new ProductTransactionRowModel(transactionRow);

                    // Add
                    models.Add(model);
                }

                return models;
            }
        }

        /// <summary>
        /// Builds one new transaction of transactionTypeId for the supplier of the last unload
        /// model's transaction, then copies every load row and then every unload row into it.
        /// Returns false when no document counter is found or a row insert does not write exactly
        /// one row. Returns true after both loops finish. Every model in both lists is reread from
        /// the database by its Id.
        /// </summary>
        public static bool GenerateSubcontractorTransformations(List<ProductTransactionRowModel> subcontractorLoadModels, int transactionTypeId, List<ProductTransactionRowModel> subcontractorUnloadModels)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The last unload model supplies both the supplier and the document date of the
                // new transaction.
                var lastSubcontractorUnloadModel = subcontractorUnloadModels.LastOrDefault();

                // Get supplier
                var supplier = dbContext.Suppliers.Where(x => x.Id == lastSubcontractorUnloadModel.Entity.ProductTransaction.SupplierId).FirstOrDefault();
                
                // Get 'Printed' state id
                var stateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                
                // Get transaction doc counter id
                var productTransactionsTableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                // The counter is found by the ProductTransactions table, its TransactionTypeId
                // field and the type id as text, so each transaction type can have its own
                // numbering.
                var productTransactionTransactionTypeFieldId = dbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == productTransactionsTableId).Select(x => x.Id).First();

                CounterModel counterModel = CountersViewModel.GetCounter(productTransactionsTableId, productTransactionTransactionTypeFieldId,
                    transactionTypeId.ToString(), dbContext); // is subcontract load transaction document

                //////// Save subcontractor load transaction

                int result;
                // Shared by both loops, so numbering runs on across them. With 2 load rows and 3
                // unload rows, the new rows get numbers 1 to 5.
                int rowNumber = 0;
                ProductTransactionModel subcontractorLoadProductTransactionModel = null;
                // The deposit falls back to 0 when the supplier has none. The state is the
                // printed-state id read from settings.
                using (subcontractorLoadProductTransactionModel = new ProductTransactionModel(new ProductTransaction()
                {
                    TransactionTypeId = transactionTypeId,
                    DocumentDate = lastSubcontractorUnloadModel.Entity.ProductTransaction.DocumentDate,
                    StateId = stateId,
                    DepositId = supplier.DepositId ?? 0,
                    SupplierId = supplier.Id
                }))
                {
                    // Bind counter model
                    var counterModelFetched = subcontractorLoadProductTransactionModel.GetCounterModel(counterModel, dbContext);
                    // Without a counter model the method returns here, before anything is saved.
                    if (counterModelFetched is { } fetchedCounterModel)
                    {
                        // Takes the next document number together with the id of the counter entry
                        // that produced it, and stores both on the header.
                        subcontractorLoadProductTransactionModel.Entity.DocumentNumber = fetchedCounterModel.GetNextAvailableCodeAndId(out var documentNumberCounterId);
                        subcontractorLoadProductTransactionModel.Entity.DocumentNumberCounterId = documentNumberCounterId;
                    }
                    else
                        return false;

                    // Save transaction
                    dbContext.ProductTransactions.Add(subcontractorLoadProductTransactionModel.Entity);
                    // The header is saved first so that its generated Id exists for the
                    // ProductTransactionId of every copied row.
                    dbContext.SaveChanges();

                    foreach (ProductTransactionRowModel subcontractorLoadModel in subcontractorLoadModels)
                    {
                        rowNumber++;

                        // Save subcontractor load transaction row
                        ProductTransactionRow subcontractorLoadTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.Entity.Id).AsNoTracking().FirstOrDefault();
                        // The row was read untracked, and clearing its Id makes Add insert it as a
                        // new row instead of touching the original.
                        subcontractorLoadTransactionRow.Id = 0;
                        ProductTransactionRowModel? subcontractorLoadProductTransactionRowModel = new ProductTransactionRowModel(subcontractorLoadTransactionRow);

                        subcontractorLoadProductTransactionRowModel.Entity.ProductTransactionId = subcontractorLoadProductTransactionModel.Entity.Id;
                        subcontractorLoadProductTransactionRowModel.Entity.RowNumber = rowNumber;
                        subcontractorLoadProductTransactionRowModel.Entity.PurchaseOrderRowId = null;
                        subcontractorLoadProductTransactionRowModel.Entity.IsClosed = false;
                        // Load copies carry negated quantities. A source row with MainQuantity 10
                        // gives a copy with MainQuantity -10, and the alternative and invoice
                        // quantities are negated the same way.
                        subcontractorLoadProductTransactionRowModel.Entity.MainQuantity = subcontractorLoadModel.Entity.MainQuantity * -1;
                        subcontractorLoadProductTransactionRowModel.Entity.AlternativeQuantity = subcontractorLoadModel.Entity.AlternativeQuantity * -1;
                        subcontractorLoadProductTransactionRowModel.Entity.InvoiceQuantity = subcontractorLoadModel.Entity.InvoiceQuantity * -1;
                        // On the copy, prices, discounts and the UDC number are set to zero, and
                        // the purchase order link was cleared above.
                        subcontractorLoadProductTransactionRowModel.Entity.ValuePerUnit = 0;
                        subcontractorLoadProductTransactionRowModel.Entity.InvoiceValuePerUnit = 0;
                        subcontractorLoadProductTransactionRowModel.Entity.UdcNumber = 0;
                        subcontractorLoadProductTransactionRowModel.Entity.Discount1 = 0;
                        subcontractorLoadProductTransactionRowModel.Entity.Discount2 = 0;
                        subcontractorLoadProductTransactionRowModel.Entity.CreationDate = DateTime.Now;
                        dbContext.ProductTransactionRows.Add(subcontractorLoadProductTransactionRowModel.Entity);
                        // Each copy is saved on its own so that its Id is known for the link
                        // written just below.
                        result = dbContext.SaveChanges();
                        if (result != 1)
                            return false;

                        // This time the original row is read tracked, so setting its link and
                        // calling SaveChanges points it at the new copy.
                        var originSaveTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.Entity.Id).FirstOrDefault();
                        originSaveTransactionRow.LinkedProductTransactionRowId = subcontractorLoadProductTransactionRowModel.Entity.Id;
                        dbContext.SaveChanges();
                    }

                    //////// Save subcontractor unload transaction

                    foreach (ProductTransactionRowModel subcontractorUnloadModel in subcontractorUnloadModels)
                    {
                        rowNumber++;

                        // Save subcontractor unload transaction row
                        ProductTransactionRow? subcontractorUnloadTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorUnloadModel.Entity.Id).AsNoTracking().FirstOrDefault();
                        // Unload copies go through the same steps as load copies and are attached
                        // to the same new header, but they keep the source quantities with their
                        // sign unchanged.
                        subcontractorUnloadTransactionRow.Id = 0;
                        ProductTransactionRowModel? subcontractorUnloadProductTransactionRowModel = new ProductTransactionRowModel(subcontractorUnloadTransactionRow);

                        subcontractorUnloadProductTransactionRowModel.Entity.ProductTransactionId = subcontractorLoadProductTransactionModel.Entity.Id;
                        subcontractorUnloadProductTransactionRowModel.Entity.RowNumber = rowNumber;
                        subcontractorUnloadProductTransactionRowModel.Entity.PurchaseOrderRowId = null;
                        subcontractorUnloadProductTransactionRowModel.Entity.IsClosed = false;
                        subcontractorUnloadProductTransactionRowModel.Entity.MainQuantity = subcontractorUnloadModel.Entity.MainQuantity;
                        subcontractorUnloadProductTransactionRowModel.Entity.AlternativeQuantity = subcontractorUnloadModel.Entity.AlternativeQuantity;
                        subcontractorUnloadProductTransactionRowModel.Entity.InvoiceQuantity = subcontractorUnloadModel.Entity.InvoiceQuantity;
                        subcontractorUnloadProductTransactionRowModel.Entity.ValuePerUnit = 0;
                        subcontractorUnloadProductTransactionRowModel.Entity.InvoiceValuePerUnit = 0;
                        subcontractorUnloadProductTransactionRowModel.Entity.UdcNumber = 0;
                        subcontractorUnloadProductTransactionRowModel.Entity.Discount1 = 0;
                        subcontractorUnloadProductTransactionRowModel.Entity.Discount2 = 0;
                        subcontractorUnloadProductTransactionRowModel.Entity.CreationDate = DateTime.Now;
                        dbContext.ProductTransactionRows.Add(subcontractorUnloadProductTransactionRowModel.Entity);
                        result = dbContext.SaveChanges();
                        if (result != 1)
                            return false;

                        // The original unload row is linked to its copy in the same way as the
                        // load rows above.
                        var originSaveTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorUnloadModel.Entity.Id).FirstOrDefault();
                        originSaveTransactionRow.LinkedProductTransactionRowId = subcontractorUnloadProductTransactionRowModel.Entity.Id;
                        dbContext.SaveChanges();
                    }

                    result = dbContext.SaveChanges();
                    return true;
                }
            }
        }

        /// <summary>
        /// Gives the remaining credit coverage, Risk, as a percentage of TotalCreditLimit. Example:
        /// limits of 1000 and 500 make 1500, and risks adding up to 1200 leave Risk at 300, so the
        /// result is 20.
        /// </summary>
        public decimal RiskPercentage
        {
            get
            {
                // -1 marks that risk is not checked for this supplier.
                if (ShouldCheckRiskInfos == false) return -1;
                
                // A null or zero total limit returns 0 here, which avoids dividing by zero.
                if(TotalCreditLimit.IsNullOrZero() == true ) return 0;
                
                return (Risk / TotalCreditLimit) * 100;
            }
        }
        
        /// <summary>
        /// Maps RiskPercentage to 3, 2 or 1 using the thresholds 20 and 0. A value of 33.3 gives 3,
        /// exactly 20 or exactly 0 gives 2, and any negative value gives 1, including the -1
        /// returned when risk is not checked.
        /// </summary>
        public int RiskWarningPriority
        {
            get
            {
                decimal RISK_THRESHOLD_3 = 20; // Errore: rischi completamente coperti
                decimal RISK_THRESHOLD_2 = 0; // Attenzione: rischi prossimi alla copertura
                
                if (RiskPercentage > RISK_THRESHOLD_3) return 3;
                if (RiskPercentage >= RISK_THRESHOLD_2) return 2;
                
                return 1;
            }
        }

        public bool ShouldCheckRiskInfos
        {
            get
            {
                // For the two customizations tested here, risk is checked when any of the six risk
                // amounts is non-zero, whatever the limits are. With a zero limit, RiskPercentage
                // then returns 0, which gives priority 2.
                if (CustomizedCode.IsGardano() || CustomizedCode.IsMilalor())
                {
                    if (Entity.PendingOrdersRisk.IsNullOrZero() && Entity.StockRisk.IsNullOrZero() && Entity.ShippedRisk.IsNullOrZero() && Entity.ExpiredAccountingRisk.IsNullOrZero() && Entity.AccountingRisk.IsNullOrZero() && Entity.AdvanceAccountingRisk.IsNullOrZero())
                        return false;

                    return true;
                }
                
                // Everywhere else, only a non-zero total limit turns the check on.
                return TotalCreditLimit != 0;
            }
        }

        public decimal? CreditLimit
        {
            // Unlike the other amount properties, this getter never returns null, because an empty
            // limit reads as 0.
            get => Entity.CreditLimit ?? 0;
            set
            {
                Entity.CreditLimit = value;
                NotifyPropertyChanged(nameof(CreditLimit));
                // Every credit and risk setter ends with this call, because the totals and
                // percentages are computed from these fields and raise no notifications of their
                // own.
                _notifyRiskChanged();
            }
        }

        public decimal? BankCreditLimit
        {
            get => Entity.BankCreditLimit;
            set
            {
                Entity.BankCreditLimit = value;
                NotifyPropertyChanged(nameof(BankCreditLimit));
                _notifyRiskChanged();
            }
        }
        
        public decimal? PendingOrdersRisk
        {
            get => Entity.PendingOrdersRisk;
            set
            {
                Entity.PendingOrdersRisk = value;
                NotifyPropertyChanged(nameof(PendingOrdersRisk));
                _notifyRiskChanged();
            }
        }

        public decimal? StockRisk
        {
            get => Entity.StockRisk;
            set
            {
                Entity.StockRisk = value;
                NotifyPropertyChanged(nameof(StockRisk));
                _notifyRiskChanged();
            }
        }

        public decimal? ShippedRisk
        {
            get => Entity.ShippedRisk;
            set
            {
                Entity.ShippedRisk = value;
                NotifyPropertyChanged(nameof(ShippedRisk));
                _notifyRiskChanged();
            }
        }

        public decimal? ExpiredAccountingRisk
        {
            get => Entity.ExpiredAccountingRisk;
            set
            {
                Entity.ExpiredAccountingRisk = value;
                NotifyPropertyChanged(nameof(ExpiredAccountingRisk));
                _notifyRiskChanged();
            }
        }

        public decimal? AccountingRisk
        {
            get => Entity.AccountingRisk;
            set
            {
                Entity.AccountingRisk = value;
                NotifyPropertyChanged(nameof(AccountingRisk));
                _notifyRiskChanged();
            }
        }

        public decimal? AdvanceAccountingRisk
        {
            get => Entity.AdvanceAccountingRisk;
            set
            {
                Entity.AdvanceAccountingRisk = value;
                NotifyPropertyChanged(nameof(AdvanceAccountingRisk));
                _notifyRiskChanged();
            }
        }

        /// <summary>
        /// Raises a change notification for each computed risk property, so bound views read them
        /// again after a credit or risk field changes.
        /// </summary>
        void _notifyRiskChanged()
        {
            NotifyPropertyChanged(nameof(TotalCreditLimit));
            NotifyPropertyChanged(nameof(TotalRisk));
            NotifyPropertyChanged(nameof(Risk));
            NotifyPropertyChanged(nameof(RiskPercentage));
            NotifyPropertyChanged(nameof(ShouldCheckRiskInfos));
            NotifyPropertyChanged(nameof(RiskWarningPriority));
        }

        /// <summary>
        /// Sum of the credit limit and the bank credit limit, with null read as 0. The empty setter
        /// ignores any assigned value, so the total comes only from the two limit fields.
        /// </summary>
        public decimal TotalCreditLimit
        {
            get => Entity.CreditLimit.GetValueOrDefault() + Entity.BankCreditLimit.GetValueOrDefault();
            set
            {
            }
        }
        
        /// <summary>
        /// Sum of the six risk amounts, with null read as 0. The setter ignores any assigned value.
        /// </summary>
        public decimal TotalRisk
        {
            get => Entity.PendingOrdersRisk.GetValueOrDefault() + Entity.StockRisk.GetValueOrDefault() + Entity.ShippedRisk.GetValueOrDefault() + Entity.ExpiredAccountingRisk.GetValueOrDefault() + Entity.AccountingRisk.GetValueOrDefault() + Entity.AdvanceAccountingRisk.GetValueOrDefault();
            set
            {
            }
        }

        public decimal Risk
        {
            // Positive when the limits exceed the risks and negative when the risks exceed them.
            // For example, limits of 1500 and risks of 1800 give -300.
            get => TotalCreditLimit - TotalRisk;
            set
            {
            }
        }

        /// <summary>
        /// Joins the trimmed name, VAT number and fiscal code with " - ", skipping parts that are
        /// null or empty.
        /// </summary>
        public string FullName
        {
            get
            {
                var components = new[]
                {
                    Entity.Name1?.Trim(),
                    Entity.VatNumber?.Trim(),
                    Entity.FiscalCode?.Trim()
                };
                
                // Example: Name1 " ABC ", VatNumber null and FiscalCode "X1" give "ABC - X1". A
                // part made only of spaces trims to empty and is left out.
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        /// <summary>
        /// Runs a new query on every access. It returns suppliers that are not deleted, are not
        /// this one, and have the same VAT number.
        /// </summary>
        public List<Supplier> SameVatNumberSuppliers
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Suppliers.Where(x => !x.IsDeleted && x.VatNumber == Entity.VatNumber && x.Id != Entity.Id).ToList();
                }
            }
        }
        
        public bool IsVatNumberUnique
        {
            // When VatNumber is null or empty the query is never run and the number counts as
            // unique.
            get { return string.IsNullOrEmpty(VatNumber) || !SameVatNumberSuppliers.Any(); }
        }
        
        public string VatNumber
        {
            get => Entity.VatNumber;
            set
            {
                Entity.VatNumber = value;
                NotifyPropertyChanged(nameof(VatNumber));
                // IsVatNumberUnique is raised as well, so a bound view runs the duplicate query
                // again after each change.
                NotifyPropertyChanged(nameof(IsVatNumberUnique));
            }
        }

        /// <summary>
        /// Builds a new TableModel around the cached Table on every access.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);


        /// <summary>
        /// Cache behind Table, filled on first access and kept for the life of the instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is switched off before the read, so the cached row does not
                        // try to load related data through this context once it is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row has the entity name Supplier.
                        _table = dbContext.Tables.Where(x => x.EntityName == "Supplier").First();
                    }
                }

                return _table;
            }
        }
        
        public bool IsTabVisible
        {
            get
            {
                // The tab is shown only when the UI culture's two-letter language code,
                // lowercased, is "es".
                if (Infralution.Localization.Wpf.CultureManager.UICulture.TwoLetterISOLanguageName.ToLower() != "es")
                    return false;
                
                return true; 
            }
        }
    
        /// <summary>
        /// A call with no arguments binds to this constructor rather than the one with an optional
        /// entity, so it fills in no defaults.
        /// </summary>
        public SupplierModel(){}

        /// <summary>
        /// Both id-based constructors leave the loading to the base class, using the given context
        /// and, in the second one, the given includes.
        /// </summary>
        public SupplierModel(int supplierId, ErpDatabaseContainer dbContext) : base(supplierId, dbContext){}

        public SupplierModel(int supplierId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(supplierId, dbContext, defaultIncludes){}

        /// <summary>
        /// A null entity is replaced with a new Supplier. Defaults are filled in only when the
        /// entity reports IsNew.
        /// </summary>
        public SupplierModel(Supplier entity = null) : base(entity ?? new Supplier())
        {
            if (Entity?.IsNew != true) 
                return; 
            
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Save checks for this exact code value, and only then replaces it with the next
                // code from the supplier counter.
                Entity.Code = "#######";
                // Each default is the first record that is not deleted and is flagged as the
                // default, or 0 when there is none.
                Entity.CurrencyId = dbContext.Currencies.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                Entity.TransportTypeId = dbContext.TransportTypes.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                Entity.CarriageTypeId = dbContext.CarriageTypes.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                Entity.PaymentMethodId = dbContext.PaymentMethods.Where(x => !x.IsDeleted && x.IsSupplierDefault).FirstOrDefault()?.Id ?? 0;
                Entity.DeadlineId = dbContext.Deadlines.Where(x => !x.IsDeleted && x.IsSupplierDefault).FirstOrDefault()?.Id ?? 0;
                // Unlike the lines above, this uses First, so a missing delivery-date-type item
                // throws InvalidOperationException while the model is being constructed.
                Entity.DeliveryDateTypeId = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "SupplierDeliveryDateTypes" && x.Name == "Giorno").First().Id;
            }
        }

        /// <summary>
        /// Reads one supplier, with the given includes, in its own context. The result is
        /// untracked, and it is null when the id is not found.
        /// </summary>
        public override Supplier GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Suppliers.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                var entity = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return entity;
            }
        }

        public override IEnumerable<Supplier> GetEntities(System.Linq.Expressions.Expression<Func<Supplier, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Suppliers.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // The list is materialized before the context is disposed, and the returned
                // entities are untracked.
                var entities = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return entities;
            }
        }

        /// <summary>
        /// When no supplier counter exists, Code is left as it is.
        /// </summary>
        public void SetSupplierCode(ErpDatabaseContainer dbContext)
        {
            if (ExistSupplierCounterModel(dbContext))
            {
                // The counter id returned along with the code is discarded.
                Entity.Code = GetSupplierCounterModel(dbContext).GetNextAvailableCodeAndId(out var _);
            }
        }

        /// <summary>
        /// SetSupplierCode calls this and then GetSupplierCounterModel, so the counter is looked up
        /// twice.
        /// </summary>
        public bool ExistSupplierCounterModel(ErpDatabaseContainer dbContext)
        {
            if (GetSupplierCounterModel(dbContext) is not null)
                return true;

            return false;
        }

        public CounterModel GetSupplierCounterModel(ErpDatabaseContainer dbContext)
        {
            // First throws when there is no table row named Suppliers.
            int suppliersTableId = dbContext.Tables.Where(x => x.Name == "Suppliers").First().Id;

            CounterModel counterModel =
                CountersViewModel.GetCounter(suppliersTableId, dbContext);
                
            if (counterModel is not null)
                return counterModel;

            return null;
        }
        
        /// <summary>
        /// Fills in Code and ExternalCode, adds the entity if this context does not track it, and
        /// writes. After a single-row write it runs the sync calls and returns the entity;
        /// otherwise it returns null.
        /// </summary>
        public override Supplier Save(ErpDatabaseContainer dbContext)
        {
            if (Entity.Code == "#######")
                SetSupplierCode(dbContext);
            
            // Runs after any counter code has been set, so a new supplier with no external code
            // gets the generated code in both fields.
            if (string.IsNullOrEmpty(Entity.ExternalCode))
                Entity.ExternalCode = Entity.Code;
            
            // An entity from the default constructor or from GetEntity is not tracked by this
            // context, so it is added here. A tracked entity is saved through its current state.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Suppliers.Add(Entity);

            int result = dbContext.SaveChanges();

            // The sync calls run only when exactly one row was written. A write of any other count
            // returns null and skips them.
            if (result == 1)
            {
                // DynaSync
                DynaSyncUtils.Sync(DynaSyncUtils.DynaSyncEntity.Supplier, Entity.Id, SessionHandler.CurrentSession?.UserId ?? 0);
                
                // When a supplier counter exists, it is synced by its table id and its own id.
                Counter supplierCounter = GetSupplierCounterModel(dbContext)?.Entity;
                if (supplierCounter != null)
                    DynaSyncUtils.SyncCounter(supplierCounter.TableId, supplierCounter.Id);

                // Each plant linked through a SupplierPlant row that is not deleted is synced by
                // its plant id.
                foreach (int plantId in Entity.SupplierPlants.Where(x => !x.IsDeleted).Select(x => x.PlantId))
                    DynaSyncUtils.Sync(DynaSyncUtils.DynaSyncEntity.Plant, plantId, SessionHandler.CurrentSession?.UserId ?? 0);
                
                // DynaConnect
                DynaConnect.DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "Peltezo", "Supplier", Entity.Id);
                
                return Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes by the Id of the wrapped entity.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Loads the supplier with its address book details and plants, then removes every linked
        /// plant, every address book detail and the supplier itself in one SaveChanges. First
        /// throws when the id does not exist.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether the context was created here, so that only such a context is
            // disposed and a caller's context stays open.
            bool shouldDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDispose = true;
            }

            var entity = dbContext.Suppliers.Include("AddressBooks.AddressBookDetails").Include("SupplierPlants.Plant").Where(x => x.Id == id).First();

            foreach (var plant in entity.SupplierPlants)
            {
                dbContext.Plants.Remove(plant.Plant);
            }

            var addressBookDetails = entity.AddressBooks.SelectMany(x => x.AddressBookDetails).ToList();
            foreach (var addressBookDetail in addressBookDetails)
            {
                dbContext.AddressBookDetails.Remove(addressBookDetail);
            }

            dbContext.Suppliers.Remove(entity);
            int result = dbContext.SaveChanges();

            if (shouldDispose)
                dbContext.Dispose();

            // True when SaveChanges wrote at least one row.
            if (result > 0)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator is null)
                Validator = new SupplierValidator();

            return base.Validate();
        }
    }
}
