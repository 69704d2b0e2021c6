/*
 * Generic repository contract over sqlite-net that adds direct delete-all calls and exposes
 * TableQuery and AsyncTableQuery objects for building queries on TEntity.
 */
using Fennetix.Common.Data.Core.Repositories;
using SQLite;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IRepositorySL<TEntity> : IRepository<TEntity> where TEntity : class, new()
    {
        int DirectDeleteAll();
        Task<int> DirectDeleteAllAsync();
        TableQuery<TEntity> GetTableQuery();
        AsyncTableQuery<TEntity> GetAsyncTableQuery();
    }
}
