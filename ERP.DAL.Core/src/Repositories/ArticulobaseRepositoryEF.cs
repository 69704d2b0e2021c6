using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class ArticulobaseRepositoryEF : RepositoryEF<articulobase>, IArticulobaseRepository
    {
        public ArticulobaseRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The base product with its direct parent loaded; null when the id does not exist.
        /// </summary>
        public articulobase GetWithRelationsById(long id) =>
            Set.Include(a => a.articulobasepadre).SingleOrDefault(a => a.id == id);
    }
}
