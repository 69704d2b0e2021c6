/*
 * Wraps one PalletTypeQuality entity with the same persistence, lookup and validation pattern as
 * CustomerStatusHistoryModel. Reads and the metadata lookup open and dispose their own
 * ErpDatabaseContainer, so returned entities are detached. Save commits through the caller's
 * context, and Delete uses a passed context or creates and disposes its own. Validate installs a
 * validator that requires a code of at most 20 characters and a description of at most 40.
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
    public class PalletTypeQualityModel : BaseModel<PalletTypeQuality, IGenericTable<ITableField>>
    {
        /// <summary>
        /// NotEmpty rejects null, empty and whitespace-only strings. MaximumLength caps Code at 20
        /// and Description at 40 characters, so a 21-character code fails.
        /// </summary>
        public class PalletTypeQualityValidator : AbstractValidator<BaseModel<PalletTypeQuality, IGenericTable<ITableField>>>
        {
            public PalletTypeQualityValidator()
            {
                RuleFor(PalletTypeQualityModel => PalletTypeQualityModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(PalletTypeQualityModel => PalletTypeQualityModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            }
        }
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Read once per instance and cached in _table. First throws when no Tables row is named
        /// PalletTypeQuality.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if(_table == null)
                {
                    using (ErpDatabaseContainer Context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Keeps the cached row from loading navigation properties later through
                        // the disposed context.
                        Context.Configuration.LazyLoadingEnabled = false;
                        _table = Context.Tables.Where(x => x.EntityName == "PalletTypeQuality").First();
                    }
                    
                }
                return _table;
            }

        }

        public PalletTypeQualityModel() : base()
        {
            
        }

        public PalletTypeQualityModel(int PalletTypeQualityId, ErpDatabaseContainer dbContext) : base(PalletTypeQualityId, dbContext)
        {
            
        }

        public PalletTypeQualityModel(int PalletTypeQualityId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(PalletTypeQualityId, dbContext, defaultIncludes)
        {
            
        }

        /// <summary>
        /// A null argument becomes a new empty PalletTypeQuality, so Entity is set after
        /// construction.
        /// </summary>
        public PalletTypeQualityModel(PalletTypeQuality entity = null) : base(entity != null ? entity : new PalletTypeQuality())
        {

        }

        public override PalletTypeQuality Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if(dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.PalletTypeQualities.Add(Entity);
            }
           
            // Only a write of exactly one row counts as success. Zero rows (nothing changed) or
            // several (related rows saved too) return null.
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
        /// A context created here is disposed after saving, but a passed one stays open. First
        /// throws for an unknown id instead of returning false.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool newcontext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newcontext = true;
            }

            PalletTypeQuality entity = dbContext.PalletTypeQualities.Where(x => x.Id == id).First();
            dbContext.PalletTypeQualities.Remove(entity);

            int result = dbContext.SaveChanges();

            if(newcontext) dbContext.Dispose();

            if (result==1)
            {
                return true;
            }
            return false;
        }

        public override PalletTypeQuality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletTypeQuality> query = dbContext.PalletTypeQualities;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // Untracked and null when the id is absent. The includes load the named navigation
                // paths before the context closes.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }


        public override IEnumerable<PalletTypeQuality> GetEntities(Expression<Func<PalletTypeQuality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletTypeQuality> query = dbContext.PalletTypeQualities;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList materialises the results while the context is still open.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// No warning validator is assigned here, only the error validator, and only when none was
        /// set before.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null) {
                Validator = new PalletTypeQualityValidator();
            }

            return base.Validate();
        }
    }
}
