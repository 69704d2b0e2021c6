/*
 * Presents a repository of one entity type as a repository of another type by forwarding calls to
 * the wrapped inner repository. The constructor sets the inner reference, which is the only state
 * the wrapper keeps. Predicates are rewritten over the origin type before they are forwarded.
 * Single entities are converted by casting through object, and write sequences are converted item
 * by item into lists. Queries and entity sequences returned by the inner repository are cast as
 * whole objects. Cast returns this wrapper, the inner repository, or a new wrapper layered over
 * this one, depending on the requested type.
 */
using Fennetix.Common.Data.Core.Repositories;
using SQLite;
using System.Collections;
using System.Linq.Expressions;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Exposes an IRepositoryBase&lt;TEntityOrigin&gt; as TEntity by casting through object. Every
    /// conversion fails at run time with InvalidCastException unless the runtime objects really are
    /// TEntity.
    /// </summary>
    public class CastedRepositorySL<TEntity, TEntityOrigin> : ICastedRepository<TEntity, TEntityOrigin>
    {
        private IRepositoryBase<TEntityOrigin> _innerRepository;

        public CastedRepositorySL(IRepositoryBase<TEntityOrigin> innerRepository)
        {
            this._innerRepository = innerRepository;
        }

        public IRepositoryBase<TEntityOrigin> InnerRepository => _innerRepository;

        /// <summary>
        /// The uncasted RepositorySL returns false here, so callers can tell wrappers apart.
        /// </summary>
        public bool IsCastedRepository => true;

        public TEntity GetById<TPk>(TPk id)
        {
            // C# does not allow a direct cast between two unrelated generic parameters, so the
            // value is boxed to object first. A null result passes through when TEntity is a
            // reference type.
            return (TEntity)(object)InnerRepository.GetById(id);
        }

        public async Task<TEntity> GetByIdAsync<TPk>(TPk id)
        {
            return (TEntity)(object)await InnerRepository.GetByIdAsync(id);
        }

        public TEntity Get(Expression<Func<TEntity, bool>> whereExpr)
        {
            // Rewrites the predicate over TEntityOrigin so that the inner repository can evaluate
            // it.
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            return (TEntity)(object)InnerRepository.Get(expr);
        }

        public async Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> whereExpr)
        {
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            return (TEntity)(object)await InnerRepository.GetAsync(expr);
        }

        public TEntity GetNew()
        {
            return (TEntity)(object)InnerRepository.GetNew();
        }

        public IQueryable<TEntity> GetQuery()
        {
            // This casts the query object itself, not its elements. It works through IQueryable
            // covariance when TEntityOrigin is a reference type derived from TEntity, for example
            // an IQueryable<Derived> viewed as IQueryable<Base>. Otherwise the cast throws.
            return (IQueryable<TEntity>)InnerRepository.GetQuery();
        }

        public IQueryable<TEntity> GetQuery(Expression<Func<TEntity, bool>> whereExpr)
        {
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            return (IQueryable<TEntity>)InnerRepository.GetQuery(expr);
        }

        public int Count(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            return InnerRepository.Count(expr);
        }

        public Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            // The inner task is returned without being awaited, because an int count needs no
            // conversion.
            return InnerRepository.CountAsync(expr);
        }

        public void Add(TEntity item)
        {
            // Writes cast in the opposite direction, from TEntity back to TEntityOrigin.
            InnerRepository.Add((TEntityOrigin)(object)item);
        }

        public void Add(IEnumerable<TEntity> items)
        {
            // Each item of the sequence is converted to TEntityOrigin individually.
            InnerRepository.Add(items.Select(i => (TEntityOrigin)(object)i).ToList());
        }

        public void Remove(TEntity item)
        {
            InnerRepository.Remove((TEntityOrigin)(object)item);
        }

        public void Remove(IEnumerable<TEntity> items)
        {
            // ToList runs every conversion before the inner call, so a failing cast throws before
            // the inner repository receives any item.
            InnerRepository.Remove(items.Select(i => (TEntityOrigin)(object)i).ToList());
        }

        public Task<int> DeleteAsync(Expression<Func<TEntity, bool>> whereExpr = null)
        {
            var expr = Fennetix.Common.ExpressionHelper.CastPredicateExpression<TEntity, TEntityOrigin>(whereExpr);
            return InnerRepository.DeleteAsync(expr);
        }

        public void Update(TEntity item)
        {
            InnerRepository.Update((TEntityOrigin)(object)item);
        }

        public void Update(IEnumerable<TEntity> items)
        {
            InnerRepository.Update(items.Select(i => (TEntityOrigin)(object)i).ToList());
        }

        public void Attach(TEntity item, RepositoryEntityState state)
        {
            // The state is passed through unchanged, so the inner repository's state rules apply.
            InnerRepository.Attach((TEntityOrigin)(object)item, state);
        }

        public void Attach(TEntity item)
        {
            InnerRepository.Attach((TEntityOrigin)(object)item);
        }

        public void Detach(TEntity item)
        {
            InnerRepository.Detach((TEntityOrigin)(object)item);
        }

        public RepositoryEntityState GetRepositoryEntityState(TEntity item)
        {
            return InnerRepository.GetRepositoryEntityState((TEntityOrigin)(object)item);
        }

        public IEnumerable<TEntity> GetEntities(RepositoryEntityState state)
        {
            // Like GetQuery, this casts the sequence object and relies on IEnumerable covariance
            // rather than converting each entity.
            return (IEnumerable<TEntity>)InnerRepository.GetEntities(state);
        }

        /// <summary>
        /// For a wrapper CastedRepositorySL&lt;A,B&gt;, Cast&lt;A&gt;() returns this wrapper and
        /// Cast&lt;B&gt;() returns the inner repository. Cast&lt;C&gt;() returns
        /// CastedRepositorySL&lt;C,A&gt;, whose calls convert C to A and then A to B.
        /// </summary>
        public IRepositoryBase<TResult> Cast<TResult>()
        {
            if (typeof(TResult) == typeof(TEntity))
            {
                return (IRepositoryBase<TResult>)this;
            }

            if (typeof(TResult) == typeof(TEntityOrigin))
            {
                return (IRepositoryBase<TResult>)InnerRepository;
            }

            // Any other type is layered as a further wrapper around this one, so every call
            // crosses both casts.
            return new CastedRepositorySL<TResult, TEntity>(this);
        }

        public ICastedRepository<TEntity, T0> AsCastedRepository<T0>()
        {
            // Succeeds only when T0 is TEntityOrigin.
            return (ICastedRepository<TEntity, T0>)this;
        }
    }
}
