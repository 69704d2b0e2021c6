namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Linq.Expressions;

    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    using FluentValidation;

    /// <summary>
    /// Model class for the <see cref="Contract"/> entity.
    /// </summary>
    public class ContractModel : BaseModel<Contract, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Backing field for the <see cref="Table"/> property.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance of the entity table in database.
        /// </summary>
        /// <value>
        /// The <see cref="ITable"/> instance.
        /// </value>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table row is looked up once and cached for the life of this instance; First
                // throws if no "Contract" table is registered.
                if (this._table is null)
                {
                    // Lazy loading is disabled because the context is disposed before the cached
                    // table is used, so navigation properties must not be loaded on demand
                    // afterwards.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
                        {
                            Configuration =
                                {
                                    LazyLoadingEnabled = false
                                }
                        })
                    {
                        this._table = dbContext.Tables.Where(x => x.EntityName == "Contract").First();
                    }
                }

                return this._table;
            }
        }

        /// <summary>
        /// Gets if the current instance of entity have available a counter for Code property.
        /// </summary>
        /// <value>
        /// <c>true</c> if a counter is available; otherwise <c>false</c>.
        /// </value>
        public bool HasCounter
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Queries the database on every read, so the result reflects counters added or
                    // removed since the model was created.
                    return dbContext.Counters.Any(x => x.TableId == this.Table.Id && !x.IsDeleted);
                }
            }
        }

        /// <summary>
        /// Gets the empty code placeholder for the entity.
        /// </summary>
        /// <value>
        /// The value of the empty code placeholder.
        /// </value>
        public string EmptyCode => string.Empty.PadLeft(8, '#');

        /// <summary>
        /// Gets the entities registration data.
        /// </summary>
        /// <value>
        /// The specified table.
        /// </value>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// Gets the decimal number from the Product group of the related.
        /// </summary>
        /// <value>
        /// The decimal product group based on Contract data.
        /// </value>
        public int DecimalProductGroup
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Sales contracts look at sales order rows and other contracts at production
                    // order rows; a contract with no such rows yields 0 decimals.
                    if (this.IsSales)
                    {
                        if (dbContext.SalesOrderRows.Any(x => x.ContractRow.ContractId == this.Entity.Id))
                        {
                            return dbContext.SalesOrderRows.Where(x => x.ContractRow.ContractId == this.Entity.Id).Select(x => x.Product.ProductGroup.DecimalsNumber).FirstOrDefault();
                        }
                    }
                    else if (dbContext.ProductionOrderRows.Any(x => x.ContractRow.ContractId == this.Entity.Id))
                    {
                        return dbContext.ProductionOrderRows.Where(x => x.ContractRow.ContractId == this.Entity.Id).Select(x => x.Product.ProductGroup.DecimalsNumber).FirstOrDefault();
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current instance is a sales contract.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a sales contract; otherwise, <c>false</c>.
        /// </value>
        public bool IsSales => this.Entity.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ContractReferences:Sales");

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        public int CustomerId
        {
            get { return this.Entity.CustomerId; }

            set
            {
                this.Entity.CustomerId = value;

                if (this.Entity.CustomerId != 0)
                {
                    // Choosing a different customer clears the destination, which belongs to the
                    // previous customer.
                    this.Entity.DestinationId = null;

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Assigning through the property rather than the field also refreshes the
                        // exchange rate; an unknown or deleted customer gives 0, which leaves the
                        // rate unchanged.
                        this.CurrencyId = dbContext.Customers.Where(x => !x.IsDeleted && x.Id == this.Entity.CustomerId)
                            .Select(x => x.CurrencyId ?? 0)
                            .FirstOrDefault();
                    }
                }

                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the currency identifier.
        /// </summary>
        /// <value>
        /// The currency identifier.
        /// </value>
        public int CurrencyId
        {
            get { return this.Entity.CurrencyId; }

            set
            {
                this.Entity.CurrencyId = value;

                if (this.Entity.CurrencyId != 0)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes the rate with the latest date for the currency; with no rates the
                        // value becomes 0, which the validator rejects as empty.
                        this.Entity.ExchangeRateValue = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == this.Entity.CurrencyId)
                            .OrderByDescending(x => x.Date)
                            .Select(x => x.ExchangeRateValue)
                            .DefaultIfEmpty(decimal.Zero)
                            .FirstOrDefault();
                    }
                }

                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the full name of contract.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        public string FullName
        {
            get
            {
                // Customer must be loaded, otherwise this throws; City is skipped when null but a
                // null city name still throws.
                var nameComponents = new[]
                {
                    this.Entity.Code?.Trim(),
                    this.Entity.Date.ToString().Trim(),
                    this.Entity.Customer.Name1?.Trim(),
                    this.Entity.Customer.Name2?.Trim(),
                    this.Entity.Customer.Name3?.Trim(),
                    this.Entity.Customer.VatNumber?.Trim(),
                    this.Entity.Customer.FiscalCode?.Trim(),
                    this.Entity.Customer.City?.Name.Trim()
                };

                // Null and empty parts are dropped, so a contract without a code starts with the
                // date, for example "2024 - Name".
                return string.Join(" - ", nameComponents.Where(component => (component != null) && (component != string.Empty)));
            }
        }

        /// <summary>
        /// Gets the <see cref="ContractRowModel"/> list related to the current entity.
        /// </summary>
        /// <value>
        /// The <see cref="ContractRowModel"/> instance list related to the current entity.
        /// </value>
        public List<ContractRowModel> ContractRowModels
        {
            get
            {
                if (this.Entity.ContractRows.Any())
                {
                    // Each row model wraps the loaded row, so edits through it change the entity's
                    // own rows.
                    return this.Entity.ContractRows.Select(x => new ContractRowModel(x))
                        .ToList();
                }
                else
                {
                    return new List<ContractRowModel>();
                }
            }
        }

        /// <summary>
        /// Gets value indicating if the Reference property of this current instance can changed, based on the available rows in SalesOrder or ProductionOrder.
        /// </summary>
        /// <value>
        /// <c>true</c> if it is possible to change the contract reference; otherwise, <c>false</c>.
        /// </value>
        public bool CanEditReference
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.IsSales)
                    {
                        // Once an order row refers to any row of this contract, the reference type
                        // is locked.
                        return !dbContext.SalesOrderRows.Any(x => x.ContractRow.ContractId == this.Entity.Id);
                    }

                    return !dbContext.ProductionOrderRows.Any(x => x.ContractRow.ContractId == this.Entity.Id);
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractModel"/> class.
        /// </summary>
        public ContractModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractModel"/> class.
        /// </summary>
        /// <param name="contractId">The contract identifier.</param>
        /// <param name="dbContext">The database context.</param>
        public ContractModel(int contractId, ErpDatabaseContainer dbContext)
            : base(contractId, dbContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractModel" /> class.
        /// </summary>
        /// <param name="contractId">The contract identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="includes">The includes.</param>
        public ContractModel(int contractId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(contractId, dbContext, includes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public ContractModel(Contract entity = null)
            : base(entity ?? new Contract())
        {
            // New contracts default to today's date with no time part.
            if (this.Entity is object && this.Entity.IsNew)
            {
                this.Entity.Date = DateTime.Now.Date;
            }

            // A placeholder code is shown only when a counter exists, marking that the real code
            // will be assigned on save.
            if (this.Entity.IsNew && this.HasCounter)
            {
                this.Entity.Code = this.EmptyCode;
            }
        }
        #endregion

        /// <summary>
        /// Gets an instance of <see cref="Contract"/> based on the <paramref name="id"/> and <paramref name="defaultIncludes"/> parameters.
        /// </summary>
        /// <param name="id">Entity identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>
        /// The <see cref="Contract"/> instance.
        /// </returns>
        public override Contract GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<Contract> queryable = dbContext.Contracts;

                if (defaultIncludes is object)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // Returned entities are detached, so later changes are not tracked by this
                // context.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets list of <see cref="Contract" /> instances based on the <paramref name="predicate"/> and <paramref name="defaultIncludes"/> parameters.
        /// </summary>
        /// <param name="predicate">The predicate expression.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>
        /// The <see cref="Contract"/> instance.
        /// </returns>
        public override IEnumerable<Contract> GetEntities(Expression<Func<Contract, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<Contract> queryable = dbContext.Contracts;

                if (defaultIncludes is object)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                return queryable.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Saves the current instance in database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>The <see cref="Contract"/> instance.</returns>
        public override Contract Save(ErpDatabaseContainer dbContext)
        {
            // Only newly added contracts get a counter code; an existing contract keeps its code.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Added || this.Entity.IsNew)
            {
                // The placeholder is replaced only if the user left it untouched; a typed code is
                // kept.
                if (this.Entity.Code == this.EmptyCode)
                {
                    var counter = CountersViewModel.GetCounter(this.Table.Id, dbContext);

                    if (counter is object)
                    {
                        this.Entity.Code = counter.GetNextAvailableCode();
                    }
                }

                dbContext.Contracts.Add(this.Entity);
            }

            // A save may write more than one row, such as a contract with its rows, and still
            // succeed.
            if (dbContext.SaveChanges() >= 1)
            {
                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes the current instance in database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes an instance of the current entity in database.
        /// </summary>
        /// <param name="id">The entity identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <remarks>
        /// If no database context is provided, the context is managed internally.
        /// </remarks>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no contract has this id.
            var contract = dbContext.Contracts.Where(x => x.Id == id).First();

            dbContext.Contracts.Remove(contract);

            // Result is 1 only when exactly one row is deleted; cascaded or related deletions make
            // this return false.
            var result = dbContext.SaveChanges();

            // The context is disposed only when this method created it; a caller's context is left
            // open.
            if (disposeContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Duplicates the current instance in database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public override Contract Duplicate(ErpDatabaseContainer dbContext)
        {
            return this.Duplicate(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Duplicates an instance of the current entity in database.
        /// </summary>
        /// <param name="id">The entity identifier.</param>
        /// <param name="dbContext">The database context.</param>
        public override Contract Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // Loaded without tracking, so setting ids to 0 below turns the copy and its rows into
            // new entities instead of altering the stored ones.
            var newContract = dbContext.Contracts.Include("ContractRows").Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            if (newContract is null)
            {
                return null;
            }

            newContract.Id = 0;
            // The copy gets the placeholder code so Save assigns a fresh counter code.
            newContract.Code = this.EmptyCode;
            // Customer references belong to the original order and are not carried over.
            newContract.CustomerReference = null;
            newContract.CustomerReferenceDate = null;

            foreach (var contractRow in newContract.ContractRows)
            {
                contractRow.Id = 0;
                contractRow.CustomerReferenceRow = null;
            }

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            // The copy is returned unsaved; the caller must save it.
            return newContract;
        }

        /// <summary>
        /// Validates the current instance based on the provided rules.
        /// </summary>
        /// <returns><c>true</c> if the current instance is valid; otherwise <c>false</c>.</returns>
        public override bool Validate()
        {
            // The validator is created on first validation and reused afterwards.
            if (this.Validator is null)
            {
                this.Validator = new ContractValidator();
            }

            return base.Validate();
        }
    }
}
