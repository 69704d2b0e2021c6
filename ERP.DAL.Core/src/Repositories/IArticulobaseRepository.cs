/*
 * Articulobase repository contract that adds a lookup by a long id which also loads relations.
 */
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public interface IArticulobaseRepository : IRepository<articulobase>
    {
        articulobase GetWithRelationsById(long id);
    }
}
