/*
 * Gives one item line a wide, flat shape that combines its own values with values about its
 * document, such as ClaseDoc, TipoDocumento, NumeroDocumento and FechaDocumento. It also carries
 * values about that document's tercero, such as NomTerceroDoc, DireccionTerceroDoc and the
 * telephone fields. Most numeric values are nullable, so code reading them has to decide what a
 * missing value means before doing arithmetic. It derives from BindableUI but declares only
 * auto-properties, so it adds no notification of its own. The nested ArticuloPesoVolumen is a
 * reference that stays null unless assigned.
 */
using Fennetix.Common.Core;
using ERP.Entities.Results.Article;

namespace ERP.Entities.Results.Document
{
    public class ItartGeneralResult : BindableUI
    {
        public int id { get; set; }
        /// <summary>
        /// documentID and areadatosID are strings here, while other result classes in this
        /// namespace hold documentID and areadatosID as int, so values must be converted when
        /// copying between them.
        /// </summary>
        public string documentID { get; set; }
        public int orden { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string detalle { get; set; }
        public string presentacion { get; set; }
        public decimal? cantidadpres { get; set; }
        public int? factorpres { get; set; }
        public decimal? peso { get; set; }
        public decimal? cantidad { get; set; }
        public decimal? vrcosto { get; set; }
        public decimal? vrprecio { get; set; }
        public decimal? vrunit { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? vriva { get; set; }
        public decimal? piva { get; set; }
        public decimal? vrico { get; set; }
        public decimal? vricouni { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? pdto { get; set; }
        public decimal? pdto1 { get; set; }
        public decimal? pdto2 { get; set; }
        public decimal? pdto3 { get; set; }
        public decimal? pdtoe { get; set; }
        public string terceroID1 { get; set; }
        public string ccostoID { get; set; }
        public string tarivaID { get; set; }
        public string bodegaID { get; set; }
        public string ref1 { get; set; }
        public string ref2 { get; set; }
        public string ref3 { get; set; }
        public bool? otroscostos { get; set; }
        public string listprecioID { get; set; }
        public decimal? cantidadsugerida { get; set; }
        public string ctasalidaID { get; set; }
        public decimal? cantcruza { get; set; }
        public bool? cruzado { get; set; }
        public bool? especial { get; set; }
        public string promosaplicadas { get; set; }
        public bool? noaplicarpromos { get; set; }
        public string productoID { get; set; }
        public int? cajas { get; set; }
        public decimal? undsueltas { get; set; }
        public decimal? vrvalor3 { get; set; }
        public string areadatosID { get; set; }
        public short? costerror { get; set; }
        public decimal? vrunitextranjero { get; set; }
        public decimal? vrtotalextranjero { get; set; }
        public int? ordenpadre { get; set; }
        public bool? despachodirecto { get; set; }
        /// <summary>
        /// estado is a non-nullable short, and its display text is kept separately in NomEstado;
        /// nothing here keeps the two consistent.
        /// </summary>
        public short estado { get; set; }
        public string NomEstado { get; set; }
        public bool? Separado { get; set; }
        public string DatosExtra { get; set; }
        public int? ItPedRelaDocCediItOrdCompraID { get; set; }
        public int? itartrID { get; set; }
        public string ClaseDoc { get; set; }
        public string TipoDocumento { get; set; }
        public string NumeroDocumento { get; set; }
        /// <summary>
        /// FechaDocumento is required, while FechaRecibe, LogFeCreoDocumento and FechaEstado are
        /// nullable and stay null when unset.
        /// </summary>
        public DateTime FechaDocumento { get; set; }
        public DateTime? FechaRecibe { get; set; }
        public DateTime? LogFeCreoDocumento { get; set; }
        public string NumExternoDocumento { get; set; }
        public bool AnuladoDocumento { get; set; }
        public string DatosExtraDoc { get; set; }
        public string NomTerceroDoc { get; set; }
        public string DireccionTerceroDoc { get; set; }
        public string TelefonoTerceroDoc { get; set; }
        public string MovilTerceroDoc { get; set; }
        public string CiudadIDTerceroDoc { get; set; }
        public string NomCiudadTerceroDoc { get; set; }
        public DateTime? FechaEstado { get; set; }
        public decimal? cantidadrecibe { get; set; }
        public int empresaID { get; set; }
        public ArticuloPesoVolumenResult ArticuloPesoVolumen { get; set; }
        public decimal? VrValor1 { get; set; }
        /// <summary>
        /// vribuaicui is the only non-nullable decimal in the class, so it reads 0 when never
        /// assigned instead of null.
        /// </summary>
        public decimal vribuaicui { get; set; }
    }
}
