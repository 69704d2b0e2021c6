/*
 * Extends IRepository<articulobase> with sync and async lookups by long id that load the entity
 * together with its relations.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IArticulobaseRepository : IRepository<articulobase>
    {
        Task<articulobase> GetWithRelationsByIdAsync(long id);
        articulobase GetWithRelationsById(long id);
    }
}
