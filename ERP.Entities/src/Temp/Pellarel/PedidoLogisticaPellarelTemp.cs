/*
 * Holds one flat row with one property per value, mixing identifiers, names, points figures,
 * catalogue and campaign fields and address data, with no logic.
 */
namespace ERP.Entities.Temp.Pellarel
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class PedidoLogisticaPellarelTemp
    {
        /// <summary>
        /// The numeric fields are plain ints with no nullable markers, so any value not supplied
        /// simply stays 0.
        /// </summary>
        public int IDPedido { get; set; }
        public int Item { get; set; }
        public int numero { get; set; }
        public int numexterno { get; set; }
        /// <summary>
        /// Fecha is a string, so no date parsing or validation happens here; converting it is left
        /// to the consumer.
        /// </summary>
        public string Fecha { get; set; }
        public int IDCuenta { get; set; }
        public string TipoDocTercero { get; set; }
        public string terceroID1 { get; set; }
        public string NombrePersonaReclama { get; set; }
        public string CodExterno { get; set; }
        public string TipoDocEstablecimiento { get; set; }
        public string NumeroIDEstablecimiento { get; set; }
        public string NombreEstablecimiento { get; set; }
        public string IdentifAutorizadoARecibir { get; set; }
        public string NombresAutorizadoARecibir { get; set; }
        public string CodEstadoPedido { get; set; }
        /// <summary>
        /// PuntosRedimidos, Cantidad and PuntosXUnidad are stored separately; nothing here checks
        /// that one equals the product of the others.
        /// </summary>
        public int PuntosRedimidos { get; set; }
        public int IDPrograma { get; set; }
        public string Programa { get; set; }
        public int IdPunto { get; set; }
        public string Punto { get; set; }
        public string Observac { get; set; }
        public string Detalles { get; set; }
        public int Cantidad { get; set; }
        public string Estado { get; set; }
        public int IDPremio { get; set; }
        public string Nombre { get; set; }
        public int IDCaracteristica { get; set; }
        public int IDCatalogo { get; set; }
        public string NombreCatalogo { get; set; }
        public int Idcampana { get; set; }
        public string Campana { get; set; }
        public int PuntosXUnidad { get; set; }
        public int IDCausalEstado { get; set; }
        public string CausalEstado { get; set; }
        public string Detalle { get; set; }
        public int IdDireccion { get; set; }
        public string Origen { get; set; }
        public string CodigoAgencia { get; set; }
        public string NombreAgencia { get; set; }
        /// <summary>
        /// ValorPunto is a double rather than a decimal, so its values can carry binary rounding.
        /// </summary>
        public double ValorPunto { get; set; }
        public string Moneda { get; set; }
        public string CodMoneda { get; set; }
        public string Caracteristica { get; set; }
        public string Pais { get; set; }
        public string IDPais { get; set; }
        /// <summary>
        /// CodCiudad is an int while IDPais is a string, so the two codes are compared and
        /// formatted differently.
        /// </summary>
        public int CodCiudad { get; set; }
        public string Ciudad { get; set; }
        public string Departamento { get; set; }
        public string Direccion { get; set; }
        public string Barrio { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        /// <summary>
        /// CoordenadaX and CoordenadaY are strings, so no numeric range or format is enforced.
        /// </summary>
        public string CoordenadaX { get; set; }
        public string CoordenadaY { get; set; }
        public string TipoDirEntrega { get; set; }
        public string ArticuloID { get; set; }
        public string Email { get; set; }
        public string InformacionContactoEspecial { get; set; }
        public string DatosAdicAsociados { get; set; }
    }
}
