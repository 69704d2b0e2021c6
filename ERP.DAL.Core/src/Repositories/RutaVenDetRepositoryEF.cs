using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class RutaVenDetRepositoryEF : RepositoryEF<rutavendet>
    {
        public RutaVenDetRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Marks the route line as removed; the unit of work deletes it on save. An unknown id does
        /// nothing.
        /// </summary>
        public async Task RemoveByID(int id)
        {
            var rutavendet = await GetByIdAsync(id);
            if (rutavendet != null)
                Remove(rutavendet);
        }
    }
}
