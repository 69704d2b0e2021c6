/*
 * Extends IRepository<inventdim> with lookups that take an inventdim to search by, in sync and
 * async form, plus an Inventdim_Result lookup by long id where the search inventdim is optional.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Threading.Tasks;
using ERP.Entities.Mobile.Results;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IInventdimRepository : IRepository<inventdim>
    {
        Task<inventdim> GetInventdimAsync(inventdim inventdimForSearch);
        inventdim GetInventdim(inventdim inventdimForSearch);
        Task<Inventdim_Result> GetInventdimResultAsync(long inventdimID, inventdim inventdimForSearch = null);
    }
}
