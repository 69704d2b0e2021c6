/*
 * Wraps one Iter entity for editing and persistence. Single and list reads each open a short-lived
 * context, apply the requested include paths and return entities with no change tracking. Save
 * works on a context supplied by the caller, and Delete does the same or creates and disposes one
 * itself. The activities list view model is built on first access and filtered to this Iter. Each
 * activity model added to it is attached to the Iter, chained under the activity before it through
 * an ActivityHierarchy, and saved at once through the shared App.DatabaseContext. The Iter table
 * metadata row is read once and cached.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class IterModel : BaseModel<Iter, IGenericTable<ITableField>>
    {
        private ActivitiesEditableListViewModel _activitiesEditableListViewModel;


        public ActivitiesEditableListViewModel ActivitiesEditableListViewModel
        {
            get
            {
                if (_activitiesEditableListViewModel == null)
                {
                    // The filter refers to Entity.Id through the model, so the list only holds
                    // activities whose IterId matches the Iter this model wraps.
                    _activitiesEditableListViewModel = new ActivitiesEditableListViewModel(false)
                    {
                        Paginator =
                        {
                            QueryBuilder =
                            {
                                DefaultWhereExpressions = {
                                x=> x.IterId == Entity.Id
                                }
                            }
                        }
                    };
                    // Runs after the initializer, so the IterId filter is already in place when
                    // the list is built.
                    _activitiesEditableListViewModel.BuildList(_activitiesEditableListViewModel.ModelBuilder);
                    _activitiesEditableListViewModel.ModelsList.CollectionChanged += (sender, e) =>
                    {
                        // Only Add is acted on; Remove and every other action leave the entity and
                        // the database as they are.
                        switch (e.Action)
                        {
                            case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                                foreach (ActivityModel item in e.NewItems)
                                {
                                    Activity entity = item.Entity;
                                    entity.IterId = Entity.Id;
                                    entity.Iter = Entity;
                                    Entity.Activities.Add(entity);
                                    // A lone first activity gets no father. Otherwise the father
                                    // is read at index Count - 2, which is the model before the
                                    // newest one when it was appended at the end: after a third
                                    // add, Count is 3 and the father is the model at index 1.
                                    if (_activitiesEditableListViewModel.ModelsList.Count != 1)
                                    {
                                        var hierarchy = new ActivityHierarchy
                                        {
                                            Activity = entity,
                                            FatherActivity = _activitiesEditableListViewModel.ModelsList[_activitiesEditableListViewModel.ModelsList.Count - 2].Entity
                                        };
                                        entity.ActivityHierarchies.Add(hierarchy);
                                    }
                                }
                                // One save per Add event, made after every new item in the event
                                // has been wired to the Iter and to its father.
                                App.DatabaseContext.SaveChanges();
                                break;
                            case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                                break;
                            default:
                                break;
                        }
                    };
                }
                return _activitiesEditableListViewModel;
            }
        }

        private IGenericTable<ITableField> _table;


        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed right after the query, so lazy loading is
                        // switched off to keep the cached row from trying to load related data
                        // later.
                        databaseContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no table row has EntityName
                        // "Iter".
                        _table = databaseContext.Tables.Where(x => x.EntityName == "Iter").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on each read; if Table is not a Database.Table, the cast
        /// yields null and that is what gets wrapped.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Database.Table);

        public IterModel() : base()
        {
        }
        public IterModel(int iterId, ErpDatabaseContainer dbContext) : base(iterId, dbContext)
        {
        }

        public IterModel(int iterId, ErpDatabaseContainer dbContext, List<string> includes) : base(iterId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument is replaced with a fresh Iter, so the base constructor never receives
        /// null.
        /// </summary>
        public IterModel(Iter entity = null) : base(entity ?? new Iter())
        {
        }

        /// <summary>
        /// Each include path is chained in turn onto the query. AsNoTracking returns an entity
        /// detached from the context, which is disposed on return, and null comes back when no Iter
        /// has the id.
        /// </summary>
        public override Iter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Iter> query = databaseContext.Iters;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                return query.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query while the context is still open; a lazy sequence returned from
        /// inside the using block could not be enumerated after disposal.
        /// </summary>
        public override IEnumerable<Iter> GetEntities(System.Linq.Expressions.Expression<Func<Iter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Iter> query = databaseContext.Iters;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                return query.Where(predicate)
                    .AsNoTracking()
                    .ToList();
            }
        }

        /// <summary>
        /// A detached workflow is added as new; otherwise its tracked changes are saved. Returns
        /// the entity when any row changed, related rows saved along with it included.
        /// </summary>
        public override Iter Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Iters.Add(Entity);
            }

            int changes = dbContext.SaveChanges();

            return changes > 0 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is created here and disposed after the save, so the
        /// caller only owns contexts it supplied.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool createContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createContext = true;
            }

            // Activities are loaded with the Iter so they are tracked by this context when it is
            // removed; First throws if no Iter has the id.
            Iter deletedEntity = dbContext.Iters
                .Include("Activities")
                .Where(x => x.Id == id)
                .First();

            dbContext.Iters.Remove(deletedEntity);

            int changes = dbContext.SaveChanges();

            if (createContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return changes > 0 ? true : false;
        }



        public override Iter Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override Iter Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Iter Duplicate(Iter entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The validator is created only on a call that finds none, then kept for later calls.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new IterValidator();
            return base.Validate();
        }
    }
}
