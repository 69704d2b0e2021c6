/*
 * Loads, saves, deletes and validates attachment types through the database context, each read
 * opening its own short-lived context and returning untracked entities. Changes are written only
 * through a context the caller passes in, except Delete by id, which opens and disposes its own
 * context when none is given. The table metadata for the entity is fetched once and cached on the
 * instance. Path writes through to the entity's AbsoluteBasePath, which the validator requires to
 * be non-empty before a save is meaningful.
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
    public class AttachmentTypeModel : BaseModel<AttachmentType,IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, filled on the first read of Table and never refreshed for this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private string _path;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries; later reads return the cached row even if the
                // database changes.
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so the returned row does not try to load navigation
                        // properties after the context is disposed below.
                        db.Configuration.LazyLoadingEnabled = false;
                            // First throws InvalidOperationException when no table row has this
                            // entity name, so the getter fails rather than returning null.
                            _table = db.Tables
                                .Where(x => x.EntityName == nameof(AttachmentType))
                                .First();
                    }
                }
                return _table;
            }
        }
        public TableModel TableModel {
            // Builds a new TableModel on every read; the cast uses as, so a cached value of
            // another IGenericTable type is passed as null.
            get => new TableModel(Table as Table); }
        public string Path
        {
            // Returns only what was set through this property, not the path already stored on a
            // loaded entity.
            get => _path; 
            set
            {
                _path = value;
                // Copies the value onto the entity so the validator and Save see it.
                Entity.AbsoluteBasePath = _path;
                NotifyPropertyChanged();
            }
        }

        public AttachmentTypeModel() { }
        public AttachmentTypeModel(int attachmentTypeId, ErpDatabaseContainer dbContext) : base(attachmentTypeId, dbContext) { }
        public AttachmentTypeModel(int attachmentTypeId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(attachmentTypeId, dbContext, defaultIncludes) { }
        public AttachmentTypeModel(AttachmentType entity = null) : base(entity ?? new AttachmentType()) { }

        public override AttachmentType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The include paths are applied in the order given; with null, only the
                // AttachmentType row itself is loaded.
                IQueryable<AttachmentType> list = dbContext.AttachmentTypes;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
                // row has this id.
                var results = list
                    .AsNoTracking()
                    .Where(x => x.Id == id)
                    .FirstOrDefault();

                return results;
            }
        }
        public override IEnumerable<AttachmentType> GetEntities(Expression<Func<AttachmentType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AttachmentType> list = dbContext.AttachmentTypes;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // ToList runs the query before the context is disposed; a deferred query would
                // fail when enumerated afterwards.
                var results = list
                    .AsNoTracking()
                    .Where(predicate)
                    .ToList();

                return results;
            }
        }
        /// <summary>
        /// Only new entities not yet attached to the given context are inserted; otherwise the context saves
        /// whatever changes it already tracks.
        /// </summary>
        public override AttachmentType Save(ErpDatabaseContainer dbContext)
        {
            // An entity with Id 5 read through GetEntity is detached but not new, so it is not
            // added here and, unless attached elsewhere, SaveChanges writes nothing and null is
            // returned.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached && this.Entity.Id == 0)
            {
                dbContext.AttachmentTypes.Add(this.Entity);
            }
            int result = dbContext.SaveChanges();
            // Succeeds when any row was written, including a save that also writes the linking
            // rules; a save that writes nothing returns null.
            if (result >= 1)
            {
                return this.Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's id using the caller's context.
            return this.Delete(Entity.Id,dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so it disposes only its own and
            // never the caller's.
            var mustDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDispose = true;
            }
            // The linking rules are included so they are tracked by the context in the same save;
            // First throws when no row has this id.
            var attachmentType = dbContext.AttachmentTypes
                .Where(x => x.Id == id)
                .Include("AttachmentTypeLinkingRules")
                .First();
            dbContext.AttachmentTypes.Remove(attachmentType);
            int result = dbContext.SaveChanges();
            if (mustDispose)
            {
                dbContext.Dispose();
            }
            // True when at least one row was affected, including related linking rules removed in
            // the same save.
            if (result >= 1)
            {
                return true;
            }
            else return false;
        }
        public override AttachmentType Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }
        public override AttachmentType Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
        public override AttachmentType Duplicate(AttachmentType entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
        public override bool Validate()
        {
            // The validator is created lazily and kept, so a validator assigned beforehand is used
            // instead.
            if (this.Validator == null)
            { 
                this.Validator = new AttachmentTypeValidator();
            }
            return base.Validate();
        }
    }

    public class AttachmentTypeValidator : AbstractValidator<BaseModel<AttachmentType, IGenericTable<ITableField>>>
    { 
        public AttachmentTypeValidator()
        {
            // Both rules take their display names from resource keys, so error messages show the
            // localized label rather than the property name.
            RuleFor(attachmentTypeModel => attachmentTypeModel.Entity.Name).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));
            RuleFor(attachmentTypeModel => attachmentTypeModel.Entity.AbsoluteBasePath).NotEmpty().WithName(App.Resources.GetByKey("Attachment.AttachmentTypeAdd.SelectDirectory.Label"));
        }
    }
}
