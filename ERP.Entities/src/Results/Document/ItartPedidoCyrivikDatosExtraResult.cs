/*
 * Holds a long list of per-line values next to a reference to a PedidoCyrivikDatosExtraResult.
 * Only PorcPagoDinero is computed; every other member is a plain auto-property. The split between
 * PorcPagoPuntos and PorcPagoDinero rests on PorcPagoPuntos alone. Whoever fills it must keep it
 * as a fraction between zero and one for the derived value to stay in that range.
 */
namespace ERP.Entities.Results.Document
{
    public class ItartPedidoCyrivikDatosExtraResult
    {
        /// <summary>
        /// This class has no constructor and never creates this object, so it stays null until a
        /// caller assigns one.
        /// </summary>
        public PedidoCyrivikDatosExtraResult PedidoCyrivikDatosExtraResult { get; set; }
        public int Item { get; set; }
        public bool Despachado { get; set; }
        public string NumeroGuia { get; set; }
        public DateTime? FechaDespacho { get; set; }
        public DateTime? FechaEntrega { get; set; }
        public DateTime? FechaRecibe { get; set; }
        public string Direccion { get; set; }
        /// <summary>
        /// IDDireccion is a long, unlike the int identifiers around it, so do not narrow it when
        /// copying.
        /// </summary>
        public long IDDireccion { get; set; }
        public string CodCiudad { get; set; }
        public string Ciudad { get; set; }
        public string TipoDirEntrega { get; set; }
        public int IDCampana { get; set; }
        public string Campana { get; set; }
        public int IDEstado { get; set; }
        /// <summary>
        /// IdCausalEstado and IDEstado are required ints that read 0 when unset, while
        /// IDCaracteristica and IDCausalCosto are nullable.
        /// </summary>
        public int IdCausalEstado { get; set; }
        public string CausalEstado { get; set; }
        public string CausalNvoEstado { get; set; }
        public string Caracteristica { get; set; }
        public int? IDCaracteristica { get; set; }
        public int? IDCausalCosto { get; set; }
        /// <summary>
        /// Points per unit and redeemed points are decimal here but double? in
        /// PedidoCyrivikDatosExtraResult; convert explicitly when moving values between them.
        /// </summary>
        public decimal PuntosXUnidad { get; set; }
        public decimal PuntosRedimidos { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        public string Email { get; set; }
        public string Geocoordenadas { get; set; }
        public string NombreAgencia { get; set; }
        public string CodigoAgencia { get; set; }
        public int? OrdenCompraID { get; set; }
        public string TipoNumOrdenCompra { get; set; }
        public DateTime? FechaOrdenCompra { get; set; }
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
        /// <summary>
        /// Computed as one minus PorcPagoPuntos with no clamping: 0.3 gives 0.7, 0 gives 1, and
        /// 1.25 would give -0.25. It has no setter, so change PorcPagoPuntos instead. No
        /// notification is raised when it changes.
        /// </summary>
        public decimal PorcPagoDinero { get { return decimal.One - PorcPagoPuntos; } }
        public decimal ValorVentaEnDinero { get; set; }
        public decimal ValorImpuesto_VentaEnDinero { get; set; }
        public decimal CostoUnitarioVenta { get; set; }
        public decimal VrIngresoPuntosMoneda { get; set; }
        public decimal VrCostoTotal { get; set; }
        public decimal PorceDistribFact { get; set; }
        public string Nit_Tercero { get; set; }
        public string Nombre_TerceroPasivoPuntos { get; set; }
        public bool Facturable { get; set; }
    }
}
