/*
 * Carries the data of one detail line of a document as plain settable properties, with no logic
 * and no validation attributes, and many of its money, quantity and identifier fields share names
 * with header fields of documento.
 */
namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 30/07/2023.
    /// Descripción: Clase Entidad de los datos detalle del documentos.
    /// </summary>
    public class Itart
    {
        #region Propiedades
        /// <summary>
        /// Identificador del detalle de los documentos.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Idenificador del docuemnto.
        /// </summary>
        public int documentID { get; set; }
        /// <summary>
        /// Orden del item en el documento.
        /// </summary>
        public int orden { get; set; }
        /// <summary>
        /// Identifies the article of the line; ItartBase marks its field of the same name as
        /// required.
        /// </summary>
        public string articuloID { get; set; }
        public string detalle { get; set; }
        public string presentacion { get; set; }
        public decimal cantidadpres { get; set; }
        public int factorpres { get; set; }
        public decimal cantidad { get; set; }
        public decimal peso { get; set; }
        public decimal vrcosto { get; set; }
        public decimal vrprecio { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrcostototal { get; set; }
        public decimal vriva { get; set; }
        public decimal piva { get; set; }
        public decimal vrico { get; set; }
        public decimal vricouni { get; set; }
        public decimal vrreteiva { get; set; }
        public decimal vrdto { get; set; }
        public decimal pdto { get; set; }
        public decimal pdto1 { get; set; }
        public decimal pdto2 { get; set; }
        public decimal pdto3 { get; set; }
        public decimal pdtoe { get; set; }
        public string terceroID1 { get; set; }
        public string ccostoID { get; set; }
        /// <summary>
        /// Same identifier name as in Articulo and CtasIngreDev, stored as text in all three.
        /// </summary>
        public string tarivaID { get; set; }
        public string bodegaID { get; set; }
        public decimal vrvalor1 { get; set; }
        public decimal vrvalor2 { get; set; }
        public string ref1 { get; set; }
        public string ref2 { get; set; }
        public string ref3 { get; set; }
        public bool otroscostos { get; set; }
        public string listprecioID { get; set; }
        /// <summary>
        /// Held as a string, unlike the decimal quantity fields around it, so it needs parsing
        /// before any arithmetic.
        /// </summary>
        public string cantidadsugerida { get; set; }
        public string ctasalidaID { get; set; }
        public decimal cantcruza { get; set; }
        public bool cruzado { get; set; }
        public bool especial { get; set; }
        public string promosaplicadas { get; set; }
        /// <summary>
        /// Indica si no se aplican promociones al item
        /// </summary>
        public bool noaplicarpromos { get; set; }
        public string productoID { get; set; }
        public decimal cajas { get; set; }
        public decimal undsueltas { get; set; }
        public decimal vrvalor3 { get; set; }
        public decimal vrunitextranjero { get; set; }
        public decimal vrtotalextranjero { get; set; }
        /// <summary>
        /// Text here, while documento and DocumentoBase hold areadatosID as int, so copying between
        /// them needs an explicit conversion.
        /// </summary>
        public string areadatosID { get; set; }
        public bool costerror { get; set; }
        public bool separado { get; set; }
        /// <summary>
        /// Plain int, so a line built without setting it carries 0.
        /// </summary>
        public int empresaID { get; set; }
        public decimal vrbono { get; set; }
        public decimal vrdtofin { get; set; }
        public long inventdimID { get; set; }
        public string tipoimpexogena { get; set; }
        public decimal cantidadoriginal { get; set; }
        public decimal limiteidaplicado { get; set; }
        public string articulobasevarianteID { get; set; }
        /// <summary>
        /// A short, the same type as documento.estado and EstadoDocumento.id, so values can be
        /// compared directly.
        /// </summary>
        public short estado { get; set; }
        public string estadohistorico { get; set; }
        public short estadoproceso { get; set; }
        public string datosextra { get; set; }
        /// <summary>
        /// A short matching the required tipoit of ItartBase; it defaults to 0 when not set.
        /// </summary>
        public short tipoit { get; set; }

        /// <summary>
        /// Nullable bool, so null, true and false are three distinct states.
        /// </summary>
        public bool? fechaestado { get; set; }

        /// <summary>
        /// Nullable like documento.despachodirecto, whereas Articulo.despachodirecto is a plain
        /// bool that defaults to false.
        /// </summary>
        public bool? despachodirecto { get; set; }

        #endregion
    }
}
