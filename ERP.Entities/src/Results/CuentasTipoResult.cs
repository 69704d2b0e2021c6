/*
 * Wraps a single account identifier as a one-column result row.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
    public class CuentasTipoResult
    {
        public string cuentaID { get; set; }
    }
}
