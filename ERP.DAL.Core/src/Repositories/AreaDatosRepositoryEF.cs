using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Results;

namespace ERP.DAL.Repositories
{
    public class AreaDatosRepositoryEF : RepositoryEF<areadatos>
    {
        public AreaDatosRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Data areas with the names of their parent area and company, by code. Each filter applies
        /// when given: the company, the parent area, only the NIIF (IFRS) areas, only the areas
        /// without a parent.
        /// </summary>
        public List<AreaDatosResult> GetAreadatosResults(int? empresaID, int? padreID, bool soloNif, bool soloRaices)
        {
            var query = Set.AsQueryable();
            if (empresaID.HasValue)
                query = query.Where(a => a.empresaID == empresaID.Value);
            if (padreID.HasValue)
                query = query.Where(a => a.padreID == padreID.Value);
            if (soloNif)
                query = query.Where(a => a.esnif);
            if (soloRaices)
                query = query.Where(a => a.padreID == null);
            return query.OrderBy(a => a.codigo)
                .Select(a => new AreaDatosResult
                {
                    id = a.id,
                    codigo = a.codigo,
                    nombre = a.nombre,
                    padreID = a.padreID,
                    nomareapadre = a.areadatos_padreID.nombre,
                    empresaID = a.empresaID,
                    nomempresa = a.empresa.nombre,
                    esNif = a.esnif,
                })
                .ToList();
        }
    }
}
