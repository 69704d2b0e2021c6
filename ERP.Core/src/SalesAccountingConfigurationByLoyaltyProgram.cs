/*
 * Plain data holder for a loyalty program's accounting options: program id, billing-in-points flag
 * and account id.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities;

namespace ERP.Core
{
    public class SalesAccountingConfigurationByLoyaltyProgram
    {
        public int ProgramaFidelizacionID { get; set; }
        public bool FacturacionEnPuntos { get; set; }
        public string CuentaTransitoFacturacionCyrivikID { get; set; }
    }
}
