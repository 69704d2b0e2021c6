/*
 * Wraps a SalesAgent entity with persistence, lookup and validation built on the shared BaseModel
 * contract. Reads and the static user lookup each open a short-lived ErpDatabaseContainer on the
 * selected connection string, while Save and the entity-based Delete work in a context supplied by
 * the caller. GetUserId crosses from the ERP database into the authentication database, matching a
 * user through the table metadata row for "SalesAgent". Validate installs a FluentValidation
 * validator whose custom rule walks the tree of commission adjustments level by level, reporting
 * duplicates and missing percentages.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using LinqKit;

using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Database;
using ERP.Database.Authentication;

namespace ERP.Core.Models
{
    public class SalesAgentModel : BaseModel<SalesAgent, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row describing the SalesAgent table; filled on first read of Table and
        /// reused for the life of this instance.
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
                        // Lazy loading is turned off because the context is disposed right after
                        // the query, so the cached row must not try to load navigation properties
                        // later.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws if no table row has EntityName "SalesAgent", so this getter
                        // needs that metadata to exist.
                        _table = dbContext.Tables
                        .Where(x => x.EntityName == "SalesAgent")
                        .First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every read; the `as` cast yields null if the cached
                // instance is not a Table.
                return new TableModel(this.Table as Table);
            }
        }

        #region Constructors

        public SalesAgentModel() { }
        public SalesAgentModel(int salesAgentId, ErpDatabaseContainer dbContext) : base(salesAgentId, dbContext) { }
        public SalesAgentModel(int salesAgentId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(salesAgentId, dbContext, defaultIncludes) { }
        public SalesAgentModel(SalesAgent entity = null) : base(entity ?? new SalesAgent()) { }

        #endregion Constructors

        #region Public methods

        public override SalesAgent Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is attached as new; an entity already tracked by this context
            // is saved as it stands.
            if (dbContext.Entry(Entity).State == EntityState.Detached) dbContext.SalesAgents.Add(Entity);
            int ret = dbContext.SaveChanges();
            // SaveChanges returns the number of rows written, so the entity comes back only when
            // exactly one row changed. Zero rows gives null, and so does a save that also writes
            // related rows, e.g. two.
            if (ret == 1) return Entity;
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by key, so the row is looked up again in the given context rather than
            // removing the in-memory Entity.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool localTransaction = false;
            // With no caller context, one is created here and disposed after the save; a
            // caller-supplied context is left open for the caller to manage.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localTransaction = true;
            }

            // First throws when no SalesAgent has this id, so a missing row never reaches the
            // false return.
            SalesAgent salesAgent = dbContext.SalesAgents.Where(x => x.Id == id).First();

            dbContext.SalesAgents.Remove(salesAgent);
            int ret = dbContext.SaveChanges();

            if (localTransaction) dbContext.Dispose();
            if (ret == 1) return true;
            return false;
        }

        public override SalesAgent GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.SalesAgents.AsQueryable();

                // Each string is passed to Include as a navigation path; null means the agent is
                // loaded without related data.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity, since the context is disposed on leaving
                // the using block; FirstOrDefault yields null when the id does not exist.
                return query
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<SalesAgent> GetEntities(Expression<Func<SalesAgent, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.SalesAgents.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query would
                // fail once the context is disposed.
                return query
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList().AsEnumerable();
            }
        }

        #endregion Public methods

        #region Static

        /// <summary>
        /// Returns null when there is no current authentication database; otherwise returns the
        /// UserId of the first non-deleted link, or its default if no link matches.
        /// </summary>
        public static int? GetUserId(int salesAgentId)
        {
            Int32 salesAgentsTableId;

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The SalesAgent table id is needed because authentication entries point at
                // records through a table id plus a record id.
                salesAgentsTableId = dbContext.Tables.Where(x => x.EntityName == "SalesAgent").Select(x => x.Id).First();

                using (var database = new AuthenticationDatabaseContainer())
                {
                    Database.Authentication.Database currentDb = DatabaseContextManager.GetCurrentDbEntity();

                    if (currentDb != null)
                    {
                        // A link matches only when database, table and record all agree and it is
                        // not marked deleted.
                        return database.AuthenticationEntities.Where(x =>
                        x.DatabaseId == currentDb.Id &&
                        x.TableId == salesAgentsTableId &&
                        x.TableRecordId == salesAgentId
                        && !x.isDeleted).Select(x => x.UserId).FirstOrDefault();
                    }
                }
            }
            return null;
        }

        #endregion Static

        #region Validation

        public override bool Validate()
        {
            // The validator is created once and kept, so later calls reuse the same rule set.
            if (Validator == null) Validator = new SalesAgentValidator();
            return base.Validate();
        }

        public class SalesAgentValidator : AbstractValidator<BaseModel<SalesAgent, IGenericTable<ITableField>>>
        {
            public SalesAgentValidator()
            {
                // Code is required and limited to five characters; the display names come from
                // resource keys so messages show localized labels.
                RuleFor(salesAgentModel => salesAgentModel.Entity.Code)
                                          .NotEmpty()
                                          .MaximumLength(5)
                                          .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(salesAgentModel => salesAgentModel.Entity.ExternalCode)
                                          .MaximumLength(30)
                                          .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

                RuleFor(salesAgentModel => salesAgentModel.Entity.Description)
                                          .NotEmpty()
                                          .MaximumLength(40)
                                          .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                // Commission must be present and fit scale 4 within precision 7, e.g. 12.3456
                // passes.
                RuleFor(salesAgentModel => salesAgentModel.Entity.Commission)
                                          .NotNull()
                                          .ScalePrecision(4, 7)
                                          .WithName(App.Resources.GetByKey("Entities.Default.Properties.Commission.Label"));

                RuleFor(salesAgentModel => salesAgentModel.Entity.Email)
                                          .MaximumLength(100)
                                          .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));

                // TransportDeduction has no NotNull rule, so only a present value is checked
                // against the same scale and precision as Commission.
                RuleFor(salesAgentModel => salesAgentModel.Entity.TransportDeduction)
                                          .ScalePrecision(4, 7)
                                          .WithName(App.Resources.GetByKey("SalesAgents.SalesAgent.TransportAdjustment.Label"));

                // The whole model is validated here so the custom rule can reach the adjustment
                // tree and add failures through the context.
                RuleFor(salesAgentModel => salesAgentModel as SalesAgentModel)
                                          .Custom((salesAgentModel, context) =>
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // custom roots
                        _validateChildren(salesAgentModel, dbContext, 1, salesAgentModel.Entity.SalesAgentCommissionAdjustments.Where(x => !x.IsDeleted && !x.FatherSalesAgentCommissionAdjustmentId.HasValue && x.FatherSalesAgentCommissionAdjustment == null).ToList(), context);
                    }
                });
            }

            /// <summary>
            /// Validates one sibling level, then recurses depth-first into each adjustment's
            /// non-deleted children with index + 1. All levels share one context and one failure
            /// list, and the index labels messages, e.g. level 3 prints "03".
            /// </summary>
            private void _validateChildren(SalesAgentModel salesAgentModel, ErpDatabaseContainer dbContext, int index, List<SalesAgentCommissionAdjustment> salesAgentCommissionAdjustments, ValidationContext<BaseModel<SalesAgent, IGenericTable<ITableField>>> context)
            {
                // custom check for duplicates
                var groups = salesAgentCommissionAdjustments.GroupBy(x => new
                {
                    x.CustomerId,
                    x.ProductCategoryId,
                    x.ProductId,
                    x.OrderedQuantity,
                    x.SeriesId
                });

                foreach (var groupedAgent in groups.Where(x => x.Count() > 1))
                {
                    string subjectName = string.Empty;
                    // Each later assignment overwrites the earlier ones, so a category name wins
                    // over a product name, which wins over a customer name. With none of the three
                    // set, the message ends with an empty name.
                    if (!MathExtensions.IsNullOrZero(groupedAgent.Key.CustomerId)) subjectName = dbContext.Customers.Where(x => x.Id == groupedAgent.Key.CustomerId).Select(x => x.Name1).First();
                    if (!MathExtensions.IsNullOrZero(groupedAgent.Key.ProductId)) subjectName = dbContext.Products.Where(x => x.Id == groupedAgent.Key.ProductId).Select(x => x.Description1).First();
                    if (!MathExtensions.IsNullOrZero(groupedAgent.Key.ProductCategoryId)) subjectName = dbContext.ProductCategories.Where(x => x.Id == groupedAgent.Key.ProductCategoryId).Select(x => x.Description).First();
                    context.AddFailure($"{App.Resources.GetByKey("Entities.PalletsInvetoryAdd.Properties.Level.Label")} {string.Format("{0:00}", index)} - {App.Resources.GetByKey("Default.Messages.Duplicate.Snackbar")}: {subjectName}");
                }

                // When the agent has a representation percentage, every adjustment at this level
                // must carry its own; a null value adds one failure for the whole level.
                if (!MathExtensions.IsNullOrZero(salesAgentModel.Entity.RappresentationPercentage))
                {
                    if (salesAgentCommissionAdjustments.Any(x => !x.RappresentationPercentage.HasValue))
                    {
                        context.AddFailure($"{App.Resources.GetByKey("Entities.PalletsInvetoryAdd.Properties.Level.Label")} {string.Format("{0:00}", index)} - Ci sono rami senza percentuale di rappresentanza");
                    }
                }

                // Same rule for commission: a nonzero agent commission requires an AdjustmentValue
                // on every sibling, with one failure per level however many are missing.
                if (!MathExtensions.IsNullOrZero(salesAgentModel.Entity.Commission))
                {
                    if (salesAgentCommissionAdjustments.Any(x => x.AdjustmentValue == null))
                    {
                        context.AddFailure($"{App.Resources.GetByKey("Entities.PalletsInvetoryAdd.Properties.Level.Label")} {string.Format("{0:00}", index)} - Ci sono rami senza percentuale di commissione");
                    }
                }

                foreach (var commissionAdjustment in salesAgentCommissionAdjustments)
                {
                    // Deleted children are dropped before recursing, so they and their subtrees
                    // are never checked.
                    _validateChildren(salesAgentModel, dbContext, index + 1, commissionAdjustment.ChildrenSalesAgentCommissionAdjustments.Where(x => !x.IsDeleted).ToList(), context);
                }
            }
        }

        #endregion Validation
    }
}
