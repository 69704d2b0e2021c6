/*
 * Aggregates one document's header data: identity (Id, Tipo, Numero, Fecha), DocRela1 fields,
 * Tercero fields, Tipodoc flags and totals, plus child collections of item rows, payment rows, tax
 * results and itcontab records. The constructor creates ImptoTarResult and three of the
 * collections but leaves ItImptoReteResults null. The item rows are DocumentContabItartResult
 * instances, and each carries its own accounts and values.
 */
using ERP.Entities.Results.Taxes;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results.Document
{
    public class DocumentContabResult
    {
        /// <summary>
        /// Itcontabsauto is built as a List so callers can Add to it directly; the other
        /// collections are exposed as IEnumerable over HashSets.
        /// </summary>
        public DocumentContabResult()
        {
            // ImptoTarResult is a single DocumentImptoTareteResult created here, separate from the
            // ItImptoReteResults collection of the same type.
            ImptoTarResult = new DocumentImptoTareteResult();
            ItartsForContabResults = new HashSet<DocumentContabItartResult>();
            ItFpagoInfoResults = new HashSet<ItFpagoInfoResult>();
            Itcontabsauto = new List<itcontab>();
        }
        public int Id { get; set; }

        public string Tipo { get; set; }


        public string Numero { get; set; }


        /// <summary>
        /// Fecha is non-nullable, while LogFeCreo is DateTime? and may be null.
        /// </summary>
        public DateTime Fecha { get; set; }

        public short Estado { get; set; }

        public short EstadoFactuProg { get; set; }

        /// <summary>
        /// DocRela1ID is nullable, but DocRela1EsSaldoinicial is a plain bool that reads false when
        /// nothing is assigned.
        /// </summary>
        public int? DocRela1ID { get; set; }

        public bool DocRela1EsSaldoinicial { get; set; }

        public string DocRela1ClaseDoc { get; set; }

        public string DocRela1Tipo { get; set; }

        public string TerceroID1 { get; set; }

        public string TerceroID1DigVer { get; set; }


        public string TerceroClaseID { get; set; }

        public string TerceroDatoExtra { get; set; }

        public string NomTercero { get; set; }

        public string TerceroEmail { get; set; }

        public string PrimerApeTercero { get; set; }

        public string SegundoApeTercero { get; set; }

        public string Tercero1PadreID { get; set; }


        public string Tercero2ID { get; set; }

        /// <summary>
        /// VrTotal and the other Vr amounts here are non-nullable decimals that read 0 when unset,
        /// unlike the nullable amounts in ComprobantesResult.
        /// </summary>
        public decimal VrTotal { get; set; }


        public decimal VrFletes { get; set; }

        public decimal VrReteI { get; set; }

        public decimal Preteiva { get; set; }


        public decimal Preteica { get; set; }

        public bool Imputado { get; set; }

        public int TipoContabilizacion { get; set; }

        public string CcostoID { get; set; }

        public string ConceptoID { get; set; }

        public string NombreConcepto { get; set; }

        public string ClaseDoc { get; set; }

        public string SubTipoDoc { get; set; }

        public bool TipodocInvePerio { get; set; }

        public bool EmpresaInveperio { get; set; }

        public string TipodocCcostoID { get; set; }


        public bool TipodocPreconiva { get; set; }

        public bool TipoDocIvaConsumo { get; set; }

        public decimal VrSubtotal { get; set; }


        public decimal VrDtoGlobal { get; set; }

        public decimal VrIngresoRedePunto { get; set; }

        public decimal VrBono { get; set; }


        public int Bolsas { get; set; }

        public DocumentImptoTareteResult ImptoTarResult { get; set; }

        public string BodegaOriID { get; set; }

        public string BodegaDestID { get; set; }


        public int AreadatosID { get; set; }

        public int AreadatosEmpresaID { get; set; }


        public string Observac { get; set; }


        public string EstadoFludoc { get; set; }

        public bool TipodocAplicaTasaCambio { get; set; }

        public bool TipodocAplicaIvaAsumido { get; set; }

        public bool TipodocReteFuenteAsumida { get; set; }


        public string DatosExtra { get; set; }

        public DateTime? LogFeCreo { get; set; }

        public int? ProgramaID { get; set; }


        public string ProgramaCcostoID { get; set; }

        public string TerceroNombre2 { get; set; }

        public string TerceroNomCiudad { get; set; }

        public string TerceroNomDpto { get; set; }

        public string TerceroCodDpto { get; set; }

        public string TerceroCodCiudad { get; set; }

        public string TerceroDireccion { get; set; }

        public string TerceroTelefono { get; set; }

        /// <summary>
        /// TerceroPerjuridic is bool? here but a plain bool in DocumentElectronicBillingResult, so
        /// copying between the two needs a choice for null.
        /// </summary>
        public bool? TerceroPerjuridic { get; set; }

        public string TerceroRegimen { get; set; }

        public string TipodocPrefijResol { get; set; }

        public string TipodocResol { get; set; }

        /// <summary>
        /// TasaCambioF is decimal?, so null stays distinct from 0.
        /// </summary>
        public decimal? TasaCambioF { get; set; }

        public bool? TerceroUsaFacturaElectronica { get; set; }

        public short? TerceroTipoNotificacionFacturaElectronica { get; set; }

        public bool EsFacturaObsequio { get; set; }


        public bool? TerRegimenSimpleTributacion { get; set; }

        public decimal VrIbuaIcui { get; set; }

        public IEnumerable<DocumentContabItartResult> ItartsForContabResults { get; set; }

        public IEnumerable<ItFpagoInfoResult> ItFpagoInfoResults { get; set; }

        /// <summary>
        /// The constructor does not initialize this, so it is null until assigned; check it before
        /// enumerating.
        /// </summary>
        public IEnumerable<DocumentImptoTareteResult> ItImptoReteResults { get; set; }

        public List<itcontab> Itcontabsauto { get; set; }
    }
}
