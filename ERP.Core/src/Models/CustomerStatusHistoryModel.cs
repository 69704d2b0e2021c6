/*
 * Wraps one CustomerStatusHistory entity with Entity Framework persistence, lookup and
 * FluentValidation checks for the shared BaseModel machinery. Reads, the metadata lookup and the
 * related-entity properties each open their own ErpDatabaseContainer on the selected connection
 * string and dispose it before returning, so loaded entities come back detached. Save commits
 * through the caller's context, and Delete uses a passed context or opens one of its own. Validate
 * installs the error and warning validators on first use and then defers to the base class.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CustomerStatusHistoryModel : BaseModel<CustomerStatusHistory, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Error rules: a history row must name a customer and a status and carry a timestamp.
        /// NotEqual(default(...)) rejects an id of 0 and DateTime.MinValue. Each WithName gives the
        /// field a display label looked up from the app resources.
        /// </summary>
        public class CustomerStatusHistoryValidator : AbstractValidator<BaseModel<CustomerStatusHistory, IGenericTable<ITableField>>>
        {
            public CustomerStatusHistoryValidator()
            {
                RuleFor(CustomerStatusHistoryModel => CustomerStatusHistoryModel.Entity.CustomerId).NotNull().NotEqual(default(int)).WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));
                RuleFor(CustomerStatusHistoryModel => CustomerStatusHistoryModel.Entity.CustomerStatusId).NotNull().NotEqual(default(int)).WithName(App.Resources.GetByKey("Entities.CustomerStatusHistory.Properties.CustomerStatus.Label"));
                RuleFor(CustomerStatusHistoryModel => CustomerStatusHistoryModel.Entity.TimeStamp).NotNull().NotEqual(default(DateTime)).WithName(App.Resources.GetByKey("EEntities.Default.Properties.Date.Label"));
            }
        }

        /// <summary>
        /// Has no rules, so it produces no warnings, but Validate still installs it.
        /// </summary>
        public class CustomerStatusHistoryWarningValidator : AbstractValidator<BaseModel<CustomerStatusHistory, IGenericTable<ITableField>>>
        {
            public CustomerStatusHistoryWarningValidator()
            {
            }
        }
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Metadata row for this entity, read once per instance and cached in _table. First throws
        /// if the Tables set has no row named CustomerStatusHistory.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if(_table == null)
                {
                    using (ErpDatabaseContainer Context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row's navigation properties are not
                        // fetched later through this context, which is disposed when the using
                        // block ends.
                        Context.Configuration.LazyLoadingEnabled = false;
                        _table = Context.Tables.Where(x => x.EntityName == "CustomerStatusHistory").First();
                    }
                    
                }
                return _table;
            }

        }

        /// <summary>
        /// Queried fresh on every read with a short-lived context. Returns null when the status is
        /// missing or flagged deleted, so a history row can point at a status this property does
        /// not show.
        /// </summary>
        public CustomerStatus CustomerStatus { get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.CustomerStatuses.Where(x=>!x.IsDeleted && x.Id==this.Entity.CustomerStatusId)
                        .FirstOrDefault();
                }
            } }

        /// <summary>
        /// Same pattern as CustomerStatus: a new query on each read, and null for a missing or
        /// deleted customer.
        /// </summary>
        public Customer Customer
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Customers.Where(x => !x.IsDeleted && x.Id == this.Entity.CustomerId)
                        .FirstOrDefault();
                }
            }
        }


        public CustomerStatusHistoryModel() : base()
        {
            
        }

        public CustomerStatusHistoryModel(int CustomerStatusHistoryId, ErpDatabaseContainer dbContext) : base(CustomerStatusHistoryId, dbContext)
        {
            
        }

        public CustomerStatusHistoryModel(int CustomerStatusHistoryId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(CustomerStatusHistoryId, dbContext, defaultIncludes)
        {
            
        }

        /// <summary>
        /// A null entity is replaced by a new empty CustomerStatusHistory, so Entity is set after
        /// this constructor.
        /// </summary>
        public CustomerStatusHistoryModel(CustomerStatusHistory entity = null) : base(entity != null ? entity : new CustomerStatusHistory())
        {

        }

        public override CustomerStatusHistory Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if(dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.CustomerStatusesHistory.Add(Entity);
            }
           
            // Returns Entity only when exactly one row is written. For example, an unchanged
            // entity gives 0 and an entity saved with one changed related row gives 2, and both
            // return null. The caller's context is not disposed here.
            int result = dbContext.SaveChanges(); 
            if(result == 1)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is created here and disposed after saving, while a passed
        /// context is left open for the caller. First throws if no row has this id, so a missing id
        /// ends in an exception rather than false.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool newcontext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newcontext = true;
            }

            CustomerStatusHistory entity = dbContext.CustomerStatusesHistory.Where(x => x.Id == id).First();
            dbContext.CustomerStatusesHistory.Remove(entity);

            int result = dbContext.SaveChanges();

            if(newcontext) dbContext.Dispose();

            if (result==1)
            {
                return true;
            }
            return false;
        }

        public override CustomerStatusHistory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerStatusHistory> query = dbContext.CustomerStatusesHistory;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // Each include string names a navigation path to load eagerly. AsNoTracking
                // returns a detached entity usable after the context is disposed, and the result
                // is null when no row has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }


        public override IEnumerable<CustomerStatusHistory> GetEntities(Expression<Func<CustomerStatusHistory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerStatusHistory> query = dbContext.CustomerStatusesHistory;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query before the using block disposes the context. Returning the
                // deferred query instead would fail when enumerated.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Validators are assigned only while still null, so one set earlier is kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null) {
                Validator = new CustomerStatusHistoryValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new CustomerStatusHistoryWarningValidator();
            }
            return base.Validate();
        }
    }
}
