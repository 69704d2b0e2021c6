/*
 * Grupo repository contract that adds no members to IRepository of grupo.
 */
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public interface IGrupoRepository : IRepository<grupo>
    {
    }
}
