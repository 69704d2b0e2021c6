/*
 * Wide result row in which every member is nullable, so each field can come back absent instead of
 * defaulted. It holds only auto-properties: no member is computed from another and no constructor
 * sets defaults, so every value on a new instance is null. Codes are mostly strings, amounts and
 * day counts are decimal?, and many dates come as DateTime? pairs. Families of members share a
 * suffix across the b-, p- and v- prefixes, but the class does not link them.
 */
namespace ERP.Entities.Results
{
    public class PlanillaIntegrada_Result
    {
        /// <summary>
        /// Codes are kept as string?, not numbers, so any leading zeros or padding in a code are
        /// preserved as assigned.
        /// </summary>
        public string? claseid { get; set; }
        public string? terceroID { get; set; }
        public string? tipocotizante { get; set; }
        public string? subtipocotizante { get; set; }
        public string? nomtipocotizante { get; set; }
        public string? nomsubtipocotizante { get; set; }
        public string? cajaciudadID { get; set; }
        public string? apellido1 { get; set; }
        public string? apellido2 { get; set; }
        public string? nombre { get; set; }
        public string? nombre2 { get; set; }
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
        public string? cafp { get; set; }
        public string? cttap { get; set; }
        public string? ceps { get; set; }
        public string? cttae { get; set; }
        public string? ccaja { get; set; }
        public decimal? sueldointegral { get; set; }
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
        /// <summary>
        /// fechainicon and fechafincon are independent DateTime? values; nothing checks their
        /// order, and either may be null.
        /// </summary>
        public DateTime? fechainicon { get; set; }
        public DateTime? fechafincon { get; set; }
        public string? empleadociudad { get; set; }
        public string? empleadociudadID { get; set; }
        public string? epsID { get; set; }
        public string? afpID { get; set; }
        public string? cajaID { get; set; }
        public string? cesaID { get; set; }
        public string? cCESA { get; set; }
        public string? arpID { get; set; }
        public string? cARP { get; set; }
        /// <summary>
        /// The five digver members are strings whose suffixes match epsID, afpID, cajaID, cesaID
        /// and arpID above; nothing here computes them from those IDs.
        /// </summary>
        public string? digverEPS { get; set; }
        public string? digverAFP { get; set; }
        public string? digverCAJA { get; set; }
        public string? digverCESA { get; set; }
        public string? digverARP { get; set; }
        /// <summary>
        /// empresaID is nullable here, while several other result rows in this namespace declare it
        /// as a plain int.
        /// </summary>
        public int? empresaID { get; set; }
        /// <summary>
        /// The b-prefixed decimals start here, and the same suffixes recur with p- and v- prefixes
        /// below, for example bSENA, pSENA and vSENA. No member here multiplies or otherwise
        /// derives one value from another.
        /// </summary>
        public decimal? bPension { get; set; }
        public decimal? bFonSol { get; set; }
        public decimal? bSENA { get; set; }
        public decimal? bsalud { get; set; }
        public decimal? briesgos { get; set; }
        public decimal? bICBF { get; set; }
        /// <summary>
        /// vICBF sits among the b-prefixed members, while the other v-prefixed amounts start
        /// further down at vSalario.
        /// </summary>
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
        /// vts and avp are strings, while vtsValor and vavp further down are decimal? values with
        /// matching stems.
        /// </summary>
        public string? vts { get; set; }
        public string? avp { get; set; }
        public string? senaID { get; set; }
        public string? icbfID { get; set; }
        public string? esapID { get; set; }
        public string? mineduID { get; set; }
        public decimal? vincapacidadirpOtro { get; set; }
        /// <summary>
        /// fvsp, fvst and fvte have no ff counterpart; only fvct is paired, with ffvct.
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
        /// <summary>
        /// From fsln to fflrm the dates come in pairs whose second member adds another f, as in
        /// fsln and ffsln. Each date is independently nullable, and the class does not check their
        /// order.
        /// </summary>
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
        /// Hour and day counts are decimal?, so fractional values can be held, and nothing
        /// restricts their range.
        /// </summary>
        public decimal? horaslab { get; set; }
        public decimal? cantdiaslab { get; set; }
        public decimal? diasp { get; set; }
        public decimal? diass { get; set; }
        public decimal? diasr { get; set; }
        public decimal? diasc { get; set; }
        public decimal? diasl { get; set; }
        /// <summary>
        /// The v-prefixed decimal? amounts differ in casing from the other families, as vSalud here
        /// against bsalud and psalud above. Code that refers to these members by name must match
        /// the exact casing.
        /// </summary>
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
        public decimal? diasnov { get; set; }
        public decimal? vincapacidadeg { get; set; }
        public decimal? vincapacidadirp { get; set; }
        public decimal? vincapacidadlm { get; set; }
        public decimal? diassln { get; set; }
        public decimal? diasvac { get; set; }
        public decimal? diasige { get; set; }
        public decimal? diaslma { get; set; }
        public decimal? diasirp { get; set; }
        /// <summary>
        /// sln, vac, ige, lma and irp are strings that share stems with the diassln to diasirp
        /// counts and the f/ff date pairs above; the class keeps no link between them.
        /// </summary>
        public string? sln { get; set; }
        public string? vac { get; set; }
        public string? ige { get; set; }
        public string? lma { get; set; }
        public string? irp { get; set; }
        public decimal? vtsValor { get; set; }
        public decimal? vip { get; set; }
        public decimal? auxtrans { get; set; }
        public decimal? SMLV { get; set; }
        /// <summary>
        /// tipocontrato is int?, unlike the string codes used for most other classifications in
        /// this row.
        /// </summary>
        public int? tipocontrato { get; set; }
    }
}
