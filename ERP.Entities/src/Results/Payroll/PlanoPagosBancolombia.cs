/*
 * Header of a payment file with payer, date, count, total and account fields. It owns a list of
 * detail rows that starts empty through the property initializer.
 */
using System.Collections.Generic;

namespace ERP.Entities.Results.Payroll
{
    public class PlanoPagosBancolombia
    {
        public int TipoRegistro { get; set; }
        public string IdPagador { get; set; }
        public string Aplicacion { get; set; }
        public string Filler { get; set; }
        public string ClaseTransaccion { get; set; }
        public string Descripcion { get; set; }
        public string FechaTransmision { get; set; }
        public string SecuenciaDia { get; set; }
        public string FechaAplicacionTransacciones { get; set; }
        /// <summary>
        /// An int set by the producer and not computed from the size of the detail list. SumDebitos
        /// and SumCreditos are likewise strings filled in by the producer.
        /// </summary>
        public int NumeroRegistros { get; set; }
        public string SumDebitos { get; set; }
        public string SumCreditos { get; set; }
        public string NumeroCuentaClientePagador { get; set; }
        public string TipoCuentaClientePagador { get; set; }
        public string Filler2 { get; set; }

        public List<AuxPlanoBancolombiaDetalleResult> AuxPlanoBancolombiaDetalleResults { get; set; } = new List<AuxPlanoBancolombiaDetalleResult>();
    }
}
