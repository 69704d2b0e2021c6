/*
 * Inventdim repository contract that adds a lookup taking an inventdim to search by.
 */
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public interface IInventdimRepository : IRepository<inventdim>
    {
        inventdim GetInventdim(inventdim inventdimForSearch);
    }
}
