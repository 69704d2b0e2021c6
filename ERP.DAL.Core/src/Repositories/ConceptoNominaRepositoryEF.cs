using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class ConceptoNominaRepositoryEF : RepositoryEF<conceptonomina>
    {
        public ConceptoNominaRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Concept classes of sick leave, general or occupational, paid by the company or by the
        /// health or risk insurer, extensions included.
        /// </summary>
        public IReadOnlyList<string> ConceptosIncapacidades { get; } = new[]
        {
            ClaseConceptoNomina.IncapacidadEnfermedadGeneralEmpresa.Codigo,
            ClaseConceptoNomina.IncapacidadEnfermedadGeneralEPS.Codigo,
            ClaseConceptoNomina.IncapacidadEnfermedadGeneral.Codigo,
            ClaseConceptoNomina.ProrrogaIncapacidadEnfermedadGeneralEmpresa.Codigo,
            ClaseConceptoNomina.ProrrogaIncapacidadEnfermedadGeneralEPS.Codigo,
            ClaseConceptoNomina.IncapacidadEnfermedadProfesionalEmpresa.Codigo,
            ClaseConceptoNomina.IncapacidadEnfermedadProfesionalARP.Codigo,
        };

        /// <summary>
        /// Concept classes of time away from work: sick leave, maternity or paternity leave, paid or
        /// unpaid leave and suspensions, and vacation taken.
        /// </summary>
        public IReadOnlyList<string> ClasesConceptoNomiAusencias => ConceptosIncapacidades.Concat(new[]
        {
            ClaseConceptoNomina.LicenciaMaternidadPaternidad.Codigo,
            ClaseConceptoNomina.LicenciaSuspensionOComisionNoRemunerada.Codigo,
            ClaseConceptoNomina.LicenciaOComisionRemunerada.Codigo,
            ClaseConceptoNomina.VacacionesLiquidadas.Codigo,
        }).ToList();
    }
}
