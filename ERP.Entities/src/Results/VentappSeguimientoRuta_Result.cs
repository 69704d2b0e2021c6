/*
 * Holds one summary row of route follow-up for a seller: the same identity and document fields as
 * the detail row, plus counts of programmed, completed, effective, extra-route and GPS-off visits,
 * orders, collections, sales and other movements, and amounts split by the PE, FV and RC suffixes
 * and by extra-route. Every value-type member except empresaID is nullable, so an aggregate with
 * nothing behind it can hold null instead of zero.
 */
using System;

namespace ERP.Entities.Results
{
    public class VentappSeguimientoRuta_Result
    {
        public int empresaID { get; set; }

        public Nullable<int> Grupo { get; set; }

        public string origen { get; set; }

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
        /// Visit counts are decimals, not ints, and nothing here enforces that
        /// VisitasRealizadasProgramadas plus VisitasProgramadasNoRealizadas equals
        /// VisitasProgramadas.
        /// </summary>
        public Nullable<decimal> VisitasProgramadas { get; set; }

        public Nullable<decimal> VisitasCumplidas { get; set; }

        public Nullable<decimal> ExtraRutas { get; set; }

        public Nullable<decimal> CantidadPedidosRealizados { get; set; }

        public Nullable<decimal> CantidadRecaudosRealizados { get; set; }

        public Nullable<decimal> CantidadVentasRealizadas { get; set; }

        public Nullable<decimal> VisitasEfectivas { get; set; }

        public Nullable<decimal> ExtraRutasEfectivas { get; set; }

        public Nullable<decimal> VisitasRealizadas { get; set; }

        public Nullable<decimal> VisitasRealizadasProgramadas { get; set; }

        public Nullable<decimal> VisitasProgramadasNoRealizadas { get; set; }

        /// <summary>
        /// This is a separate stored count, not derived from the other visit counts.
        /// </summary>
        public Nullable<decimal> VisitasProgramadasRealizadasConGPSApagado { get; set; }

        public Nullable<decimal> VrSubTotalPE { get; set; }

        public Nullable<decimal> VrSubTotalFV { get; set; }

        public Nullable<decimal> VrTotalRC { get; set; }

        public Nullable<decimal> VrTotalPE { get; set; }

        public Nullable<decimal> VrTotalFV { get; set; }

        public Nullable<decimal> VrIvaPE { get; set; }

        public Nullable<decimal> VrIvaFV { get; set; }

        /// <summary>
        /// VisitasRealizadasNoProgramadas sits apart from ExtraRutas; the class does not relate the
        /// two.
        /// </summary>
        public Nullable<decimal> VisitasRealizadasNoProgramadas { get; set; }

        public Nullable<decimal> CantidadPedidosRealizadosExtraRuta { get; set; }

        public Nullable<decimal> CantidadRecaudosRealizadosExtraRuta { get; set; }

        public Nullable<decimal> CantidadVentasRealizadasExtraRuta { get; set; }

        public Nullable<decimal> CantidadOtrosRealizadasExtraRuta { get; set; }

        /// <summary>
        /// vrPedidos, vrVentas and vrRecaudos are stored alongside the per-suffix totals and are
        /// not computed from them.
        /// </summary>
        public Nullable<decimal> vrPedidos { get; set; }

        public Nullable<decimal> vrVentas { get; set; }

        public Nullable<decimal> vrRecaudos { get; set; }

        public Nullable<decimal> VrIvaExtraRutaPE { get; set; }

        public Nullable<decimal> VrTotalExtraRutaPE { get; set; }

        public Nullable<decimal> VrSubTotalExtraRutaPE { get; set; }

        public Nullable<decimal> VrIvaExtraRutaFV { get; set; }

        public Nullable<decimal> VrTotalExtraRutaFV { get; set; }

        public Nullable<decimal> VrSubTotalExtraRutaFV { get; set; }

        /// <summary>
        /// Extra-route RC has only a total, as does VrTotalRC; the RC group has no subtotal or VAT
        /// field, unlike PE and FV.
        /// </summary>
        public Nullable<decimal> VrTotalExtraRutaRC { get; set; }

        public Nullable<decimal> VrIvaExtraRutaOtros { get; set; }

        /// <summary>
        /// The Otros total and subtotal are named VrTotalExtraOtros and VrSubTotalExtraOtros,
        /// without the Ruta part that VrIvaExtraRutaOtros carries; binding by name must use these
        /// exact spellings.
        /// </summary>
        public Nullable<decimal> VrTotalExtraOtros { get; set; }

        public Nullable<decimal> VrSubTotalExtraOtros { get; set; }

        public Nullable<decimal> OtrosMovimientos { get; set; }
    }
}
