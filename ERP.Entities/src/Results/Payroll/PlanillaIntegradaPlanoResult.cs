/*
 * Holds one flat row with no methods or validation. Strings, dates and most decimals are nullable
 * and start null. A few decimals and ints are non-nullable and start at 0, so an unset row shows
 * null for most amounts but 0 for those few. Related fields are grouped by shared name stems
 * rather than by nested types.
 */
namespace ERP.Entities.Results.Payroll
{
    public class PlanillaIntegradaPlanoResult
    {
        /// <summary>
        /// Non-nullable int, so an unset row reports 0.
        /// </summary>
        public int orden { get; set; }
        public string? ciudad { get; set; }
        public string? departamento { get; set; }
        public string? extranjero { get; set; }
        public DateTime? fechaRadicacionEnElExterior { get; set; }
        public string? residenteEnElExterior { get; set; }
        public DateTime? fing { get; set; }
        public DateTime? fret { get; set; }
        public string? indicadorAltoRiesgo { get; set; }
        /// <summary>
        /// These three decimals and sueldointegral are non-nullable and read 0 when never set. The
        /// nullable decimals, such as totalCotizacionPension and sueldobasico, read null instead.
        /// </summary>
        public decimal cotizacionVoluntariaAfiliado { get; set; }
        public decimal cotizacionVoluntariaEmpleador { get; set; }
        public string? fondoSubsistencia { get; set; }
        public decimal valorNoRetenido { get; set; }
        public decimal? totalCotizacionPension { get; set; }
        public decimal? valorUPC { get; set; }
        public decimal? IBCOtrosParafiscales { get; set; }
        public string? ExoneradoParafiscalesYSaludLey1607 { get; set; }
        public string? tipoidCotizanteUPC { get; set; }
        public string? IDCotizanteUPC { get; set; }
        public string? claseid { get; set; }
        public string? terceroID { get; set; }
        public string? tipocotizante { get; set; }
        public string? TipoNovedad { get; set; }
        public string? subtipocotizante { get; set; }
        public string? nomtipocotizante { get; set; }
        public string? nomsubtipocotizante { get; set; }
        public string? cajaciudadID { get; set; }
        /// <summary>
        /// The name parts are four independent nullable strings. No property here joins them, and
        /// nomter below is a separate string.
        /// </summary>
        public string? apellido1 { get; set; }
        public string? apellido2 { get; set; }
        public string? nombre { get; set; }
        public string? nombre2 { get; set; }
        /// <summary>
        /// From ing through cor the values are nullable strings, and the class imposes no length or
        /// allowed values on them.
        /// </summary>
        public string? ing { get; set; }
        public string? ret { get; set; }
        public string? tde { get; set; }
        public string? tae { get; set; }
        public string? tdp { get; set; }
        public string? tap { get; set; }
        public string? vsp { get; set; }
        public string? vte { get; set; }
        public string? vct { get; set; }
        public string? cor { get; set; }
        public string? nivelriesgo { get; set; }
        /// <summary>
        /// cafp, ceps, ccaja, cttap and cttae are strings kept apart from the nom* and *ID strings
        /// that share their stems. Nothing links them.
        /// </summary>
        public string? cafp { get; set; }
        public string? cttap { get; set; }
        public string? ceps { get; set; }
        public string? cttae { get; set; }
        public string? ccaja { get; set; }
        public decimal sueldointegral { get; set; }
        public string? centrot { get; set; }
        public string? nomeps { get; set; }
        public string? nomafp { get; set; }
        public string? nomarp { get; set; }
        public string? nomcaja { get; set; }
        public string? nomter { get; set; }
        public string? nomttae { get; set; }
        public string? nomttap { get; set; }
        public string? numcontrato { get; set; }
        public string? nomcentrot { get; set; }
        public DateTime? fechainicon { get; set; }
        public DateTime? fechafincon { get; set; }
        public string? empleadociudad { get; set; }
        public string? empleadociudadID { get; set; }
        /// <summary>
        /// The *ID strings, the c-prefixed strings such as cCESA and cARP, and the digver* strings
        /// form parallel sets keyed by the same stems. Nothing here checks that a set is complete.
        /// </summary>
        public string? epsID { get; set; }
        public string? afpID { get; set; }
        public string? cajaID { get; set; }
        public string? cesaID { get; set; }
        public string? cCESA { get; set; }
        public string? arpID { get; set; }
        public string? cARP { get; set; }
        public string? digverEPS { get; set; }
        public string? digverAFP { get; set; }
        public string? digverCAJA { get; set; }
        public string? digverCESA { get; set; }
        public string? digverARP { get; set; }
        public int empresaID { get; set; }
        /// <summary>
        /// The b-, p- and v-prefixed decimals repeat one set of stems, such as Pension, FonSol,
        /// SENA, ICBF, ESAP, MinEdu and Caja. All are nullable, so a missing value stays null
        /// rather than 0, and no property here multiplies one by another.
        /// </summary>
        public decimal? bPension { get; set; }
        public decimal? bFonSol { get; set; }
        public decimal? bSENA { get; set; }
        public decimal? bsalud { get; set; }
        public decimal? briesgos { get; set; }
        public decimal? bICBF { get; set; }
        public decimal? vICBF { get; set; }
        public decimal? bESAP { get; set; }
        public decimal? bMinEdu { get; set; }
        public decimal? bCaja { get; set; }
        public decimal? pFonSol { get; set; }
        public decimal? psalud { get; set; }
        public decimal? priesgos { get; set; }
        public decimal? pSENA { get; set; }
        public decimal? pICBF { get; set; }
        public decimal? pESAP { get; set; }
        public decimal? pMinEdu { get; set; }
        public decimal? pCaja { get; set; }
        public decimal? pPension { get; set; }
        public decimal? sueldobasico { get; set; }
        public decimal? salfacprest { get; set; }
        /// <summary>
        /// vts is a string and vtsValor a separate nullable decimal, and nothing keeps them in
        /// step.
        /// </summary>
        public string? vts { get; set; }
        public decimal? vtsValor { get; set; }
        public decimal? vip { get; set; }
        public string? avp { get; set; }
        public string? senaID { get; set; }
        public string? icbfID { get; set; }
        public string? esapID { get; set; }
        public string? mineduID { get; set; }
        public decimal? vincapacidadirpOtro { get; set; }
        /// <summary>
        /// Most of these dates come in pairs whose second name adds a leading f: fvct/ffvct,
        /// fsln/ffsln, fige/ffige, flma/fflma, fvac/ffvac, firp/ffirp and flrm/fflrm. Nothing here
        /// checks that the second date follows the first.
        /// </summary>
        public DateTime? fvsp { get; set; }
        public DateTime? fvst { get; set; }
        public DateTime? fvte { get; set; }
        public DateTime? fvct { get; set; }
        public DateTime? ffvct { get; set; }
        public string? numincapacidad { get; set; }
        public DateTime? fechaininov { get; set; }
        public DateTime? fechafinnov { get; set; }
        public string? numige { get; set; }
        public string? numlma { get; set; }
        public string? numirp { get; set; }
        public DateTime? fsln { get; set; }
        public DateTime? ffsln { get; set; }
        public DateTime? fige { get; set; }
        public DateTime? ffige { get; set; }
        public DateTime? flma { get; set; }
        public DateTime? fflma { get; set; }
        public DateTime? fvac { get; set; }
        public DateTime? ffvac { get; set; }
        public DateTime? firp { get; set; }
        public DateTime? ffirp { get; set; }
        public DateTime? flrm { get; set; }
        public DateTime? fflrm { get; set; }
        /// <summary>
        /// These counts are nullable decimals, so a count of zero and a missing count stay
        /// distinguishable.
        /// </summary>
        public decimal? horaslab { get; set; }
        public decimal? cantdiaslab { get; set; }
        public decimal? diasp { get; set; }
        public decimal? diass { get; set; }
        public decimal? diasr { get; set; }
        public decimal? diasc { get; set; }
        public decimal? diasl { get; set; }
        public decimal? vSalario { get; set; }
        public decimal? vPension { get; set; }
        public decimal? vESAP { get; set; }
        public decimal? vFonSol { get; set; }
        public decimal? vSalud { get; set; }
        public decimal? vRiesgos { get; set; }
        public decimal? vSENA { get; set; }
        public decimal? vMinEdu { get; set; }
        public decimal? vCaja { get; set; }
        public decimal? vrcotobliga { get; set; }
        public decimal? vavp { get; set; }
        /// <summary>
        /// diasnov and the diassln to diasirp counts sit beside the sln, vac, ige, lma and irp
        /// strings and the num* strings that share their stems. Each is set on its own, with no
        /// cross-check.
        /// </summary>
        public decimal? diasnov { get; set; }
        public decimal? vincapacidadeg { get; set; }
        public decimal? vincapacidadirp { get; set; }
        public decimal? vincapacidadlm { get; set; }
        public decimal? diassln { get; set; }
        public decimal? diasvac { get; set; }
        public decimal? diasige { get; set; }
        public decimal? diaslma { get; set; }
        public decimal? diasirp { get; set; }
        public string? sln { get; set; }
        public string? vac { get; set; }
        public string? ige { get; set; }
        public string? lma { get; set; }
        public string? irp { get; set; }
        /// <summary>
        /// VrTotal is a stored nullable decimal, not a sum computed from the v-prefixed values
        /// above. If the two must agree, the caller has to set it that way.
        /// </summary>
        public decimal? VrTotal { get; set; }
        public decimal? SMLV { get; set; }
        public decimal? auxtrans { get; set; }
        /// <summary>
        /// tipocontrato is a non-nullable int that reads 0 when unset, while the two strings after
        /// it are nullable.
        /// </summary>
        public int tipocontrato { get; set; }
        public string? TipoSalario { get; set; }
        public string? ActividadEconomicaNumero { get; set; }
    }
}
