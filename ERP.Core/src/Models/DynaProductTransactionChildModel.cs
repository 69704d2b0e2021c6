/*
 * Wraps a product transaction entity for editing. It adds read-only lookups of related records,
 * and setters that copy defaults from the chosen supplier, customer, currency and document date
 * into the entity. Each lookup and each copy of defaults opens its own short-lived database
 * context on the selected connection string and reads without tracking, so every access re-queries
 * and returns a detached snapshot. Most of the copying branches on flags of a transaction type
 * model that is built on first use and then cached, so the entity's transaction type id should be
 * set before a supplier or document date is assigned. Counter selection falls from the transaction
 * type to the deposit to a default supplied by the caller, and the row validator here registers no
 * rules.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;
    using FluentValidation;

    /// <summary>
    /// The constructor adds no rules, so this validator reports any row as valid.
    /// </summary>
    public class DynaProductTransactionRowChildValidator : AbstractValidator<ERP.Domain.BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        public DynaProductTransactionRowChildValidator()
        {
        }
    }

    public class DynaProductTransactionChildModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        #region External Entities

        /// <summary>
        /// Returns null when no type matches the entity's id or the match is soft-deleted; each
        /// read runs a fresh query.
        /// </summary>
        public ERP.Database.TransactionType TransactionType
        {
            get
            {
                using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return ctx.TransactionTypes
                        .Where(x => x.Id == this.Entity.TransactionTypeId && x.IsDeleted == false).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public ERP.Database.Machine Machine
        {
            get
            {
                using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return ctx.Machines
                        .Where(x => x.Id == this.Entity.MachineId && x.IsDeleted == false).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Reads the holder deposit id, which the supplier setter fills for subcontractor load and
        /// unload types.
        /// </summary>
        public ERP.Database.Deposit HolderDeposit
        {
            get
            {
                using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return ctx.Deposits
                        .Where(x => x.Id == this.Entity.HolderDepositId && x.IsDeleted == false).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public ERP.Database.Deposit Deposit
        {
            get
            {
                using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // City and its Province are loaded in the same query so the returned detached
                    // deposit already carries them.
                    return ctx.Deposits
                        .Include("City.Province")
                        .Where(x => x.Id == this.Entity.DepositId && x.IsDeleted == false).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public int? SupplierId
        {
            get
            {
                return this.Entity.SupplierId;
            }

            // Runs on every assignment, even when the value is unchanged, and always raises the
            // change notification; assigning null or zero only stores the value.
            set
            {
                this.Entity.SupplierId = value;

                if (!this.Entity.SupplierId.IsNullOrZero())
                {
                    using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no supplier has this id, so the id must refer to an
                        // existing supplier.
                        Supplier supplier = ctx.Suppliers.Include("SupplierPlants").Where(x => x.Id == this.Entity.SupplierId).AsNoTracking().First();
                        // Transformation types keep their existing terms, currency and plant; only
                        // the deposit rules below still apply to them.
                        if (!TransactionTypeModel.IsTreatmentIdTransformation)
                        {
                            this.Entity.PaymentMethodId = supplier.PaymentMethodId;
                            this.Entity.DeadlineId = supplier.DeadlineId;
                            this.Entity.CarriageTypeId = supplier.CarriageTypeId;
                            this.Entity.TransportTypeId = supplier.TransportTypeId;
                            // The supplier's second discount becomes the transaction's first
                            // discount, 0 when the supplier has none, and the second discount is
                            // reset to zero.
                            this.Entity.Discount1 = supplier.Discount2 ?? 0;
                            this.Entity.Discount2 = 0;

                            // Assigned through the property rather than the entity so the exchange
                            // rate is refreshed and a CurrencyId notification is raised.
                            this.CurrencyId = supplier.CurrencyId;

                            // A non-deleted default plant wins; otherwise a supplier with exactly
                            // one live plant gets that one; otherwise the plant is cleared. For
                            // example, two live plants with no default leave PlantId at its
                            // default value.
                            if (supplier.SupplierPlants.Count(x => x.IsDefault && !x.IsDeleted) >= 1)
                            {
                                Entity.PlantId = supplier.SupplierPlants.First(x => x.IsDefault && !x.IsDeleted).PlantId;
                            }
                            else if (supplier.SupplierPlants.Count(x => !x.IsDeleted) == 1)
                            {
                                Entity.PlantId = supplier.SupplierPlants.First(x => !x.IsDeleted).PlantId;
                            }
                            else
                            {
                                Entity.PlantId = default;
                            }
                        }

                        // For subcontractor load and unload, the supplier's deposit, possibly
                        // null, becomes the holder deposit; for subcontractor production it
                        // becomes the transaction's own deposit, falling back to the default value
                        // when the supplier has none.
                        if (TransactionTypeModel.IsSubcontractorTreatmentIdLoad || TransactionTypeModel.IsSubcontractorTreatmentIdUnload)
                        {
                            this.Entity.HolderDepositId = supplier.DepositId;
                        }

                        if (TransactionTypeModel.IsSubcontractorTreatmentIdProduction)
                        {
                            this.Entity.DepositId = supplier.DepositId ?? default;
                        }
                    }
                }

                this.NotifyPropertyChanged("SupplierId");
            }
        }

        public int? CustomerId
        {
            get
            {
                return this.Entity.CustomerId;
            }

            // Unlike the supplier setter, this does nothing, not even notify, when the value is
            // unchanged, and it applies the customer defaults whatever the transaction type.
            set
            {
                if (this.Entity.CustomerId != value)
                {
                    this.Entity.CustomerId = value;

                    if (!this.Entity.CustomerId.IsNullOrZero())
                    {
                        using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Customer customer = ctx.Customers.Include("CustomerDestinations").Where(x => x.Id == this.Entity.CustomerId).AsNoTracking().FirstOrDefault();
                            this.Entity.PaymentMethodId = customer.PaymentMethodId;
                            this.Entity.DeadlineId = customer.DeadlineId;
                            this.Entity.CarriageTypeId = customer.CarriageTypeId;
                            this.Entity.TransportTypeId = customer.TransportTypeId;
                            this.Entity.Discount1 = customer.Discount2 ?? 0;
                            this.Entity.Discount2 = 0;

                            this.CurrencyId = customer.CurrencyId;

                            // Destination follows the same order as supplier plants: the live
                            // default, else the single live destination, else cleared.
                            if (customer.CustomerDestinations.Count(x => x.IsDefault && !x.IsDeleted) >= 1)
                            {
                                Entity.DestinationId = customer.CustomerDestinations.First(x => x.IsDefault && !x.IsDeleted).DestinationId;
                            }
                            else if (customer.CustomerDestinations.Count(x => !x.IsDeleted) == 1)
                            {
                                Entity.DestinationId = customer.CustomerDestinations.First(x => !x.IsDeleted).DestinationId;
                            }
                            else
                            {
                                Entity.DestinationId = default;
                            }
                        }
                    }

                    this.NotifyPropertyChanged("CustomerId");
                }
            }
        }

        public int? CurrencyId
        {
            get
            {
                return this.Entity.CurrencyId;
            }

            // Repeats the rate lookup on every assignment, including those made by the supplier
            // and customer setters.
            set
            {
                this.Entity.CurrencyId = value;
                using (var ctx = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The newest non-deleted rate for the currency by Date wins. For example,
                    // rates dated on two days give the later one's value, and no rates give 0.
                    var exchangeRates = ctx.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == this.Entity.CurrencyId)
                       .OrderByDescending(x => x.Date);

                    if (exchangeRates.Any())
                    {
                        this.Entity.ExchangeRateValue = exchangeRates.First().ExchangeRateValue;
                    }
                    else
                    {
                        this.Entity.ExchangeRateValue = default(decimal);
                    }
                }

                this.NotifyPropertyChanged("CurrencyId");
            }
        }

        public DateTime DocumentDate
        {
            get
            {
                return this.Entity.DocumentDate;
            }

            set
            {
                this.Entity.DocumentDate = value;
                // Both flags are checked independently, so a type flagged inbound and outbound
                // gets all three dates set, while a type with neither flag only stores the
                // document date.
                if (this.TransactionTypeModel.IsTreatmentIdInbound)
                {
                    this.Entity.IssueDate = this.Entity.DocumentDate;
                    this.Entity.IssueDateTime = this.Entity.DocumentDate;
                }

                if (this.TransactionTypeModel.IsTreatmentIdOutbound)
                {
                    this.Entity.TransportDateTime = this.Entity.DocumentDate;
                }

                this.NotifyPropertyChanged("DocumentDate");
            }
        }
        #endregion



        #region Props
        /// <summary>
        /// Picks a counter in priority order: the transaction type's counter, then the deposit's
        /// counter, then the supplied default, which is returned as is and may be null. Counters
        /// are read through the caller's context, while the transaction type comes from the cached
        /// model.
        /// </summary>
        public CounterModel GetCounterModel(CounterModel defaulCounterModel, ErpDatabaseContainer dbContext)
        {
            CounterModel counterModel = null;
            // With no session the user id is 0, so only counters without user assignments can be
            // chosen, unless an assignment exists for user 0.
            var userId = SessionHandler.CurrentSession?.UserId ?? 0;

            #region transaction type(root)
            if (!this.Entity.TransactionTypeId.IsNullOrZero() && counterModel is null)
            {
                var transactionType = this.TransactionTypeModel.Entity;
                if (transactionType != null)
                {
                    if (transactionType.CounterId != null)
                    {
                        var counter = dbContext.Counters.FirstOrDefault(x => x.Id == transactionType.CounterId);
                        if (counter != null)
                        {
                            // The existence check and the per-user lookup below both ignore
                            // deleted rows.
                            if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && !x.IsDeleted))
                            {
                                // A counter with any live user assignment is restricted to those
                                // users, and one with none is open to all. For example, if the
                                // counter is assigned to users 2 and 3 and the current user is 4,
                                // it is skipped and the deposit's counter is tried.
                                var userCounter = dbContext.UsersCounters.Where(x => x.CounterId == counter.Id &&
                                    x.UserId == userId && !x.IsDeleted).FirstOrDefault();
                                if (userCounter != null)
                                {
                                    counterModel = new CounterModel(counter);
                                }
                            }
                            else
                            {
                                counterModel = new CounterModel(counter);
                            }
                        }
                    }
                }
            }
            #endregion

            #region deposit
            // Reached only when the transaction type gave no counter, including when its counter
            // is restricted and the current user is not assigned to it.
            if (!this.Entity.DepositId.IsNullOrZero() && counterModel is null)
            {
                var deposit = dbContext.Deposits.FirstOrDefault(x => x.Id == this.Entity.DepositId);
                if (deposit != null)
                {
                    if (deposit.CounterId != null)
                    {
                        var counter = dbContext.Counters.FirstOrDefault(x => x.Id == deposit.CounterId);
                        if (counter != null)
                        {
                            // Same user restriction as for the transaction type's counter.
                            if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && !x.IsDeleted))
                            {
                                var userCounter = dbContext.UsersCounters.Where(x => x.CounterId == counter.Id &&
                                    x.UserId == userId && !x.IsDeleted).FirstOrDefault();
                                if (userCounter != null)
                                {
                                    counterModel = new CounterModel(counter);
                                }
                            }
                            else
                            {
                                counterModel = new CounterModel(counter);
                            }
                        }
                    }
                }
            }
            #endregion

            if (counterModel is null)
            {
                counterModel = defaulCounterModel;
            }

            return counterModel;
        }

        /// <summary>
        /// Holds the transaction type model that the supplier, document date and counter logic
        /// consult.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel { get; set; }

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Built only on first access from the current TransactionTypeId; nothing here
                // resets it, so a later change of type on the entity is not reflected.
                if (this._transactionTypeModel is null)
                {
                    using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._transactionTypeModel = new DynaTransactionTypeModel(this.Entity.TransactionTypeId, dbContext);
                    }
                }

                return this._transactionTypeModel;
            }
        } 
        #endregion

        public DynaProductTransactionChildModel() : base()
        {
        }

        /// <summary>
        /// The constructors only forward to the base class; the transaction type model stays
        /// unbuilt until first read.
        /// </summary>
        public DynaProductTransactionChildModel(int productTransactionId, ErpDatabaseContainer dbContext) : base(productTransactionId, dbContext)
        {
        }

        public DynaProductTransactionChildModel(int productTransactionId, ErpDatabaseContainer dbContext, List<string> includes) : base(productTransactionId, dbContext, includes)
        {
        }

        public DynaProductTransactionChildModel(ProductTransaction entity) : base(entity)
        {
        }

        /// <summary>
        /// Adds no checks of its own and returns the base validation result.
        /// </summary>
        public override bool Validate()
        {
            return base.Validate();
        }
    }
}
