/*
 * Holds one detail row of a route follow-up: seller and representative, time, document type and
 * number, client, amounts, and counters for visits, extra-route visits, orders, collections and
 * sales, plus subtotal, total and VAT fields with the suffixes PE, FV and RC.
 */
using System;

namespace ERP.Entities.Results
{
    public class VentappSeguimientoRutaDetalle_Result
    {
        public int empresaID { get; set; }

        public Nullable<int> Grupo { get; set; }

        public string origen { get; set; }

        /// <summary>
        /// extraruta and anulado are nullable bools, so null stays distinct from false.
        /// </summary>
        public Nullable<bool> extraruta { get; set; }

        public string Vendedor { get; set; }

        public string vendedorID { get; set; }

        public string repvendID { get; set; }

        public string nomrepvend { get; set; }

        public Nullable<DateTime> fechahora { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public Nullable<bool> anulado { get; set; }

        public string clienteID { get; set; }

        public string nomcliente { get; set; }

        public string clasedoc { get; set; }

        public Nullable<decimal> vrsubtotal { get; set; }

        public Nullable<decimal> vriva { get; set; }

        public Nullable<decimal> vrtotal { get; set; }

        /// <summary>
        /// VisitasProgramadas is nullable, but the visit and count totals after it are plain
        /// decimals that read 0 when unset; the summary row type makes all of them nullable.
        /// </summary>
        public Nullable<decimal> VisitasProgramadas { get; set; }

        public decimal VisitasCumplidas { get; set; }

        public decimal ExtraRutas { get; set; }

        public decimal CantidadPedidosRealizados { get; set; }

        public decimal CantidadRecaudosRealizados { get; set; }

        public decimal CantidadVentasRealizadas { get; set; }

        public decimal VisitasEfectivas { get; set; }

        public decimal ExtraRutasEfectivas { get; set; }

        public Nullable<decimal> VrSubTotalPE { get; set; }

        public Nullable<decimal> VrSubTotalFV { get; set; }

        public Nullable<decimal> VrTotalRC { get; set; }

        public Nullable<decimal> VrTotalPE { get; set; }

        public Nullable<decimal> VrTotalFV { get; set; }

        public Nullable<decimal> VrIvaPE { get; set; }

        public Nullable<decimal> VrIvaFV { get; set; }
    }
}
