using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class CuentaRepositoryEF : RepositoryEF<cuenta>
    {
        public CuentaRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Whether the account is marked with the account type (cuentatipocuenta).
        /// </summary>
        public bool CuentaPerteneceAlTipoEspecificado(string cuentaID, TipoCuentaEnum tipoCuenta)
        {
            var idenum = (int)tipoCuenta;
            return DC.cuentatipocuenta.Any(c => c.cuentaID == cuentaID && c.idenum == idenum);
        }
    }
}
