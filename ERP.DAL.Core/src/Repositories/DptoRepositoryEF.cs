using ERP.DAL.Core;
using ERP.Entities;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class DptoRepositoryEF : RepositoryEF<dpto>
    {
        public DptoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The state or region with the code, as integrations see it; null when there is none.
        /// </summary>
        public Task<StateRegion> GetIntegrationStateRegion(string codigo) => ToStateRegion(Set.Where(d => d.codigo == codigo)).FirstOrDefaultAsync();

        /// <summary>
        /// Every state or region, as integrations see it, by code.
        /// </summary>
        public Task<List<StateRegion>> GetIntegrationStateRegions() => ToStateRegion(Set.OrderBy(d => d.codigo)).ToListAsync();

        private static IQueryable<StateRegion> ToStateRegion(IQueryable<dpto> dptos) =>
            dptos.Select(d => new StateRegion { Codigo = d.codigo, Nombre = d.nombre, PaisID = d.paisID });
    }
}
