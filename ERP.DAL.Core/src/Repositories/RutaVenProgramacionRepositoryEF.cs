using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class RutaVenProgramacionRepositoryEF : RepositoryEF<rutavenprogramacion>
    {
        public RutaVenProgramacionRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Marks as removed the scheduled visits of a route line that start on or after fechaDesde
        /// and, when fechaHasta is given, on or before that day; the unit of work deletes them on
        /// save.
        /// </summary>
        public async Task RemoveByRutaVenDet(int rutavendetID, DateTime fechaDesde, DateTime? fechaHasta = null)
        {
            var query = Set.Where(p => p.rutavendetID == rutavendetID && p.fechainicio >= fechaDesde);
            if (fechaHasta.HasValue)
            {
                var finExclusive = fechaHasta.Value.Date.AddDays(1);
                query = query.Where(p => p.fechainicio < finExclusive);
            }
            Remove(await query.ToListAsync());
        }
    }
}
