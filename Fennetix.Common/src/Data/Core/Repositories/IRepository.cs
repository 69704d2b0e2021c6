using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Fennetix.Common.Data.Core.Repositories
{
    /// <summary>
    /// Change-tracking repository: added, updated and removed entities are kept with their state
    /// until the unit of work saves them.
    /// </summary>
    public interface IRepositoryBase<TEntity>
    {
        TEntity GetById<TPk>(TPk id);
        Task<TEntity> GetByIdAsync<TPk>(TPk id);
        TEntity Get(Expression<Func<TEntity, bool>> whereExpr);
        Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> whereExpr);
        TEntity GetNew();
        IQueryable<TEntity> GetQuery();
        IQueryable<TEntity> GetQuery(Expression<Func<TEntity, bool>> whereExpr);
        int Count(Expression<Func<TEntity, bool>> whereExpr = null);
        Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpr = null);
        void Add(TEntity item);
        void Add(IEnumerable<TEntity> items);
        void Remove(TEntity item);
        void Remove(IEnumerable<TEntity> items);
        void Update(TEntity item);
        void Update(IEnumerable<TEntity> items);
        void Attach(TEntity item);
        void Attach(TEntity item, RepositoryEntityState state);
        void Detach(TEntity item);
        RepositoryEntityState GetRepositoryEntityState(TEntity item);
        IEnumerable<TEntity> GetEntities(RepositoryEntityState state);
    }

    public interface IRepository<TEntity> : IRepositoryBase<TEntity>
    {
    }

    /// <summary>
    /// A repository of TEntityOrigin seen as a repository of TEntity.
    /// </summary>
    public interface ICastedRepository<TEntity, TEntityOrigin> : IRepositoryBase<TEntity>
    {
    }

    public static class RepositoryExtensions
    {
        /// <summary>
        /// Every entity the repository tracks, whatever its state.
        /// </summary>
        public static IEnumerable<TEntity> GetEntities<TEntity>(this IRepositoryBase<TEntity> repository)
        {
            return repository.GetEntities(RepositoryEntityState.UNCHANGED)
                .Concat(repository.GetEntities(RepositoryEntityState.ADDED))
                .Concat(repository.GetEntities(RepositoryEntityState.UPDATED))
                .Concat(repository.GetEntities(RepositoryEntityState.REMOVED));
        }

        /// <summary>
        /// Marks every entity matching the predicate (all when null) as removed; the unit of work
        /// deletes them on save. Returns how many were marked.
        /// </summary>
        public static Task<int> DeleteAsync<TEntity>(this IRepositoryBase<TEntity> repository, Expression<Func<TEntity, bool>> whereExpr = null)
        {
            var items = (whereExpr == null ? repository.GetQuery() : repository.GetQuery(whereExpr)).ToList();
            repository.Remove(items);
            return Task.FromResult(items.Count);
        }
    }
}
