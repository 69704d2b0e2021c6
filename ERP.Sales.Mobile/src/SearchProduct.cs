/*
 * Wraps an article repository to run a product search by text, passing fixed values for every
 * other FindArticuloAsync argument and returning its task unawaited.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile
{
    public class SearchProduct
    {
        public SearchProduct(IArticuloRepository articuloRep)
        {
            ArticuloRep = articuloRep;
        }
        public IArticuloRepository ArticuloRep { get; set; }

        public Task<List<FindArticulo_Result>> Search(string text)
        {
            return ArticuloRep.FindArticuloAsync(text, false, false, null, null, null, false, null, true);
        }
    }
}
