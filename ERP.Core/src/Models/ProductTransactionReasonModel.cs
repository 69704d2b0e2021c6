/*
 * Loads, saves, deletes, validates and formats product transaction reasons through Entity
 * Framework. Reads open their own context and return detached entities with the deposit type combo
 * box item always eager-loaded, which DepositTypeComboBoxItem then exposes. Save works in a
 * context the caller supplies. Delete uses the caller's context too, or creates and disposes one
 * when given none. Both report success only when SaveChanges writes exactly one row. The validator
 * attached on the first Validate call requires a code and a description and caps their lengths.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class ProductTransactionReasonModel : BaseModel<ProductTransactionReason, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is queried once per instance. FirstOrDefault leaves _table null when no
                // metadata row matches, so the next access queries again.
                if (_table == null)
                {
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _table = erpDatabaseContainer.Tables.Where(x => x.EntityName == "ProductTransactionReason").FirstOrDefault();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                return new TableModel(Table as Table);
            }
        }

        public ProductTransactionReasonModel()
        { }

        public ProductTransactionReasonModel(int returnReaonsId, ErpDatabaseContainer dbContext) : base(returnReaonsId, dbContext)
        {
        }

        public ProductTransactionReasonModel(int returnReaonsId, ErpDatabaseContainer dbContext, List<string> includes) : base(returnReaonsId, dbContext, includes)
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, so only an explicit
        /// null reaches this one and gets a new entity.
        /// </summary>
        public ProductTransactionReasonModel(ProductTransactionReason entity = null) : base(entity ?? new ProductTransactionReason())
        { }

        /// <summary>
        /// The deposit type of the reason (its combo box item).
        /// </summary>
        public ComboBoxItem DepositTypeComboBoxItem => Entity.DepositTypeComboBoxItem;

        /// <summary>
        /// Precondition: an existing entity is written only if dbContext already tracks it. Entry
        /// does not attach a detached entity, and GetEntity loads without tracking.
        /// </summary>
        public override ProductTransactionReason Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
                dbContext.ProductTransactionReasons.Add(Entity);

            int savedEntities = dbContext.SaveChanges();
            // Exactly one written row counts as success. For example, a save that also writes one
            // changed related row returns 2 and yields null, and a save that writes nothing
            // returns 0 and yields null.
            return (savedEntities == 1) ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so the row is fetched again inside dbContext rather than Entity
            // itself being removed.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isCalledLocally = false;

            // Without a caller's context one is created here and disposed after saving, while a
            // supplied context stays open for its owner.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isCalledLocally = true;
            }

            // First throws when no row has the id.
            ProductTransactionReason entityToDelete = dbContext.ProductTransactionReasons.Where(x => x.Id == id).First();
            // This removes the row outright rather than flagging it.
            dbContext.ProductTransactionReasons.Remove(entityToDelete);
            int savedEntities = dbContext.SaveChanges();

            if (isCalledLocally)
                dbContext.Dispose();

            return (savedEntities == 1) ? true : false;
        }

        public override string ToString()
        {
            // For example, code R1 and description Damaged give "R1 - Damaged".
            return Entity.Code + " - " + Entity.Description;
        }

        public override ProductTransactionReason GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionReason> query = dbContext.ProductTransactionReasons;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // The deposit type item is always included, in addition to any paths the caller
                // passes.
                return query
                        .Include("DepositTypeComboBoxItem")
                        .Where(x => x.Id == id)
                        .AsNoTracking()
                        .FirstOrDefault();
            }
        }

        public override IEnumerable<ProductTransactionReason> GetEntities(System.Linq.Expressions.Expression<Func<ProductTransactionReason, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionReason> query = dbContext.ProductTransactionReasons;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList materializes the rows before the context is disposed, and the deposit
                // type item is always included.
                return query
                        .Where(predicate)
                        .Include("DepositTypeComboBoxItem")
                        .AsNoTracking()
                        .ToList()
                        .AsEnumerable();
            }
        }

        public override ProductTransactionReason Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override ProductTransactionReason Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ProductTransactionReason Duplicate(ProductTransactionReason entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new ProductTransactionReasonValidator();

            return base.Validate();
        }
    }

    public class ProductTransactionReasonValidator : AbstractValidator<BaseModel<ProductTransactionReason, IGenericTable<ITableField>>>
    {
        public ProductTransactionReasonValidator()
        {
            // Code must be non-empty and at most 20 characters, so a 21-character code fails. The
            // label read from resources names the field in messages.
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // Description follows the same rule with a 40-character cap.
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
