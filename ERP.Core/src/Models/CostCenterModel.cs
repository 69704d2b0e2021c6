/*
 * Wraps a cost-centre entity for reading, saving, deleting and validating, where cost centres form
 * a tree through a parent id and a children collection. Reads open their own short-lived context
 * and return untracked entities, so a loaded entity is detached once the call returns. Save and
 * Delete work on a context passed by the caller, or Delete opens and disposes one itself. A delete
 * first marks every live descendant for removal and then the centre itself, and sends all of them
 * in a single SaveChanges. The table metadata row is fetched once per instance and cached, and
 * validation installs its rule set on first use.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{

    public class CostCenterModel : BaseModel<Database.CostCenter, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for the metadata row; stays null until Table is first read and is never reset
        /// afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the cached row outlives this context; its
                        // navigation properties stay unloaded instead of querying through a
                        // disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no metadata row carries this entity name, so a missing
                        // row surfaces on the first read of Table.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CostCenter").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new wrapper is built on every read; the as cast yields null if the cached row
                // is not a Database.Table.
                return new TableModel(Table as Database.Table);
            }
        }

        public ObservableCollection<CostCenterModel> ChildrenCostCenterModels
        {
            get
            {
                // The loaded children are used when at least one is not flagged deleted; otherwise
                // the database is asked. Each read returns a new collection, so items added to it
                // are not kept.
                if (Entity.ChildrenCostCenters.Any(x => !x.IsDeleted))
                {
                    return new ObservableCollection<CostCenterModel>
                        (
                        this.Entity.ChildrenCostCenters.Where(x => !x.IsDeleted).Select(x => new CostCenterModel(x))
                        );
                }
                else
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query before the context is disposed; the Select that
                        // wraps each child runs in memory afterwards. Children read here are
                        // filtered on IsDeleted.
                        return new ObservableCollection<CostCenterModel>
                        (
                            dbContext.CostCenters
                                                .Where(x => x.Id == Entity.Id)
                                                .SelectMany(x => x.ChildrenCostCenters)
                                                .Where(x => !x.IsDeleted)
                                                .ToList()
                                                .Select(x => new CostCenterModel(x))
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Nothing in this class sets it, so child models built by ChildrenCostCenterModels keep
        /// the default of zero.
        /// </summary>
        public int Level { get; set; }

        public CostCenterModel()
        {
        }

        public CostCenterModel(int costCenterId, ErpDatabaseContainer dbContext) : base(costCenterId, dbContext)
        {
        }

        public CostCenterModel(int costCenterId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(costCenterId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null argument is replaced by a new empty entity, so the base always receives a
        /// non-null entity here.
        /// </summary>
        public CostCenterModel(Database.CostCenter entity = null) : base(entity ?? new Database.CostCenter())
        {
        }

        public override Database.CostCenter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Include paths are applied one by one as strings before filtering; a path that
                // names no navigation property makes the query fail.
                IQueryable<Database.CostCenter> result = dbContext.CostCenters;

                //valida si se utilizan subconsultas y recorre el arreglo para decirle
                //a la consulta las subconsultas a utilizar
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }

                // AsNoTracking returns an entity detached from the disposed context;
                // FirstOrDefault gives null when no row has the id.
                return result
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<Database.CostCenter> GetEntities(Expression<System.Func<Database.CostCenter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Database.CostCenter> result = dbContext.CostCenters;

                //valida si se utilizan subconsultas y recorre el arreglo para decirle
                //a la consulta las subconsultas a utilizar
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }

                // ToList runs the query while the context is still open; the predicate is
                // translated to SQL, so it may only use members the provider can translate.
                return result
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        public override Database.CostCenter Save(ErpDatabaseContainer dbContext)
        {
            // An entity unknown to the passed context is added, and so inserted; one the context
            // already tracks is saved in whatever state it has.
            if (dbContext.Entry<Database.CostCenter>(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.CostCenters.Add(Entity);

            int saveResult = dbContext.SaveChanges();

            // Success means exactly one row written: a tracked entity with no changes writes 0
            // rows, and other pending changes in the same context push the count above 1, and both
            // give null.
            if (saveResult == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method owns the context, so only a context it created is
            // disposed and a passed one stays open for the caller.
            bool withDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                withDispose = true;
            }

            // Descendants are marked for removal before the parent, so every deletion goes out
            // together in the one SaveChanges below.
            _removeChildrens(dbContext, id);

            // First throws when no cost centre has the id, after the descendants have already been
            // marked for removal in the context.
            var entity = dbContext.CostCenters.Where(x => x.Id == id).First();
            dbContext.CostCenters.Remove(entity);

            int deleteResult = dbContext.SaveChanges();

            if (withDispose)
                dbContext.Dispose();

            // Any cost centre that had sub-centres removes more than one row, so any positive
            // count means the delete succeeded.
            if (deleteResult >= 1)
                return true;
            else
                return false;
        }

        private void _removeChildrens(ErpDatabaseContainer dbContext, int fatherId)
        {
            // Only children not flagged IsDeleted are collected, so a child already flagged,
            // together with its own descendants, is left in place.
            var childrens = dbContext.CostCenters.Where(x => x.FatherCostCenter != null && !x.IsDeleted && x.FatherCostCenterId == fatherId).ToList();

            // Depth-first, one query per node: for A with child B and grandchild C, deleting A
            // queries A's children and removes B, queries B's children and removes C, then queries
            // C's children and finds none.
            foreach (var son in childrens)
            {
                dbContext.CostCenters.Remove(son);
                _removeChildrens(dbContext, son.Id);
            }
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards; base.Validate runs
            // it against this model.
            if (Validator == null)
                Validator = new CostCenterValidator();

            return base.Validate();
        }

        public override Database.CostCenter Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new System.NotImplementedException();
        }

        public override Database.CostCenter Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override Database.CostCenter Duplicate(Database.CostCenter entity, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }
    }

    public class CostCenterValidator : AbstractValidator<BaseModel<Database.CostCenter, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Code and Description are required, with at most 20 and 40 characters; Department and
        /// Plant may be empty but are capped at 100. Display names are looked up from resource keys
        /// when the validator is built.
        /// </summary>
        public CostCenterValidator()
        {
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(model => model.Entity.Department).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.CostCenter.Properties.Department.Label"));
            RuleFor(model => model.Entity.Plant).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.CostCenter.Properties.Plant.Label"));
        }
    }
}
