using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class InventdimRepositoryEF : RepositoryEF<inventdim>, IInventdimRepository
    {
        public InventdimRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The inventory dimension given by the example: by its id when it has one, else by its
        /// code, a null code matching only a null code. Null when none matches.
        /// </summary>
        public inventdim GetInventdim(inventdim inventdimForSearch)
        {
            if (inventdimForSearch.id != 0)
                return Set.SingleOrDefault(d => d.id == inventdimForSearch.id);
            var codigo = inventdimForSearch.codigo;
            return codigo == null
                ? Set.SingleOrDefault(d => d.codigo == null)
                : Set.SingleOrDefault(d => d.codigo == codigo);
        }
    }
}
