/*
 * Contracts for data access: a unit of work that hands out typed or custom repositories, saves
 * pending changes in one call returning an int, and runs raw SQL commands with parameters. A
 * separate transaction type can be committed or rolled back.
 */
using System;
using System.Threading.Tasks;

namespace Fennetix.Common.Data.Core.Repositories
{
    /// <summary>
    /// Hands out the repositories of one store and saves their pending changes together.
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, new();

        TCustomRepo GetRepositoryAs<TEntity, TCustomRepo>()
            where TEntity : class, new()
            where TCustomRepo : IRepository<TEntity>;

        int Save();
        Task<int> SaveAsync();

        Task<T> ExecuteScalarAsync<T>(string sqlCommand, params object[] parameters);
        Task<int> ExecuteSqlRawAsync(string sqlCommand, params object[] parameters);
    }

    public interface IDbTransaction : IDisposable
    {
        void Commit();
        void RollBack();
    }
}
