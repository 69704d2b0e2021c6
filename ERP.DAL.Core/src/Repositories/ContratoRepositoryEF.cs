/*
 * Builds the payroll view of employment contracts. A filtered database query fetches the
 * contracts, and two more queries fetch all their salary history and the company's working-time
 * rows at once. A loop in memory then combines these into one ContratoDTO per contract. Each value
 * falls back from the contract to the company to fixed defaults, and the optional base-salary
 * lookup adds one stored-procedure call per contract.
 */
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.DTO.Payroll;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class ContratoRepositoryEF : RepositoryEF<contrato>
    {
        public ContratoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Employment contracts of the period's company (else the current one) in force at some
        /// day between fechaDesde and fechaHasta, by employee name, with their payroll data: the
        /// basic salaries that apply in the range (latest first), the working time (the contract's
        /// own, else the company's in force at fechaHasta, else 8 hours over 30 days) and the pay
        /// frequency of their payroll. Each filter applies when given; soloRetirados keeps the
        /// contracts that end in the range, soloConSueldoBasico those with a basic salary in it.
        /// incluirSueldoBase also reads the base salaries of the month of fechaHasta with the
        /// sp_NomiSalarioBase procedure, averaging mesesPromediar months.
        /// </summary>
        public List<ContratoDTO> GetContratosNomina(int mesesPromediar, bool validarHorasMaximasxQuincenaOPeriodo, int? contratoID, DateTime fechaDesde, DateTime fechaHasta,
            string nominaID, string terceroID, string ccostoID, string cargoID, int? areadatosID, bool soloRetirados, string tipocontrato, string tipocotizante, string estado,
            bool incluirSueldoBase, bool soloConSueldoBasico, periodonomi periodo)
        {
            // empresaID is reused for the working-time rows and, as text, for the base-salary
            // call.
            var empresaID = periodo?.empresaID ?? DC.CurrentTransactionEnterpriseID;
            // Overlap test: for a range of 1 to 31 March, a contract from 10 January to 5 March is
            // kept, and one starting 1 April is not.
            var query = Set.Where(c => c.empresaID == empresaID && c.fechaini <= fechaHasta && c.fechafin >= fechaDesde);
            // Each filter below is skipped only when its argument is null or has no value; an
            // empty string still filters for an empty code.
            if (contratoID.HasValue)
                query = query.Where(c => c.id == contratoID.Value);
            if (nominaID != null)
                query = query.Where(c => c.nominaID == nominaID);
            if (terceroID != null)
                query = query.Where(c => c.terceroID == terceroID);
            if (ccostoID != null)
                query = query.Where(c => c.ccostoID == ccostoID);
            if (cargoID != null)
                query = query.Where(c => c.cargoID == cargoID);
            if (areadatosID.HasValue)
                query = query.Where(c => c.areadatosID == areadatosID.Value);
            if (soloRetirados)
                query = query.Where(c => c.fechafin <= fechaHasta);
            if (tipocontrato != null)
                query = query.Where(c => c.tipocontrato == tipocontrato);
            if (tipocotizante != null)
                query = query.Where(c => c.tipocotizante == tipocotizante);
            if (estado != null)
                query = query.Where(c => c.estado == estado);

            // The projection and the sort by employee name run as one SQL query that returns only
            // these columns. The cast lets periocidadnominaID come back null when no nomina row is
            // joined, and that null later becomes 0.
            var contratos = query.Select(c => new
            {
                c.id, c.numcontrato, c.terceroID, nomempleado = c.tercero1.nombrecompleto, cargo = c.cargo.nombre, c.tipocotizante,
                c.fechaini, c.fechafin, c.estado, c.nominaID, nomnomina = c.nomina.nombre, periocidadnominaID = (int?)c.nomina.periocidadnominaID,
                c.ccostoID, nomareacosto = c.ccosto.nombre, c.empresaID, c.areadatosID, c.sueldobasico, c.sueldovariable, c.salfacprest,
                c.diasvaca, c.diasparavaca, c.tipoliquidacion, c.tipocontrato, c.tipovinculacion, c.ffinindemnizacion, c.motivoretiro,
                tiempo = c.tiempolaboral_personalizado,
            }).OrderBy(c => c.nomempleado).ToList();

            // All contract ids go into one IN list, so the salary history is read in a single
            // query rather than once per contract.
            var ids = contratos.Select(c => c.id).ToList();
            // Rows are sorted newest fechadesde first before ToList, and the in-memory GroupBy
            // keeps that order, so the first row of each list is the latest salary in the range.
            // Rows with no contratoID are left out.
            var salarios = DC.histosalario
                .Where(h => h.contratoID.HasValue && ids.Contains(h.contratoID.Value) && h.fechadesde <= fechaHasta && h.fechahasta >= fechaDesde)
                .OrderByDescending(h => h.fechadesde)
                .ToList()
                .GroupBy(h => h.contratoID.Value)
                .ToDictionary(g => g.Key, g => g.ToList());
            // Unlike the contracts, a company working-time row must be in force on fechaHasta
            // itself, not merely overlap the range.
            var tiemposEmpresa = DC.tiempolaboral
                .Where(t => t.empresaID == empresaID && t.fechaini <= fechaHasta && t.fechafin >= fechaHasta)
                .ToList();

            var result = new List<ContratoDTO>();
            foreach (var c in contratos)
            {
                // A contract with no salary history gets an empty list, so the values below fall
                // back to the contract's own fields.
                var historia = salarios.TryGetValue(c.id, out var h) ? h : new List<histosalario>();
                if (soloConSueldoBasico && !historia.Any())
                    continue;
                // The row for the contract's areadatosID wins, otherwise any company row is used.
                // With no row at all, tiempoEmpresa is null and the fixed defaults apply.
                var tiempoEmpresa = tiemposEmpresa.FirstOrDefault(t => t.areadatosID == c.areadatosID) ?? tiemposEmpresa.FirstOrDefault();
                // With no contract or company time, diasMes is 30 and horasTurno is 8, so
                // HorasMesLaboral is 8 × 30 = 240 and HorasTurnoLaboralAPagar is 8.
                var diasMes = c.tiempo?.diasmeslaboral ?? tiempoEmpresa?.diasmeslaboral ?? 30m;
                var horasTurno = c.tiempo?.horasturnolaboral ?? tiempoEmpresa?.horasturnolaboral ?? 8m;
                // sueldobasicoperiodo and the Aplica values come from the newest history row.
                // auxtransAplica has no contract fallback, so it is null when there is no history.
                var dto = new ContratoDTO
                {
                    id = c.id,
                    NumContrato = c.numcontrato,
                    TerceroID = c.terceroID,
                    nomempleado = c.nomempleado,
                    cargo = c.cargo,
                    tipocotizante = c.tipocotizante,
                    fechaini = c.fechaini,
                    fechafin = c.fechafin,
                    estado = c.estado,
                    NominaID = c.nominaID,
                    nomnomina = c.nomnomina,
                    periocidadnominaID = c.periocidadnominaID ?? 0,
                    areacostoID = c.ccostoID,
                    nomareacosto = c.nomareacosto,
                    EmpresaID = c.empresaID,
                    AreadatosID = c.areadatosID,
                    SueldosbasicosAplican = historia.Select(s => new HistoSalarioDTO
                    {
                        ID = s.ID,
                        contratoID = c.id,
                        fechadesde = s.fechadesde,
                        fechahasta = s.fechahasta,
                        salariobasico = s.salariobasico,
                        salfacprest = s.salfacprest.GetValueOrDefault(),
                        auxtrans = s.auxtrans.GetValueOrDefault(),
                        histosalario = s,
                    }).ToList(),
                    sueldobasicoperiodo = historia.FirstOrDefault()?.salariobasico ?? c.sueldobasico,
                    salariovariableAplica = historia.FirstOrDefault()?.salariovariable ?? c.sueldovariable,
                    salfacprestAplica = historia.FirstOrDefault()?.salfacprest ?? c.salfacprest,
                    auxtransAplica = historia.FirstOrDefault()?.auxtrans,
                    DiasMesLaboral = diasMes,
                    HorasTurnoLaboral = horasTurno,
                    HorasMesLaboral = c.tiempo?.horasmeslaboral ?? tiempoEmpresa?.horasmeslaboral ?? horasTurno * diasMes,
                    HorasTurnoLaboralAPagar = c.tiempo?.horasturnolaboralapagar ?? tiempoEmpresa?.horasturnolaboralapagar ?? horasTurno,
                    Diasvaca = c.diasvaca.GetValueOrDefault(),
                    Diasparavaca = c.diasparavaca.GetValueOrDefault(),
                    Tipoliquidacion = c.tipoliquidacion,
                    Tipocontrato = c.tipocontrato,
                    Tipovinculacion = c.tipovinculacion,
                    Ffinindemnizacion = c.ffinindemnizacion,
                    Motivoretiro = c.motivoretiro,
                };
                // Runs once per contract after its DTO is built, with the year and month of
                // fechaHasta and the periodo's id when there is one.
                if (incluirSueldoBase)
                    dto.InfoSueldoBase = DC.GetNomiSalarioBase(fechaHasta.Year, fechaHasta.Month, mesesPromediar, c.id, periodo?.id, empresaID.ToString(), validarHorasMaximasxQuincenaOPeriodo);
                result.Add(dto);
            }
            return result;
        }
    }
}
