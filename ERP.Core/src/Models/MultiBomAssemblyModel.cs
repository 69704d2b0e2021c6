/*
 * Wraps a MultiBomAssembly entity: reading by id or predicate into detached entities, saving
 * through the caller's context, and validating the description. It also exposes a routing model
 * for the assembly. When no BOM is linked yet, a default routing is built on the entity's
 * TmpBomRouting. Otherwise the routing is taken from the first undeleted BOM component that has
 * one. The table metadata and the routing model are both cached in fields after first use, and
 * setting the routing model raises a change notification.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class MultiBomAssemblyModel : BaseModel<MultiBomAssembly, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table = null;
        /// <summary>
        /// Holds the cached routing model; it stays null until it is first read or set.
        /// </summary>
        private BomRoutingModel _bomRoutingModel;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // Runs once per instance. First throws if no Tables row is named
                        // "MultiBomAssembly".
                        _table = dbContext.Tables.Where(x => x.EntityName == "MultiBomAssembly").First();
                    }
                }
                return _table;
            }
        }

        public BomRoutingModel BomRoutingModel
        {
            get
            {
                if (_bomRoutingModel == null)
                {
                    // A BomId that IsNullOrZero accepts means no BOM is linked, so a routing is
                    // built instead of read.
                    if (MathExtensions.IsNullOrZero(Entity.BomId))
                    {
                        // The default routing is one-in, one-out at sequence 1. Its product group
                        // ids fall back to 0 when MultiBomModel has no default set.
                        Entity.TmpBomRouting = new BomRouting()
                        {
                            NumberIn = 1,
                            NumberOut = 1,
                            Sequence = 1,
                            ProductGroupIdIn = MultiBomModel.DefaultAssembledBomProductGroupIdIn ?? 0,
                            ProductGroupIdOut = MultiBomModel.DefaultAssembledBomProductGroupIdOut ?? 0,
                        };
                        // The new routing is kept on the entity as TmpBomRouting as well as passed
                        // to the model, so later reads return this cached model rather than
                        // building a new one.
                        _bomRoutingModel = new BomRoutingModel(Entity.TmpBomRouting);
                        return _bomRoutingModel;
                    }
                    // Entity.Bom and its BomComponents must be available here. First throws when
                    // no undeleted component has a BomRoutingId, and only the first match's
                    // routing is used.
                    var bomRouting = Entity.Bom.BomComponents
                            .Where(x => x.BomRoutingId != null && x.IsDeleted == false)
                            .Select(x => x.BomRouting)
                            .First();
                    _bomRoutingModel = new BomRoutingModel(bomRouting);
                }
                return _bomRoutingModel;
            }
            set
            {
                // A value set here bypasses the default-building logic. Setting null makes the
                // next read rebuild the model.
                _bomRoutingModel = value;
                NotifyPropertyChanged("BomRoutingModel");
            }
        }

     
        public MultiBomAssemblyModel() : base()
        {
        }
       
        /// <summary>
        /// A call with no arguments picks the parameterless constructor above, so this one runs
        /// only when an entity or an explicit null is passed; null becomes a fresh entity.
        /// </summary>
        public MultiBomAssemblyModel(MultiBomAssembly entity = null)
        : base(entity ?? new MultiBomAssembly())
        { }

      
        #region Abstract Methods
        public override MultiBomAssembly GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MultiBomAssembly> query = dbContext.MultiBomAssemblies;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // Includes are applied first, and the untracked result is null for an unknown id.
                var result = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
                return result;
            }
        }

        public override IEnumerable<MultiBomAssembly> GetEntities(System.Linq.Expressions.Expression<Func<MultiBomAssembly, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MultiBomAssembly> query = dbContext.MultiBomAssemblies;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // ToList materializes the rows before the context is disposed.
                var result = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
                return result;
            }
        }

        public override MultiBomAssembly Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override MultiBomAssembly Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override MultiBomAssembly Duplicate(MultiBomAssembly entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The entity is added only when it is new. Any other state is saved as the context tracks
        /// it.
        /// </summary>
        public override MultiBomAssembly Save(ErpDatabaseContainer dbContext)
        {
            // Newness comes from Entity.IsNew rather than from the Id. Null is returned whenever
            // the written row count is not exactly 1, including a save that also wrote related
            // rows.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.MultiBomAssemblies.Add(Entity);
            int rowsAffected = dbContext.SaveChanges();
            if (rowsAffected == 1)
                return Entity;
            return null;
        }

        public override bool Validate()
        {
            // The validator is created on first use and reused afterwards.
            if (base.Validator == null)
                base.Validator = new MultiBomAssemblyValidator();
            return base.Validate();
        }

        #endregion

    }

    public class MultiBomAssemblyValidator : AbstractValidator<BaseModel<MultiBomAssembly, IGenericTable<ITableField>>>
    {
        public MultiBomAssemblyValidator()
        {
            // Description must be non-empty and at most 150 characters.
            RuleFor(activityModel => activityModel.Entity.Description).
                    MaximumLength(150).
                    NotEmpty().
                    WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
