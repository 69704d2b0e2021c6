/*
 * Tracks entity instances of one type in memory, each with a pending state, and later writes them
 * to SQLite, while reads and direct deletes go straight to the database. Add, Remove, Update and
 * Attach only change tracked states. PerformChanges then runs updates, deletes and inserts, in
 * that order. The Performed flags, reset by PrepareToPerform, let repositories trigger one
 * another's phases so that each phase writes once per pass. Type-name hooks insert parent
 * documents before their lines, copy parent ids into child keys, and delete lines before their
 * documents.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.DAL.Mobile.Extensions;
using ERP.Entities.Mobile;
using SQLite;
using System.Linq.Expressions;

namespace ERP.DAL.Mobile.Repositories
{
    public class RepositorySL<TEntity> : RepositorySLBase, IRepositorySL<TEntity>
        where TEntity : class, new()
    {
        /// <summary>
        /// Set once the matching phase has run, or when nothing was tracked. A phase triggered
        /// again by another repository in the same pass then returns 0 instead of writing twice.
        /// </summary>
        private bool UpdatesPerformed;
        private bool DeletesPerformed;
        private bool InsertsPerformed;

        protected SalesMobileDB DB { get; }

        protected UnitOfWorkSL UOW { get; }

        /// <summary>
        /// Guards EntityList in the state-changing and perform methods. The single-item overloads
        /// take it once per item, so a whole IEnumerable overload is not one locked step.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Keyed by entity instance under TEntity's equality. Instances absent from it report
        /// DETACHED.
        /// </summary>
        protected Dictionary<TEntity, RepositoryEntityState> EntityList { get; } = new Dictionary<TEntity, RepositoryEntityState>();

        public RepositorySL(UnitOfWorkSL uow) : base(typeof(TEntity))
        {
            UOW = uow;
            DB = uow.DB;
        }

        public bool IsCastedRepository => false;

        /// <summary>
        /// Blocks on the async lookup. Wait rethrows any failure in it wrapped in an
        /// AggregateException.
        /// </summary>
        public TEntity GetById<TPk>(TPk id)
        {
            var res = GetByIdAsync(id);
            res.Wait();
            return res.Result;
        }

        public Task<TEntity> GetByIdAsync<TPk>(TPk id)
        {
            return DB.AsyncConnection.FindAsync<TEntity>(id);
        }

        public TEntity Get(Expression<Func<TEntity, bool>> whereEx)
        {
            var res = GetAsync(whereEx);
            res.Wait();
            return res.Result;
        }

        public Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> whereEx)
        {
            return DB.AsyncConnection.FindAsync<TEntity>(whereEx);
        }

        public TEntity GetNew()
        {
            return new TEntity();
        }

        public IQueryable<TEntity> GetQuery()
        {
            return GetTableQuery().AsQueryable();
        }

        public IQueryable<TEntity> GetQuery(Expression<Func<TEntity, bool>> whereExpr)
        {
            TableQuery<TEntity> queryTable = GetTableQuery();

            if (whereExpr != null )
            {
                queryTable = queryTable.Where( whereExpr);
            }

            return queryTable.AsQueryable();
        }

        /// <summary>
        /// Counts database rows only, so tracked changes not yet performed do not alter the result.
        /// </summary>
        public int Count(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            TableQuery<TEntity> queryTable = GetTableQuery();

            if (whereExpr != null)
            {
                queryTable = queryTable.Where(whereExpr);
            }

            return queryTable.Count();
        }

        public Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            AsyncTableQuery<TEntity> queryTable = this.GetAsyncTableQuery();

            if (whereExpr != null)
            {
                queryTable = queryTable.Where(whereExpr);
            }

            return queryTable.CountAsync();
        }

        /// <summary>
        /// A tracked entity is switched to ADDED whatever its earlier state, so one marked REMOVED
        /// or UPDATED is inserted instead at the next perform.
        /// </summary>
        public void Add(TEntity item)
        {
            lock (lockObject)
            {
                if (!ExistsEntity(item))
                {
                    EntityList.Add(item, RepositoryEntityState.ADDED);
                    return;
                }

                EntityList[item] = RepositoryEntityState.ADDED;
            }
        }

        public void Add(IEnumerable<TEntity> items)
        {
            foreach(var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// An entity still ADDED was never inserted, so it is simply dropped from tracking and
        /// nothing reaches the database. Untracked or other tracked entities become REMOVED.
        /// </summary>
        public void Remove(TEntity item)
        {
            lock(lockObject)
            {
                if (!ExistsEntity(item))
                {
                    EntityList.Add(item, RepositoryEntityState.REMOVED);
                    return;
                }

                if (GetRepositoryEntityState(item) == RepositoryEntityState.ADDED)
                {
                    EntityList.Remove(item);
                    return;
                }

                EntityList[item] = RepositoryEntityState.REMOVED;
            }
        }

        public void Remove(IEnumerable<TEntity> items)
        {
            foreach (var item in items)
            {
                Remove(item);
            }
        }

        /// <summary>
        /// A tracked entity changes only when UNCHANGED. An ADDED entity stays an insert, which
        /// writes its current values, and a REMOVED one stays a delete.
        /// </summary>
        public void Update(TEntity item)
        {
            lock (lockObject)
            {
                if (!ExistsEntity(item))
                {
                    EntityList.Add(item, RepositoryEntityState.UPDATED);
                    return;
                }

                if(EntityList[item] == RepositoryEntityState.UNCHANGED)// permite editar los in memory, osea los que ya se traian de la base de datos
                {
                    EntityList[item] = RepositoryEntityState.UPDATED;
                }
            }
        }

        public void Update(IEnumerable<TEntity> items)
        {
            foreach (var item in items) Update(item);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the entity is already tracked, so attaching
        /// twice fails instead of resetting its state.
        /// </summary>
        public void Attach(TEntity item)
        {
            lock (this.lockObject)
            {
                EntityList.Add(item, RepositoryEntityState.UNCHANGED);
            }
        }

        /// <summary>
        /// Delegates to the matching method, so the state rules of Add, Remove and Update apply.
        /// DETACHED falls through and does nothing.
        /// </summary>
        public void Attach(TEntity item, RepositoryEntityState state)
        {
            switch (state)
            {
                case RepositoryEntityState.ADDED: Add(item); break;
                case RepositoryEntityState.REMOVED: Remove(item); break;
                case RepositoryEntityState.UPDATED: Update(item); break;
                case RepositoryEntityState.UNCHANGED: Attach(item); break;
            }
        }

        public void Detach(TEntity item)
        {
            if (this.ExistsEntity(item)) EntityList.Remove(item);
        }

        public RepositoryEntityState GetRepositoryEntityState(TEntity item)
        {
            lock (lockObject)
            {
                if (EntityList.TryGetValue(item, out RepositoryEntityState state))
                {
                    return state;
                }

                return RepositoryEntityState.DETACHED;
            }
        }

        /// <summary>
        /// The result is lazy and reads EntityList when enumerated. DETACHED yields nothing because
        /// detached entities are never in the list.
        /// </summary>
        public IEnumerable<TEntity> GetEntities(RepositoryEntityState state)
        {
            if (state == RepositoryEntityState.DETACHED) return Enumerable.Empty<TEntity>();

            return EntityList.Where(kv => kv.Value == state).Select(kv => kv.Key);
        }

        public ICastedRepository<TEntity, TEntityOrigin> AsCastedRepository<TEntityOrigin>()
        {
            throw new InvalidCastException("Este no es un repositorio de tipo 'CastedRepository'");
        }

        public TableQuery<TEntity> GetTableQuery()
        {
            return DB.Connection.Table<TEntity>();
        }

        public AsyncTableQuery<TEntity> GetAsyncTableQuery()
        {
            return DB.AsyncConnection.Table<TEntity>();
        }

        /// <summary>
        /// Deletes every row of the table at once, bypassing tracking. Tracked entries keep their
        /// states.
        /// </summary>
        public int DirectDeleteAll()
        {
            return DB.Connection.DeleteAll<TEntity>();
        }

        public Task<int> DirectDeleteAllAsync()
        {
            return DB.AsyncConnection.DeleteAllAsync<TEntity>();
        }

        /// <summary>
        /// REMOVED entries are dropped and every other entry becomes UNCHANGED, so the next perform
        /// does not repeat them. The loop runs over a copy because removing from a Dictionary while
        /// enumerating it throws.
        /// </summary>
        internal override void ConfirmChanges()
        {
            lock(lockObject)
            {
                foreach (var item in EntityList.ToList())
                {
                    if (item.Value == RepositoryEntityState.REMOVED)
                    {
                        EntityList.Remove(item.Key);
                        continue;
                    }

                    EntityList[item.Key] = RepositoryEntityState.UNCHANGED;
                }
            }
        }

        /// <summary>
        /// Must run before each pass. Otherwise flags left from an earlier pass make every phase
        /// return 0 without writing.
        /// </summary>
        public override void PrepareToPerform()  
        {
            UpdatesPerformed = false;
            DeletesPerformed = false;
            InsertsPerformed = false;
        }

        /// <summary>
        /// Does not call ConfirmChanges, so states stay as they were until the caller confirms.
        /// With nothing tracked, all phases are marked done so that hooks of other repositories
        /// skip this one.
        /// </summary>
        public override int PerformChanges()
        {
            lock (lockObject)
            {
                int count = 0;

                // si no hay items salir
                if (!EntityList.Any())
                {

                    UpdatesPerformed = true;
                    DeletesPerformed = true;
                    InsertsPerformed = true;

                    return count;
                }

                count += PerformUpdates();
                count += PerformDeletes();
                count += PerformInserts();

                return count;
            }
        }

        /// <summary>
        /// Writes this repository alone. It skips every cross-repository hook (parent-first
        /// inserts, child-first deletes, id copying) and confirms its own changes. Setting the
        /// flags makes a later PerformChanges in the same pass skip these phases.
        /// </summary>
        public override int PerformChangesOnlyRepo()
        {
            lock (lockObject)
            {
                PrepareToPerform();

                int count = 0;

                // si no hay items salir
                if (!EntityList.Any())
                {

                    UpdatesPerformed = true;
                    DeletesPerformed = true;
                    InsertsPerformed = true;

                    return count;
                }

                UpdatesPerformed = true;
                count += GetConnectionToPerform().UpdateAll(GetEntities(RepositoryEntityState.UPDATED), true);

                DeletesPerformed = true;
                count += GetConnectionToPerform().DeleteAll(GetEntities(RepositoryEntityState.REMOVED));

                InsertsPerformed = true;
                count += GetConnectionToPerform().InsertAll(GetEntities(RepositoryEntityState.ADDED), true);

                ConfirmChanges();

                return count;
            }
        }

        private bool ExistsEntity(TEntity item)
        {
            return EntityList.ContainsKey(item);
        }

        public IEnumerable<KeyValuePair<TEntity, RepositoryEntityState>> GetEntries()
        {
            return EntityList.AsEnumerable();
        }

        private SQLiteConnection GetConnectionToPerform()
        {
            return this.UOW.TempConnectionForAsyncTransactions ?? this.DB.Connection;
        }

        /// <summary>
        /// The flag is set before writing, so a hook in another repository calling back into this
        /// one returns 0.
        /// </summary>
        protected virtual int PerformUpdates()
        {
            if (UpdatesPerformed) return 0;

            UpdatesPerformed = true;

            int count = GetConnectionToPerform().UpdateAll(GetEntities(RepositoryEntityState.UPDATED), true);

            PerformAfterToInsertsAndUpdates(RepositoryEntityState.UPDATED); // hacer que se guarden aunque el padre ya se haya guardado

            return count;
        }

        protected virtual int PerformDeletes()
        {
            if (DeletesPerformed) return 0;

            // Child repositories delete first, so child rows are gone before the documento rows.
            // For other types the hook does nothing.
            PerformDependentOnDeletes();

            DeletesPerformed = true;

            return GetConnectionToPerform().DeleteAll(GetEntities(RepositoryEntityState.REMOVED));

        }

        protected virtual int PerformInserts()
        {
            if (InsertsPerformed) return 0;

            // Parent repositories insert first, so parent rows exist and their ids have been
            // copied into this repository's entities before InsertAll.
            PerformBeforeToInsert();

            InsertsPerformed = true;

            int count = GetConnectionToPerform().InsertAll(GetEntities(RepositoryEntityState.ADDED), true); //Metodo para insertar

            PerformAfterToInsertsAndUpdates(RepositoryEntityState.ADDED); // hacer que se guarden aunque el padre ya se haya guardado

            return count;
        }

        /// <summary>
        /// Chains parent-first inserts by type name. For docuref, the gsitpedidoservicio inserts
        /// run, and their own hook first runs the gspedidoservicio inserts. Once gspedidoservicio
        /// is written, its id is copied into each item's pedidoservicioID. The items are then
        /// inserted and their ids copied into each docuref's refid, and only then are the docuref
        /// rows inserted.
        /// </summary>
        protected virtual void PerformBeforeToInsert()
        {
            if (EntityName == typeof(itart).Name ||
                EntityName == typeof(itartimpto).Name ||
                EntityName == typeof(itfpago).Name ||
                EntityName == typeof(itcontab).Name ||
                EntityName == typeof(itimptorete).Name)
            {
                var docRepo = this.UOW.GetRepositorySL<documento>();
                // Line items, item taxes, payments, accounting lines and tax withholdings all need
                // their documento inserted first.
                if (!docRepo.InsertsPerformed) docRepo.PerformInserts();

                if(EntityName == typeof(itfpago).Name)
                {
                    // PerformInserts checks its own flag, so a cheque repository already written
                    // returns 0.
                    this.UOW.GetRepositorySL<cheque>().PerformInserts();
                }
            }
            else if (   EntityName == typeof(gsitpedidoservicio).Name ||
                        EntityName == typeof(gsitreparapedidoservicio).Name || 
                        EntityName == typeof(gsrelacionobjetoservicio).Name)
            {
                var docRepo = this.UOW.GetRepositorySL<gspedidoservicio>();
                if (!docRepo.InsertsPerformed) docRepo.PerformInserts();
            }
            else if (   EntityName == typeof(docuref).Name)
            {
                var docRepo = this.UOW.GetRepositorySL<gsitpedidoservicio>();
                if (!docRepo.InsertsPerformed) docRepo.PerformInserts();
            }
        }

        /// <summary>
        /// For documento, gspedidoservicio and gsitpedidoservicio, takes that repository from the
        /// unit of work and writes each parent's id into its child collections. Children inserted
        /// later then carry the parent key. Other types do nothing.
        /// </summary>
        protected virtual void PerformAfterToInsertsAndUpdates(RepositoryEntityState targetState)
        {
            //NO queremos usar devexpress, entonces debemos actualizar los detalles. para que cuando el documento lo guarde se guarde con la relacion correcta
            if (EntityName == typeof(documento).Name)
            {
                var documentoRepo = this.UOW.GetRepositorySL<documento>();
                foreach (var documento in documentoRepo.GetEntities(targetState))
                {
                    foreach(var itart in documento.itarts)
                    {
                        // For example, a documento with id 42 sets documentID to 42 on each line
                        // holding any other value.
                        if (itart.documentID != documento.id) itart.documentID = documento.id;
                    }

                    foreach (var itfpago in documento.itfpagos)
                    {
                        if (itfpago.documentID != documento.id) itfpago.documentID = documento.id;
                    }

                    foreach (var itcontab in documento.itcontabs)
                    {
                        if (itcontab.documentID != documento.id) itcontab.documentID = documento.id;
                    }

                    foreach (var itimptorete in documento.itimptoretes)
                    {
                        if (itimptorete.documentoID != documento.id) itimptorete.documentoID = documento.id;
                    }

                    foreach (var itartimpto in documento.itartimptos)
                    {
                        if (itartimpto.documentID != documento.id) itartimpto.documentID = documento.id;
                    }
                }
            }
            else if(EntityName == typeof(gspedidoservicio).Name)
            {
                var documentoRepo = this.UOW.GetRepositorySL<gspedidoservicio>();
                foreach (var documento in documentoRepo.GetEntities(targetState))
                {
                    foreach (var item in documento.gsitpedidoservicios)
                    {
                        if (item.pedidoservicioID != documento.id) item.pedidoservicioID = documento.id;
                    }
                    foreach (var item in documento.gsitreparapedidoservicios)
                    {
                        if (item.pedidoservicioID != documento.id) item.pedidoservicioID = documento.id;
                    }
                }
            }
            else if(EntityName == typeof(gsitpedidoservicio).Name)//Documento refencia
            {
                var documentoRepo = this.UOW.GetRepositorySL<gsitpedidoservicio>();
                foreach (var documento in documentoRepo.GetEntities(targetState))
                {
                    foreach (var item in documento.docusref)
                    {
                        // Unlike the branches above, refid is assigned even when it already
                        // matches.
                        item.refid = documento.id;
                    }
                }
            }
        }

        /// <summary>
        /// itartimpto is deleted before itart. Each child's PerformDeletes checks its own flag, so
        /// children already deleted in this pass return 0.
        /// </summary>
        protected virtual void PerformDependentOnDeletes()
        {
            if (EntityName == typeof(documento).Name)
            {
                this.UOW.GetRepositorySL<itartimpto>().PerformDeletes();
                this.UOW.GetRepositorySL<itart>().PerformDeletes();
                this.UOW.GetRepositorySL<itfpago>().PerformDeletes();
                this.UOW.GetRepositorySL<itcontab>().PerformDeletes();
                this.UOW.GetRepositorySL<itimptorete>().PerformDeletes();
            }
        }

    }

    /// <summary>
    /// Non-generic base exposing the entity type, the name the type-name hooks compare against, and
    /// the perform steps, independent of TEntity.
    /// </summary>
    public abstract class RepositorySLBase
    {
        public RepositorySLBase(Type type)
        {
            EntityType = type;
            // Name is the short type name without namespace, the form that typeof(...).Name
            // produces in the hooks.
            EntityName = type.Name;
        }

        public virtual string EntityName { get; }
        public virtual Type EntityType { get; }

        public abstract void PrepareToPerform();
        public abstract int PerformChanges();
        public abstract int PerformChangesOnlyRepo();

        internal abstract void ConfirmChanges();
    }
}
