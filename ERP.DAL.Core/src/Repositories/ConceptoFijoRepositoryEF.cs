using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.DTO.Payroll;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class ConceptoFijoRepositoryEF : RepositoryEF<conceptofijo>
    {
        public ConceptoFijoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Every fixed payroll concept with its payroll concept loaded and the name of its payroll.
        /// </summary>
        public List<ConceptoFijoDTO> GetConceptosFijosDTO() =>
            Set.Include(c => c.conceptonomina)
                .Select(c => new ConceptoFijoDTO { conceptofijo = c, nomnomina = c.nomina.nombre })
                .ToList();
    }
}
