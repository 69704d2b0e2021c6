/*
 * Flat result row for a payroll item: contract, concept, amounts, base, days and hours,
 * fechaininov to fechafinnov dates, concept type and class, document Tipo and Numero, and the
 * concept name.
 */
using ERP.Entities.DTO.Payroll;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    public class ItnomiResult: BindableBase
    {
        public long id { get; set; }
        public int documentID { get; set; }
        public int? contratoID { get; set; }
        public string conceptoID { get; set; }
        /// <summary>
        /// valor is required, so it reads 0 when unset, while valor2 stays null.
        /// </summary>
        public decimal valor { get; set; }

        public decimal? valor2 { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword base serve as the property name.
        /// </summary>
        public decimal? @base { get; set; }
        public decimal? dias { get; set; }
        public decimal? horas { get; set; }
        public DateTime? fecha { get; set; }

        public DateTime FechaInicioPeriodonomi { get; set; }
        public DateTime? fechaininov { get; set; }
        public DateTime? fechafinnov { get; set; }
        public decimal? porcen { get; set; }
        public decimal? canthoraslab { get; set; }
        public decimal? cantdiaslab { get; set; }
        public string nominaID { get; set; }
        public int? empresaID { get; set; }

        public string tipocn { get; set; }
        public string clasecn { get; set; }

        public string subclasecn { get; set; }
        public string subtipodoc { get; set; }

        /// <summary>
        /// horasfiscal and diasfiscal are non-nullable and default to 0.
        /// </summary>
        public decimal horasfiscal { get; set; }
        public decimal diasfiscal { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        public string NombreConcepto { get; set; }

    }
}
