/*
 * Holds per-line extra data for a Cyrivik sales-order item: dispatch and delivery tracking, the
 * delivery address and contact, campaign and status causes, and points and money values for the
 * sale. The constructor stamps TipoId with this class's own TipoDatosExtra value.
 */
using ERP.Entities;
using System;

namespace ERP.Core.DatosExtra
{
    public class ItartPedidoVentaCyrivikDatosExtra : DatosExtra
    {
        public int Item { get; set; }
        /// <summary>
        /// Despachado is a plain flag, set on its own; nothing in this class derives it from
        /// FechaDespacho or NumeroGuia.
        /// </summary>
        public bool Despachado { get; set; }
        public string NumeroGuia { get; set; }
        /// <summary>
        /// The three dates are nullable, so null means that step has no date recorded.
        /// </summary>
        public DateTime? FechaDespacho { get; set; }
        public DateTime? FechaEntrega { get; set; }
        public DateTime? FechaRecibe { get; set; }
        public string Direccion { get; set; }
        /// <summary>
        /// IDDireccion is a non-nullable long, so it reads 0 when unset, unlike the nullable
        /// IDCaracteristica and IDCausalCosto.
        /// </summary>
        public long IDDireccion { get; set; }
        public string CodCiudad { get; set; }
        public string Ciudad { get; set; }
        public string TipoDirEntrega { get; set; }
        public int IDCampana { get; set; }
        public string Campana { get; set; }
        public int IDEstado { get; set; }
        public int IdCausalEstado { get; set; }
        public string CausalEstado { get; set; }
        public string CausalNvoEstado { get; set; }
        public string Caracteristica { get; set; }
        public int? IDCaracteristica { get; set; } ///ID CARACTERISTICA
        public int? IDCausalCosto { get; set; }
        /// <summary>
        /// Points are held as double, while the money and percentage values below are decimal.
        /// </summary>
        public double PuntosXUnidad { get; set; }
        public double PuntosRedimidos { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        public string Email { get; set; }
        public string Geocoordenadas { get; set; }
        public string NombreAgencia { get; set; }
        public string CodigoAgencia { get; set; }
        public string NumExternoRemisionFactura { get; set; }
        public string NumExternoRemision { get; set; }
        public DateTime? FechaFactura { get; set; }
        public string NomTransportador { get; set; }
        public string DocumentoPersonaRecibe { get; set; }
        public string NombrePersonaRecibe { get; set; }
        public string InformacionContactoEspecial { get; set; }
        public string DatosAdicAsociados { get; set; }
        public string DatosAdicCelular { get; set; }
        public string DatosAdicCorreo { get; set; }
        public decimal PorcPagoPuntos { get; set; }
        public decimal ValorVentaEnDinero { get; set; }
        public decimal ValorImpuesto_VentaEnDinero { get; set; }
        public decimal CostoUnitarioVenta { get; set; }
        public decimal VrIngresoPuntosMoneda { get; set; }
        public string Nit_TerceroPasivoPtos { get; set; }
        public int OrderAwardId { get; set; } ///OrderAwardId

        public ItartPedidoVentaCyrivikDatosExtra()
        {
            TipoId = TipoDatosExtra.ItartPedidoVentaCyrivikDatosExtra;
        }
    }
}
