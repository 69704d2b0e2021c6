/*
 * Holds one payroll document together with its related-document, company-location and resolution
 * fields, plus nested employee, period, worker and line-item results. The constructor creates only
 * the line-item list, so ItEstadoFEResults, PayRollWorkerForElectronicPayRollResults and every
 * nested object start as null. ProcessException lets a failure be stored on the row itself. Two
 * small classes describe a predecessor document, one for replacement and one for deletion, and the
 * main row holds at most one of each through a single property.
 */
using Fennetix.Common.Core;
using ERP.Entities.Results.BillingElectronic;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results.Payroll
{
    public class DocumentForElectronicPayRollResult : BindableUI
    {
        /// <summary>
        /// Starting with an empty list lets callers enumerate ItnomiForElectronicPayRollResults
        /// without a null check; the other collections get no such default.
        /// </summary>
        public DocumentForElectronicPayRollResult()
        {
            ItnomiForElectronicPayRollResults = new List<ItnomiForElectronicPayRollResult>();
        }

        public bool Seleccionado { get; set; }
        public int Id { get; set; }
        public int PeriodoNominaId { get; set; }
        public DateTime FechaIni { get; set; }
        public DateTime FechaFin { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        public DateTime Fecha { get; set; }
        public string Cufe { get; set; }

        /// <summary>
        /// This DocRela1 group describes one related document: its number, Cufe, date, class,
        /// resolution range and key, and whether it is electronic.
        /// </summary>
        public DateTime? LogFeCreoDocumento { get; set; }
        public int? DocRela1ID { get; set; }
        public string DocRela1Num { get; set; }
        public string DocRela1Cufe { get; set; }
        public DateTime? DocRela1Fecha { get; set; }
        public string DocRela1ClaseDoc { get; set; }
        public DateTime? DocRela1FechaResolDesde { get; set; }
        public DateTime? DocRela1FechaResolHasta { get; set; }
        public string DocRela1TipodocResol { get; set; }
        public string DocRela1ClaveTecResol { get; set; }
        public bool? DocRela1EsElectronica { get; set; }
        public string DocRela1NumResolDesde { get; set; }
        public string DocRela1NumResolHasta { get; set; }

        public string EmpresaCodPais { get; set; }
        public string EmpresaCodDpto { get; set; }
        public string EmpresaCodCiudad { get; set; }
        public string EmpresaNomCiudad { get; set; }
        public string EmpresaNomDpto { get; set; }
        public decimal VrTotal { get; set; }
        public decimal VrTotalExtranjero { get; set; }
        public string ClaseDoc { get; set; }
        public string SubTipodoc { get; set; }
        public decimal VrSubtotal { get; set; }
        public string Observac { get; set; }
        public string Encabezado { get; set; }
        public string PieDePagina { get; set; }

        /// <summary>
        /// Resolution data of this document itself, mirroring the DocRela1 resolution fields above.
        /// </summary>
        public string TipodocPrefijResol { get; set; }
        public string TipodocResol { get; set; }
        public DateTime? FechaResolDesde { get; set; }
        public DateTime? FechaResolHasta { get; set; }
        public string NumResolDesde { get; set; }
        public string NumResolHasta { get; set; }
        public string ClaveTecResol { get; set; }

        public bool TipodocContingenciaFE { get; set; }
        public decimal? TasaCambioF { get; set; }
        public bool? TerceroUsaFacturaElectronica { get; set; }
        public Int16? TerceroTipoNotificacionFacturaElectronica { get; set; }
        public int? DocNomiContratoID { get; set; }

        public EmployedForElectronicPayRollResult EmployedForElectronicPayRollResult { get; set; }
        public PayRollPeriodForElectronicPayRollResult PayRollPeriodForElectronicPayRollResult { get; set; }
        
        /// <summary>
        /// Stores an exception for this document; it is null unless something assigns it.
        /// </summary>
        public Exception ProcessException { get; set; }
        public List<ItEstadoFEResult> ItEstadoFEResults { get; set; }
        /// <summary>
        /// Declared as IEnumerable but filled with a List by the constructor; assigning any other
        /// sequence replaces that list.
        /// </summary>
        public IEnumerable<ItnomiForElectronicPayRollResult> ItnomiForElectronicPayRollResults { get; set; }
        public IEnumerable<PayRollWorkerForElectronicPayRollResult> PayRollWorkerForElectronicPayRollResults { get; set; }

        public ReplacingPredecessorForElectronicPayRoll ReplacingPredecessorForElectronicPayRoll { get; set; }
        public DeletePredecessorForElectronicPayRoll DeletePredecessorForElectronicPayRoll { get; set; }
    }

    public class ReplacingPredecessorForElectronicPayRoll
    {
        public string NumeroPred { get; set; }
        public string CUNEPred { get; set; }
        /// <summary>
        /// A non-nullable DateTime here, while the deletion class below stores FechaGenPred as a
        /// string.
        /// </summary>
        public DateTime FechaGenPred { get; set; }
    }

    public class DeletePredecessorForElectronicPayRoll
    {
        public string NumeroPred { get; set; }
        public string CUNEPred { get; set; }
        public string FechaGenPred { get; set; }
        public string Prefijo { get; set; }
        /// <summary>
        /// A decimal rather than an int, so it keeps whatever value and precision the producer
        /// assigns.
        /// </summary>
        public decimal Consecutivo { get; set; }
        public int MunicipioCiudad { get; set; }
    }
}
