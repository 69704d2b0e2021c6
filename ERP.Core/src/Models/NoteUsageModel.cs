/*
 * Loads, saves, deletes and validates note usage records through Entity Framework, and each query
 * opens its own short-lived database context from the selected connection string unless a caller
 * passes one in. Reads use AsNoTracking, so the entities they return are not tracked by the
 * context that loaded them, while Save adds a detached Entity to the given context before saving.
 * The comment type codes and their combo items both come from one enum, and the model's table
 * metadata is looked up by entity name and cached. Validate creates a FluentValidation validator
 * the first time it is needed and then hands off to the base class.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using Infralution.Localization.Wpf;
using Meziantou.Framework.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using System.ComponentModel.DataAnnotations;
using ERP.Domain.Utilities;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public class NoteUsageModel : BaseModel<NoteUsage, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The numeric values are not contiguous (0, 1, 3, 8), so code that stores or compares
        /// these numbers must use the enum members rather than assume a 0..n range.
        /// </summary>
        public enum CommentTypes
        {
            Instruction = 0,
            Warning = 1,
            Complaint = 3,
            QualityWarning = 8
        }

        /// <summary>
        /// Builds a new dictionary on each call, keyed by the enum's numeric value, so a combo
        /// bound to it stores 3 when Complaint is picked; the display strings are fixed text, not
        /// resource lookups.
        /// </summary>
        public static Dictionary<int, string> GetCommentTypeComboItems() =>
            new Dictionary<int, string>()
            {
                { (int)CommentTypes.Instruction, "Instruction" },
                { (int)CommentTypes.Warning, "Warning" },
                { (int)CommentTypes.Complaint, "Complaint" },
                { (int)CommentTypes.QualityWarning, "QualityWarning" }
            };

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per model and is then cached. The table is always the
                // "NoteUsage" row, whatever EntityName the note has.
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has EntityName "NoteUsage".
                        _table = db.Tables.Where(x => x.EntityName == nameof(NoteUsage)).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Creates a new TableModel on every read; Table is cast with as, so if the cached value is
        /// not a Table instance the TableModel is built with null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Points at the shared application context rather than a per-call one, so anything added
        /// or changed through this set is tracked by that shared context.
        /// </summary>
        public static System.Data.Entity.DbSet<NoteUsage> DbSet => App.DatabaseContext.NoteUsages;

        public NoteUsageModel() { }

        public NoteUsageModel(int noteUsageId, ErpDatabaseContainer dbContext) : base(noteUsageId, dbContext) { }

        public NoteUsageModel(int noteUsageId, ErpDatabaseContainer dbContext, List<string> includes) : base(noteUsageId, dbContext, includes) { }

        public NoteUsageModel(NoteUsage entity = null) : base(entity ?? new NoteUsage()) { }

        #region BaseModel implementation methods

        /// <summary>
        /// Each include path is applied before the id filter; returns null when no row matches, and
        /// the returned entity is not tracked by any context once the using block disposes it.
        /// </summary>
        public override NoteUsage GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<NoteUsage> queryableRecords = db.NoteUsages;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        queryableRecords = queryableRecords.Include(defaultInclude);
                    }
                }

                return queryableRecords.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<NoteUsage> GetEntities(System.Linq.Expressions.Expression<Func<NoteUsage, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<NoteUsage> queryableRecords = db.NoteUsages;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        queryableRecords = queryableRecords.Include(defaultInclude);
                    }
                }

                // ToList runs the query while the context is still open; an unmaterialised query
                // returned from here would only run after the context is disposed.
                return queryableRecords.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Only a detached Entity is added, so an entity already tracked by dbContext is saved in
        /// whatever state that context holds for it. Returns null unless exactly one row is
        /// written, so a save that writes two rows (for example a related record too) still reports
        /// null although the changes were saved.
        /// </summary>
        public override NoteUsage Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.NoteUsages.Add(Entity);
            }

            var savedRecords = dbContext.SaveChanges();

            if (savedRecords == 1)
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
        /// When no context is passed, one is created here and disposed after saving. First throws
        /// if no note usage has the id; the result is true only when SaveChanges reports exactly
        /// one affected row.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isLocalDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isLocalDbContext = true;
            }

            var country = dbContext.NoteUsages.Where(x => x.Id == id).First();

            dbContext.NoteUsages.Remove(country);

            var savedRecords = dbContext.SaveChanges();

            if (isLocalDbContext)
            {
                dbContext.Dispose();
            }

            if (savedRecords == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The validator is created on the first call and kept on the model for later calls before
        /// the base class runs it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new NoteUsageValidator();
            }

            return base.Validate();
        }

        #endregion
    }

    /// <summary>
    /// Typed against the base model so it can be assigned to the model's Validator property. Name
    /// must be non-empty, EntityName may be at most 100 characters, and each flag property must not
    /// be null.
    /// </summary>
    public class NoteUsageValidator : AbstractValidator<BaseModel<NoteUsage, IGenericTable<ITableField>>>
    {
        public NoteUsageValidator()
        {
            RuleFor(customerModel => customerModel.Entity.Name).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(customerModel => customerModel.Entity.IsPrintable).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShouldShowPopup).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInConversionScheduling).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInConversionTerminal).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInCorrugatorScheduling).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInCorrugatorTerminal).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowOnPalletLabel).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInMaterialPreparation).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.ShowInShippingScheduling).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(customerModel => customerModel.Entity.EntityName).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));   
        }
    }
}
