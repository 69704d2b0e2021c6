/*
 * Wraps a CustomerConaiCeiling entity with lookups of its related codification and
 * producing-customer type, plus persistence and validation. Each lookup and read opens a
 * short-lived context, runs one query and disposes it. The table metadata and both related records
 * are cached on the instance after the first successful read. Save and Delete work on a caller's
 * context, or Delete creates and disposes its own, and both count the rows written to decide
 * success. Validation installs its rule set on first use and checks the dates, the required ids
 * and the ceiling's scale and precision.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CustomerConaiCeilingModel : BaseModel<
        CustomerConaiCeiling, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Caches for the two related records. A null lookup result is not stored, so a missing
        /// record is queried again on each read, and neither cache is cleared if the entity's ids
        /// change later.
        /// </summary>
        ConaiCodification _conaiCodification;
        ComboBoxItem _producingCustomerType;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext
                        = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the cached row outlives this context and
                        // must not try to load navigation properties through it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no metadata row carries this entity name.
                        _table = dbContext.Tables
                                            .Where(x => x.EntityName == "CustomerConaiCeiling")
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
                return new TableModel(Table as ERP.Database.Table);
            }
        }

        public ConaiCodification ConaiCodification
        {
            get
            {
                if (_conaiCodification == null)
                {
                    using (ErpDatabaseContainer dbContext
                        = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Deleted codifications are filtered out, so one flagged IsDeleted reads
                        // as null even though the entity still points to it.
                        _conaiCodification = dbContext.ConaiCodifications
                            .Where(x => !x.IsDeleted)
                            .FirstOrDefault(x => x.Id == Entity.ConaiCodificationId);
                    }
                }
                return _conaiCodification;
            }
        }

        public ComboBoxItem ProducingCustomerType
        {
            get
            {
                if (_producingCustomerType == null)
                {
                    using (ErpDatabaseContainer dbContext
                        = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Find looks up by primary key; the context is new, so it always goes to
                        // the database, and the result stays cached for this instance.
                        _producingCustomerType = dbContext.ComboBoxItems
                            .Find(this.Entity.ProducingCustomerTypeId);
                    }
                }
                return _producingCustomerType;
            }
        }


        public CustomerConaiCeilingModel()
        {
        }

        public CustomerConaiCeilingModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext)
        {
        }

        public CustomerConaiCeilingModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes)
        {
        }

        public CustomerConaiCeilingModel(CustomerConaiCeiling entity = null) : base(entity ?? new CustomerConaiCeiling())
        {
        }

        public override CustomerConaiCeiling GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext
                = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerConaiCeiling> result = dbContext.CustomerConaiCeilings;

                //valida si se utilizan subconsultas y recorre el arreglo para decirle
                //a la consulta las subconsultas a utilizar
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }

                // AsNoTracking returns a detached entity; FirstOrDefault gives null when no row
                // has the id.
                return result
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<CustomerConaiCeiling> GetEntities(
            Expression<Func<CustomerConaiCeiling, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext
                = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerConaiCeiling> result = dbContext.CustomerConaiCeilings;

                //valida si se utilizan subconsultas y recorre el arreglo para decirle
                //a la consulta las subconsultas a utilizar
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }

                // ToList executes the query before the context is disposed; the predicate must be
                // translatable to SQL.
                return result
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        public override CustomerConaiCeiling Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added and so inserted; one the passed context already tracks is
            // saved in its current state.
            if (dbContext.Entry<Database.CustomerConaiCeiling>(this.Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.CustomerConaiCeilings.Add(this.Entity);

            int saveResult = dbContext.SaveChanges();

            // Exactly one row must be written: an unchanged tracked entity writes 0 rows, and
            // other pending changes in the context raise the count, and both return null.
            if (saveResult == 1)
                return this.Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool withDispose = false;

            // Only a context created here is disposed; a passed context is left open for the
            // caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                withDispose = true;
            }

            // First throws when no record has the id.
            var entity = dbContext.CustomerConaiCeilings.Where(x => x.Id == id).First();
            dbContext.CustomerConaiCeilings.Remove(entity);

            int deleteResult = dbContext.SaveChanges();

            if (withDispose)
                dbContext.Dispose();

            // Only a single removed row counts as success, since this entity has no dependent rows
            // removed alongside it.
            if (deleteResult == 1)
                return true;
            else
                return false;
        }


        public override CustomerConaiCeiling Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CustomerConaiCeiling Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CustomerConaiCeiling Duplicate(CustomerConaiCeiling entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards; base.Validate runs
            // it against this model.
            if (this.Validator == null)
                this.Validator = new CustomerConaiCeilingValidator();

            return base.Validate();
        }
    }

    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly.
    /// </summary>
    class CustomerConaiCeilingValidator : AbstractValidator<BaseModel<CustomerConaiCeiling, IGenericTable<ITableField>>>
    {
        public CustomerConaiCeilingValidator()
        {
            // NotEmpty fails on null and on the type's default value; the resource text passed to
            // WithMessage is used as the whole error message.
            RuleFor(model => model.Entity.EffectiveDate)
                .NotEmpty()
                .WithMessage(ERP.Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_EffectiveDate_Label);

            RuleFor(model => model.Entity.ExpirationDate)
                .NotEmpty()
                .WithMessage(ERP.Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_ExpirationDate_Label);

            // An id of 0 fails, so a codification that was never selected is rejected before
            // saving.
            RuleFor(model => model.Entity.ConaiCodificationId)
                .NotNull()
                .NotEqual(0)
                .WithMessage(ERP.Core.Properties.Resources.Entities_ConaiCodification_Properties_ConaiCodification_Label);

            // Allows at most four decimal places and seven digits in all: for example, 123.4567
            // passes, but 1.23456 fails on its fifth decimal.
            RuleFor(model => model.Entity.ConaiCeiling)
                .ScalePrecision(4, 7)
                .WithName(ERP.Core.Properties.Resources.Entities_Customer_Properties_ConaiCeiling_Label);

            // WithName sets the display name used in the default messages of both checks on this
            // id.
            RuleFor(model => model.Entity.ProducingCustomerTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(ERP.Core.Properties.Resources.Entities_Customer_Properties_ProducingCustomer_Label);
        }
    }
}
