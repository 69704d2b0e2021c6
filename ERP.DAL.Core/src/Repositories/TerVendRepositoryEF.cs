using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class TerVendRepositoryEF : RepositoryEF<tervend>
    {
        public TerVendRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The relation between a customer and a salesperson, or null when there is none.
        /// </summary>
        public Task<tervend> GetTerVendByClienteVendedorAsync(string clienteID, string vendedorID) =>
            Set.FirstOrDefaultAsync(t => t.clienteID == clienteID && t.vendedorID == vendedorID);
    }
}
