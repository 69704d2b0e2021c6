/*
 * Wraps a Routing entity so it can be loaded, saved, deleted and validated against the ERP
 * database. Reads open their own short-lived context, add any requested Include paths and return
 * entities the context does not track. Save instead works in the caller's context: it adds or
 * attaches the routing, strips material rows that have no product, and commits. The table metadata
 * and the machine list are each loaded on first access and cached in a field. Validation uses
 * RoutingValidator unless another validator was already set.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class RoutingModel : BaseModel<Routing, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Loaded on first access from the Tables set by the entity name "Routing" and cached after
        /// that; First throws if there is no such row. Lazy loading is turned off so that reading
        /// the cached table after its context is disposed does not try to query navigation
        /// properties.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables
                            .Where(x => x.EntityName == "Routing")
                            .First();
                    }
                return _table;
            }
        }
        /// <summary>
        /// A new TableModel is built on every read; if Table is not a Table instance, the as cast
        /// passes null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public string Description => Entity.Description;

        private ObservableCollection<MachineModel> _machineModels;
        /// <summary>
        /// Built once from the machine of each routing detail, in detail order, without skipping
        /// deleted details. Later changes to Entity.RoutingDetails are not reflected, because the
        /// cached collection is returned from then on. The details and their Machine must already
        /// be loaded or still lazily loadable when this is first read.
        /// </summary>
        public ObservableCollection<MachineModel> MachineModels
        { 
            get
            {
                if (_machineModels == null)
                {
                    _machineModels = new ObservableCollection<MachineModel>();
                    foreach (var routingDetail in Entity.RoutingDetails)
                    {
                        var machine = routingDetail.Machine;
                        _machineModels.Add(new MachineModel(machine));
                    }
                }
                return _machineModels;
            }
        }
        #region Constructors
        public RoutingModel() : base()
        {
        }

        public RoutingModel(int routingId, ErpDatabaseContainer dbContext) : base(routingId, dbContext)
        {

        }

        public RoutingModel(int routingId, ErpDatabaseContainer dbContext, List<string> includes) : base(routingId, dbContext, includes)
        {
            
        }

        /// <summary>
        /// A null argument is replaced by a new, empty Routing before it reaches the base
        /// constructor.
        /// </summary>
        public RoutingModel(Routing entity = null) : base(entity ?? new Routing())
        {
            
        }
        #endregion

        /// <summary>
        /// Each name in defaultIncludes is applied as an Include path. The method returns null when
        /// no routing has the given id.
        /// </summary>
        public override Routing GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Routing> table = dbContext.Routings;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        table = table.Include(include);
                    }
                }
                // AsNoTracking returns a detached entity, so Save sees it as Detached and attaches it
                // to the context.
                var entity = table
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
                return entity;
            }            
        }

        /// <summary>
        /// ToList runs the query while the context is still open. Returning the bare query would
        /// fail once the using block disposes the context.
        /// </summary>
        public override IEnumerable<Routing> GetEntities(System.Linq.Expressions.Expression<Func<Routing, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Routing> table = dbContext.Routings;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        table = table.Include(include);
                    }
                }
                var entities = table
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
                return entities;
            }
        }

        public override Routing Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override Routing Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Routing Duplicate(Routing entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Routing Save(ErpDatabaseContainer dbContext)
        {
            // A new routing is added, and a detached existing one attached, before sanitizing, so the
            // material removals below happen on a context that already knows the graph.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.Routings.Add(Entity);
                else
                    dbContext.Entry(Entity).State = EntityState.Modified;
            };
            _sanitizeRoutingDetailMaterials(dbContext);
            int result = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            return (result > 0 ? Entity : null);
        }

        /// <summary>
        /// Only details that are not deleted and still have a Routing reference are walked. The
        /// materials are copied with ToList so that removing them from RoutingDetailMaterials does
        /// not break the loop. A material with ProductId 0 is removed from both the detail and the
        /// set, and any error from the set removal is ignored. A material that is not new but whose
        /// entry is Detached is removed from both in the same way.
        /// </summary>
        private void _sanitizeRoutingDetailMaterials(ErpDatabaseContainer dbContext)
        {
            foreach (var routingDetail in Entity.RoutingDetails.Where(x => !x.IsDeleted && x.Routing != null))
            {
                foreach (var routingDetailMaterial in routingDetail.RoutingDetailMaterials.Where(x => !x.IsDeleted).ToList())
                {
                    if (routingDetailMaterial.ProductId == 0)
                    {
                        // remove the empty ones...
                        routingDetail.RoutingDetailMaterials.Remove(routingDetailMaterial);
                        try
                        {
                            dbContext.RoutingDetailMaterials.Remove(routingDetailMaterial);
                        }
                        catch(Exception) { }
                    }
                    else if (!routingDetailMaterial.IsNew && dbContext.Entry(routingDetailMaterial).State == EntityState.Detached)
                    {
                        routingDetail.RoutingDetailMaterials.Remove(routingDetailMaterial);
                        dbContext.RoutingDetailMaterials.Remove(routingDetailMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates by Entity.Id, so the routing is read again inside the given context before it
        /// is removed.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is created here and disposed afterwards; a caller's
        /// context is left open. Including RoutingDetails loads the details so that the context
        /// tracks them when the routing is removed. First throws if the id does not exist. The
        /// method returns true when SaveChanges reports at least one affected row.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var _isNewContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                _isNewContext = true;
            }
            var entity = dbContext.Routings.Include("RoutingDetails").Where(x => x.Id == id).First();
            dbContext.Routings.Remove(entity);
            int result = dbContext.SaveChanges();
            if (_isNewContext)
            {
                dbContext.Dispose();
            }
            return (result > 0 ? true : false);
        }

        /// <summary>
        /// The RoutingValidator is created on the first call and kept in Validator; the base class
        /// then runs the actual validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new RoutingValidator();
            }
            return base.Validate();
        }
    }
}
