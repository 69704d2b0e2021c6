using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.DTO;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class TerceroRepositoryEF : RepositoryEF<tercero>, ITerceroRepository
    {
        public TerceroRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Customers whose coordinates are recorded, each once, with its default salesperson
        /// (tervend.predet first); a customer without a salesperson comes with a null vendedorID.
        /// </summary>
        public Task<List<geoclienteDTO>> GetClientesWithGeolocationAsync()
        {
            var query = from t in Set
                        where t.escliente && t.geocoordenadas != null && t.geocoordenadas != ""
                        let tv = DC.tervend.Where(v => v.clienteID == t.id).OrderByDescending(v => v.predet).ThenBy(v => v.id).FirstOrDefault()
                        select new geoclienteDTO
                        {
                            clienteID = t.id,
                            nomcliente = t.nombrecompleto,
                            direccion = t.direccion,
                            geocoordenadas = t.geocoordenadas,
                            vendedorID = tv.vendedorID,
                            nomvendedor = tv.vendedor.nombrecompleto,
                        };
            return query.ToListAsync();
        }

        /// <summary>
        /// Balance of the third party on the account (an advance account) for the current company,
        /// read with the sp_SaldoCuentaTer procedure; vercarterasuc counts its branches too.
        /// </summary>
        public decimal SaldoAnticipoCXP_Cli(string terceroID, string cuentaID, bool vercarterasuc)
        {
            return DC.GetSaldoCuentaTer(null, cuentaID, terceroID, null, vercarterasuc, null, DC.CurrentTransactionStrEnterpriseID)
                .Sum(s => s.VrSaldoCuentaTer.GetValueOrDefault());
        }
    }
}
