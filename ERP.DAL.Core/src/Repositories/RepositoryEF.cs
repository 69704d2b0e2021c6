using System.Linq.Expressions;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    /// <summary>
    /// Repository of one entity type over an ERPContext: reads go to the database, and added,
    /// updated and removed entities stay in the context's change tracker until the unit of work
    /// saves them.
    /// </summary>
    public class RepositoryEF<TEntity> : IRepository<TEntity> where TEntity : class, new()
    {
        public RepositoryEF(ERPContext dc)
        {
            DC = dc;
        }

        protected ERPContext DC { get; }

        protected DbSet<TEntity> Set => DC.Set<TEntity>();

        public TEntity GetById<TPk>(TPk id) => Set.Find(id);

        public async Task<TEntity> GetByIdAsync<TPk>(TPk id) => await Set.FindAsync(id);

        public TEntity Get(Expression<Func<TEntity, bool>> whereExpr) => Set.FirstOrDefault(whereExpr);

        public Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> whereExpr) => Set.FirstOrDefaultAsync(whereExpr);

        public TEntity GetNew() => new TEntity();

        public IQueryable<TEntity> GetQuery() => Set;

        public IQueryable<TEntity> GetQuery(Expression<Func<TEntity, bool>> whereExpr) => Set.Where(whereExpr);

        public int Count(Expression<Func<TEntity, bool>> whereExpr = null) => whereExpr == null ? Set.Count() : Set.Count(whereExpr);

        public Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpr = null) => whereExpr == null ? Set.CountAsync() : Set.CountAsync(whereExpr);

        public void Add(TEntity item) => Set.Add(item);

        public void Add(IEnumerable<TEntity> items) => Set.AddRange(items);

        public void Remove(TEntity item) => Set.Remove(item);

        public void Remove(IEnumerable<TEntity> items) => Set.RemoveRange(items);

        public void Update(TEntity item) => Set.Update(item);

        public void Update(IEnumerable<TEntity> items) => Set.UpdateRange(items);

        public void Attach(TEntity item) => Set.Attach(item);

        public void Attach(TEntity item, RepositoryEntityState state)
        {
            Set.Attach(item);
            DC.Entry(item).State = ToEntityState(state);
        }

        public void Detach(TEntity item) => DC.Entry(item).State = EntityState.Detached;

        /// <summary>
        /// Deletes the rows matching the predicate (all rows when null) in the database at once,
        /// not on the next save, and stops tracking them. Returns how many rows were deleted.
        /// </summary>
        public async Task<int> DeleteAsync(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            var query = whereExpr == null ? Set : Set.Where(whereExpr);
            var deleted = await query.ExecuteDeleteAsync();
            var matches = whereExpr?.Compile();
            foreach (var entry in DC.ChangeTracker.Entries<TEntity>().Where(e => e.State != EntityState.Added && (matches == null || matches(e.Entity))).ToList())
                entry.State = EntityState.Detached;
            return deleted;
        }

        /// <summary>
        /// Stops tracking every entity of this type, so the next query reads current values.
        /// Pending changes to them are dropped.
        /// </summary>
        public void DetachEntries()
        {
            foreach (var entry in DC.ChangeTracker.Entries<TEntity>().ToList())
                entry.State = EntityState.Detached;
        }

        /// <summary>
        /// Whether this very instance is tracked by the unit of work.
        /// </summary>
        public bool ContainsEntity(TEntity item) => DC.Entry(item).State != EntityState.Detached;

        public RepositoryEntityState GetRepositoryEntityState(TEntity item) => ToRepositoryEntityState(DC.Entry(item).State);

        public IEnumerable<TEntity> GetEntities(RepositoryEntityState state) =>
            DC.ChangeTracker.Entries<TEntity>().Where(e => ToRepositoryEntityState(e.State) == state).Select(e => e.Entity).ToList();

        private static EntityState ToEntityState(RepositoryEntityState state) => state switch
        {
            RepositoryEntityState.ADDED => EntityState.Added,
            RepositoryEntityState.UPDATED => EntityState.Modified,
            RepositoryEntityState.REMOVED => EntityState.Deleted,
            RepositoryEntityState.DETACHED => EntityState.Detached,
            _ => EntityState.Unchanged,
        };

        private static RepositoryEntityState ToRepositoryEntityState(EntityState state) => state switch
        {
            EntityState.Added => RepositoryEntityState.ADDED,
            EntityState.Modified => RepositoryEntityState.UPDATED,
            EntityState.Deleted => RepositoryEntityState.REMOVED,
            EntityState.Detached => RepositoryEntityState.DETACHED,
            _ => RepositoryEntityState.UNCHANGED,
        };
    }
}
