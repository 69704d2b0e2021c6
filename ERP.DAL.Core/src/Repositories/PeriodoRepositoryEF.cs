using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class PeriodoRepositoryEF : RepositoryEF<periodos>
    {
        public PeriodoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Whether the period of the date exists for the context's current company, read through
        /// the context given (a fresh one sees the periods saved since another was loaded).
        /// </summary>
        public static bool VerificarExistePeriodo(DateTime fecha, ERPContext oc)
        {
            var empresaID = oc.CurrentTransactionEnterpriseID;
            return oc.periodos.Any(p => p.ano == fecha.Year && p.mes == fecha.Month && p.empresaID == empresaID);
        }

        /// <summary>
        /// Whether the period of the year and month is closed for the current company; a period
        /// that does not exist is not closed.
        /// </summary>
        public bool PeriodoCerrado(int ano, int mes)
        {
            var empresaID = DC.CurrentTransactionEnterpriseID;
            return Set.Any(p => p.ano == ano && p.mes == mes && p.empresaID == empresaID && p.cerrado);
        }
    }
}
