using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class ItOrdCompraRelaItPedidoRepositoryEF : RepositoryEF<itordcomprarelaitpedido>
    {
        public ItOrdCompraRelaItPedidoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Ids of the sales-order lines a purchase-order line was raised for.
        /// </summary>
        public Task<List<int>> GetItpedIdsAsync(int itordcompraID) =>
            Set.Where(r => r.itordcompraID == itordcompraID).Select(r => r.itpedID).ToListAsync();
    }
}
