/*
 * Loads, lists, saves and deletes PDF template records through Entity Framework, and validates
 * them before saving. Reads open a short-lived database context from the selected connection
 * string and return entities with change tracking off. Save and the id overload of Delete instead
 * work in a context that the caller passes in, and Delete can also open and dispose its own
 * context. The metadata row describing the PdfTemplate table is loaded once per instance and
 * cached. Validation rules are kept in a separate validator class, which Validate creates the
 * first time it is needed.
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
    public class PdfTemplateModel : BaseModel<PdfTemplate, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The PDF template types, by the names their combo box items carry
        /// ("ComboBoxes.PdfTemplateTypes.&lt;Name&gt;.Label").
        /// </summary>
        public enum TypeIdComboBoxItems
        {
            CorrugatedSheetTransfer,
            ProductTransactionQualityRowPallet,
            QualityDocument,
            SubContractorBom
        }

        /// <summary>
        /// Cached result of the Table getter; it stays null until the first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The query runs at most once per model instance; later reads return the same
                // cached row.
                if (_table == null)
                {
                    using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed when the
                        // block ends, so navigation properties could no longer load on demand.
                        database.Configuration.LazyLoadingEnabled = false;

                        // First throws if no table row has the EntityName "PdfTemplate".
                        _table = database.Tables.Where(x => x.EntityName == "PdfTemplate").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every access. The as cast passes null if Table is not an
        /// ERP.Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);
        public PdfTemplateModel() { }
        public PdfTemplateModel(int pdfTemplateId, ErpDatabaseContainer dbContext) : base(pdfTemplateId, dbContext) { }
        public PdfTemplateModel(PdfTemplate entity = null) : base(entity ?? new PdfTemplate()) { }

        public override PdfTemplate GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PdfTemplate> query = database.PdfTemplates;
                // Each string is an include path that loads related data eagerly in the same
                // query.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                // Returns null when no template has this id, and the entity is detached from any
                // context.
                var contact = query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
                return contact;
            }
        }

        public override IEnumerable<PdfTemplate> GetEntities(System.Linq.Expressions.Expression<Func<PdfTemplate, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PdfTemplate> query = database.PdfTemplates;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                // ToList runs the query while the context is still open; a deferred query
                // enumerated after disposal would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override PdfTemplate Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added as new; an entity already attached is saved through
            // change tracking.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.PdfTemplates.Add(Entity);
            var result = dbContext.SaveChanges();
            // Entity is returned only when exactly one row is written; for example, if related
            // rows raise the count to 2, the method returns null.
            if (result == 1)
                return Entity;
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var internalCall = false;
            // When no context is given, one is opened here and disposed after saving.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalCall = true;
            }

            // First throws if no template has this id.
            var existingEntity = dbContext.PdfTemplates.Where(x => x.Id == id).First();
            dbContext.PdfTemplates.Remove(existingEntity);

            var result = dbContext.SaveChanges();
            if (internalCall)
                dbContext.Dispose();
            if (result == 1)
                return true;
            return false;
        }

        public override bool Validate()
        {
            // The validator is created only once and then reused for later calls.
            if (Validator == null)
                Validator = new PdfTemplateValidator();
            return base.Validate();
        }
    }
    internal class PdfTemplateValidator : AbstractValidator<BaseModel<PdfTemplate, IGenericTable<ITableField>>>
    {
        public PdfTemplateValidator()
        {
            // A template needs a name, a table id that is not 0 and a type id that is not 0; the
            // labels used in error messages come from resource keys.
            RuleFor(model => model.Entity.Name)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));

            RuleFor(model => model.Entity.TableId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));

            RuleFor(model => model.Entity.TypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.Table.Label"));
        }
    }
}
