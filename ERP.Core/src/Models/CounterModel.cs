namespace ERP.Core.Models
{
    #region Namespace Imports

    using global::ERP.Core.Properties;

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;

    using global::ERP.Database;
    using global::ERP.Domain;
    using global::ERP.Domain.DynaSync;

    #endregion

    /// <summary>
    /// The counter service.
    /// </summary>
    public class CounterModel : BaseModel<Counter, IGenericTable<ITableField>>
    {
        #region Private Members

        /// <summary>
        /// The codes.
        /// </summary>
        private List<DynamicPrefixItem> _codes;

        /// <summary>
        /// The _table.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the counter table.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // get the counter table
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // The counter table's metadata is loaded once per model. First throws if
                        // no table is registered with the entity name "Counter".
                        _table = dbContext.Tables.Where(x => x.EntityName == "Counter").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        public TableModel TableModel
        {
            get
            {
                return new TableModel(Table as Table);
            }
        }

        /// <summary>
        /// Gets or sets the padding char.
        /// </summary>
        public string PaddingChar
        {
            get
            {
                return this.Entity.PaddingChar;
            }

            set
            {
                // Only a single character is kept; null, empty or longer input clears the padding
                // char, which makes the number pad with '0'.
                if (string.IsNullOrEmpty(value) || value.Length > 1)
                {
                    this.Entity.PaddingChar = null;
                }
                else
                {
                    this.Entity.PaddingChar = value;
                }

                this.NotifyPropertyChanged("PaddingChar");
            }
        }

        /// <summary>
        /// Gets the counter table.
        /// </summary>
        public Table CounterTable
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each read opens a new context and queries again, and it returns null when
                    // TableId matches no table.
                    return dbContext.Tables.Where(x => x.Id == this.Entity.TableId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Gets or sets the codes.
        /// </summary>
        public List<DynamicPrefixItem> Codes
        {
            get
            {
                if (_codes == null)
                {
                    _codes = new List<DynamicPrefixItem>();

                    // The date values are taken once, when the list is first built, and are kept
                    // for the life of this model; a model kept open past midnight goes on using
                    // the earlier date.
                    _codes.Add(
                        new DynamicPrefixItem
                            {
                                Code = "yyyy", 
                                Translation = Resources.MonthlyValues_MonthlyValue_Year_Label, 
                                ActualValue = DateTime.Now.Date.ToString("yyyy")
                            });

                    _codes.Add(
                        new DynamicPrefixItem
                            {
                                Code = "yy", 
                                Translation = Resources.DynamicPrefixBuilder_SmallYear_Label,
                                ActualValue = DateTime.Now.Date.ToString("yy")
                            });

                    _codes.Add(
                        new DynamicPrefixItem
                            {
                                Code = "MM", 
                                Translation = Resources.MonthlyValues_MonthlyValue_Month_Label,
                                ActualValue = DateTime.Now.Date.ToString("MM")
                            });

                    _codes.Add(
                        new DynamicPrefixItem
                            {
                                Code = "dd", 
                                Translation = Resources.ComboBoxes_SupplierDeliveryDateTypes_Items_Day,
                                ActualValue = DateTime.Now.Date.ToString("dd")
                            });
                }

                return _codes;
            }

            set
            {
                _codes = value;
                this.NotifyPropertyChanged("Codes");
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterModel"/> class.
        /// </summary>
        public CounterModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        public CounterModel(Counter entity = null)
            : base(entity ?? new Counter())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterModel"/> class.
        /// </summary>
        /// <param name="counterId">
        /// The counter id.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        public CounterModel(int counterId, ErpDatabaseContainer dbContext)
            : base(counterId, dbContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterModel"/> class.
        /// </summary>
        /// <param name="counterId">
        /// The counter id.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <param name="includes">
        /// The includes.
        /// </param>
        public CounterModel(int counterId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(counterId, dbContext, includes)
        {
        }

        /// <summary>
        /// Determines whether the combination is existing in another counter.
        /// </summary>
        /// <param name="dbContext">
        /// The database context.
        /// </param>
        /// <returns>
        /// True if it does exist.
        /// </returns>
        public async Task<bool> IsCombinationExisting(ErpDatabaseContainer dbContext)
        {
            // Only counters on the same table, series and condition field are compared, and
            // soft-deleted counters and this counter itself are left out, so re-saving an existing
            // counter never matches itself.
            var counters = await dbContext.Counters.Where(
                                 x => x.Id != this.Entity.Id && x.TableId == this.Entity.TableId && x.SeriesId == this.Entity.SeriesId && x.ConditionTableFieldId == this.Entity.ConditionTableFieldId && !x.IsDeleted).ToListAsync();

            var similarCounterIds = new List<int>();
            // Conditions are compared as a sorted set of non-empty entries, so "A;B" and "B;A;"
            // count as the same setup, and a null or empty string equals any other counter with no
            // conditions.
            var entityTableFieldValueConditions = (this.Entity.TableFieldValueConditions ?? string.Empty).Split(';')
                .Where(x => x != string.Empty).OrderBy(x => x).ToList();

            foreach (var counter in counters)
            {
                var counterTableFieldValueConditions = (counter.TableFieldValueConditions ?? string.Empty).Split(';').Where(x => x != string.Empty)
                    .OrderBy(x => x).ToList();

                if (counterTableFieldValueConditions.SequenceEqual(entityTableFieldValueConditions))
                {
                    similarCounterIds.Add(counter.Id);
                }
            }

            // A matching counter that a live transaction type or deposit already points to is not
            // reported as a duplicate, so such matches make the method return false.
            if (similarCounterIds.Any())
            {
                if (dbContext.TransactionTypes.Any(x => !x.IsDeleted && x.CounterId.HasValue && similarCounterIds.Contains(x.CounterId.Value)))
                {
                    return false;
                }

                if (dbContext.Deposits.Any(x => !x.IsDeleted && x.CounterId.HasValue && similarCounterIds.Contains(x.CounterId.Value)))
                {
                    return false;
                }
            }

            // True only when some matching counter is referenced by neither a transaction type nor
            // a deposit.
            return similarCounterIds.Any();
        }

        /// <summary>
        /// Gets the next available code.
        /// </summary>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="baseEntity">
        /// base entity.
        /// </param>
        /// <returns>
        /// The next available code.
        /// </returns>
        public string GetNextAvailableCode(string format = null, BaseEntity baseEntity = null)
        {
            // Adds the DP, TT and SZ placeholders for stock transactions before the prefix is
            // resolved. Each call replaces the entries added by an earlier call.
            this.AddEntityCodes(baseEntity);

            var dynamicPrefix = this._getDynamicPrefix(baseEntity);

            var prefix = this.Entity.Prefix;

            // The number is formatted first and then padded on the left; a null Padding gives a
            // width of zero, and an empty PaddingChar falls back to '0'. For example, 42 with
            // Padding 5 and no padding char gives "00042". A number already wider than the padding
            // is left as it is.
            var number = this.Entity.NextAvailableNumber.ToString(format).PadLeft(this.Entity.Padding.GetValueOrDefault(), string.IsNullOrEmpty(this.Entity.PaddingChar) ? '0' : this.Entity.PaddingChar[0]);

            var suffix = this.Entity.Suffix;

            // Order is fixed: resolved dynamic prefix, then static prefix, number and suffix. With
            // dynamic prefix "yyyy-", prefix "INV", number "00042" and suffix "/A", a run in 2024
            // gives "2024-INV00042/A".
            var nextCode = dynamicPrefix + prefix + number + suffix;

            // The counter advances in memory only; nothing is saved here, so the caller has to
            // call Save for the new number to persist.
            this.Entity.NextAvailableNumber = this.Entity.NextAvailableNumber + 1;

            return nextCode;
        }

        /// <summary>
        /// Gets the next available code and id.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="baseEntity">
        /// base entity.
        /// </param>
        /// <returns>
        /// The next available code.
        /// </returns>
        public string GetNextAvailableCodeAndId(out int id, string format = null, BaseEntity baseEntity = null)
        {
            // The id is read before the code is built, which is fine because building the code
            // only changes NextAvailableNumber.
            id = this.Entity.Id;
            return this.GetNextAvailableCode(format, baseEntity);
        }

        /// <summary>
        /// Gets the previous code.
        /// </summary>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="baseEntity">
        /// base entity.
        /// </param>
        /// <returns>
        /// The previous code.
        /// </returns>
        public string GetPreviousCode(string format = null, BaseEntity baseEntity = null)
        {
            // Steps back one so the number last handed out is formatted, then moves forward again
            // below, so NextAvailableNumber ends where it began.
            this.Entity.NextAvailableNumber = this.Entity.NextAvailableNumber - 1;
            this.AddEntityCodes(baseEntity);

            var dynamicPrefix = this._getDynamicPrefix(baseEntity);

            var prefix = this.Entity.Prefix;

            var number = this.Entity.NextAvailableNumber.ToString(format).PadLeft(this.Entity.Padding.GetValueOrDefault(), string.IsNullOrEmpty(this.Entity.PaddingChar) ? '0' : this.Entity.PaddingChar[0]);

            var suffix = this.Entity.Suffix;

            var nextCode = dynamicPrefix + prefix + number + suffix;

            this.Entity.NextAvailableNumber = this.Entity.NextAvailableNumber + 1;
            return nextCode;
        }

        /// <summary>
        /// Gets the dynamic prefix of the counter.
        /// </summary>
        /// <param name="entity">
        /// entity object.
        /// </param>
        /// <returns>
        /// The dynamic prefix.
        /// </returns>
        private string _getDynamicPrefix(BaseEntity entity)
        {
            if (string.IsNullOrWhiteSpace(this.Entity.DynamicPrefix))
            {
                return string.Empty;
            }

            var dynamicPrefix = this.Entity.DynamicPrefix;
            // Placeholders are replaced in list order, so "yyyy" is handled before "yy". Otherwise
            // "yyyy" would become two two-digit years, for example "2424" instead of "2024".
            foreach (var code in this.Codes)
            {
                // The check looks at the original pattern, but the replacement is made on the
                // running result, so a value inserted by an earlier code can itself be replaced by
                // a later one.
                if (this.Entity.DynamicPrefix.Contains(code.Code))
                {
                    dynamicPrefix = dynamicPrefix.Replace(code.Code, code.ActualValue);
                }
            }

            return dynamicPrefix;
        }

        /// <summary>
        /// Gets a counter by its id.
        /// </summary>
        /// <returns>
        /// The <see cref="Counter"/>.
        /// </returns>
        public override Counter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Counter> entities = dbContext.Counters;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        entities = entities.Include(defaultInclude);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the counters matching the predicate.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{Counter}"/>.
        /// </returns>
        public override IEnumerable<Counter> GetEntities(
            System.Linq.Expressions.Expression<Func<Counter, bool>> predicate, 
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Counter> entities = dbContext.Counters;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        entities = entities.Include(defaultInclude);
                    }
                }

                return entities.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Saves a counter. 
        /// </summary>
        /// <param name="dbContext">parameter model</param>
        /// <returns>
        /// The saved <see cref="Counter"/>, or null.
        /// </returns>
        public override Counter Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is attached through Add; entities already tracked by the context are
            // saved just as they are.
            if (dbContext.Entry(this.Entity).State == EntityState.Added || this.Entity.IsNew)
            {
                dbContext.Counters.Add(this.Entity);
            }

            var result = dbContext.SaveChanges();
            // Syncing and returning the entity happen only when exactly one row was written. Any
            // other count, including changes to related rows, returns null and skips the sync.
            if (result == 1)
            {
                DynaSyncUtils.SyncCounter(this.CounterTable, this.Entity.Id);

                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes a counter.
        /// </summary>
        /// <param name="dbContext">
        /// The database context parameter model.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="id">parameter model</param>
        /// <param name="dbContext">parameter database</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context made here is disposed here; a context passed in by the caller stays open.
            var createDbContextHere = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createDbContextHere = true;
            }

            // First throws when there is no counter with this id. The row is removed for good, not
            // marked as deleted.
            var counter = dbContext.Counters.First(x => x.Id == id);

            dbContext.Counters.Remove(counter);
            var rowAffected = dbContext.SaveChanges();
            if (createDbContextHere)
            {
                dbContext.Dispose();
            }

            if (rowAffected == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// uses the counter validator class to validate this model :).
        /// </summary>
        /// <returns>
        /// True if the model is valid.
        /// </returns>
        public override bool Validate()
        {
            if (this.Validator == null)
            {
                // Falls back to the counter rules only when no validator has been set, so one
                // assigned earlier is kept.
                this.Validator = new CounterValidator();
            }

            return base.Validate();
        }
        #endregion

        /// <summary>
        /// The dynamic prefix item.
        /// </summary>
        public class DynamicPrefixItem
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the code.
            /// </summary>
            public string Code { get; set; }

            /// <summary>
            /// Gets or sets the translation.
            /// </summary>
            public string Translation { get; set; }

            /// <summary>
            /// Gets or sets the actual value.
            /// </summary>
            public string ActualValue { get; set; }

            #endregion
        }

        /// <summary>
        /// Add entity codes
        /// </summary>
        /// <param name="baseEntity">base entity</param>
        public void AddEntityCodes(BaseEntity baseEntity = null)
        {
            // Only counters on the ProductTransaction table get the DP, TT and SZ placeholders.
            // CounterTable runs a query on every call.
            if (this.CounterTable.EntityName == "ProductTransaction")
            {
                this.Codes.RemoveAll(x => x.Code == "DP" || x.Code == "TT" || x.Code == "SZ");
                if (baseEntity != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The cast gives null for any other entity type, and the property reads on
                        // the next line would then throw.
                        var productTransaction = baseEntity as ProductTransaction;
                        var deposit = dbContext.Deposits.Where(x => x.Id == productTransaction.DepositId).FirstOrDefault();
                        // A missing deposit yields "UNK", while a missing series yields an empty
                        // string.
                        this.Codes.Add(new DynamicPrefixItem { Code = "DP", Translation = Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Deposit_Box, ActualValue = deposit?.ExternalCode ?? "UNK" });
                        var transactionType = dbContext.TransactionTypes.Where(x => x.Id == productTransaction.TransactionTypeId).FirstOrDefault();
                        // No null check is made here, so a missing transaction type throws.
                        this.Codes.Add(new DynamicPrefixItem { Code = "TT", Translation = Resources.Entities_ProductsReport_Properties_TransactionType_Label, ActualValue = transactionType.Code });
                        var series = dbContext.Series.Where(x => x.Id == productTransaction.SeriesId).FirstOrDefault();
                        this.Codes.Add(new DynamicPrefixItem { Code = "SZ", Translation = Resources.Entities_Default_Properties_Series_Label, ActualValue = series?.Code ?? string.Empty });
                    }
                }
                else
                {
                    // Without an entity the placeholders resolve to empty strings, so they simply
                    // disappear from the generated code.
                    this.Codes.Add(new DynamicPrefixItem { Code = "DP", Translation = Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Deposit_Box, ActualValue = string.Empty });
                    this.Codes.Add(new DynamicPrefixItem { Code = "TT", Translation = Resources.Entities_ProductsReport_Properties_TransactionType_Label, ActualValue = string.Empty });
                    this.Codes.Add(new DynamicPrefixItem { Code = "SZ", Translation = Resources.Entities_Default_Properties_Series_Label, ActualValue = string.Empty });
                }
            }
        }
    }
}
