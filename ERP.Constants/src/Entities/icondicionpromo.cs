/*
 * Shared contract for one promotion condition row. It mixes targets held as string keys, such as
 * client, city, department, seller, payment form and document type, with numeric limits and
 * amounts and a set of boolean switches. Two navigation properties link the row to an iarticulo
 * and an ipromocion.
 */
namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar las condiciones de promociones (icondicionpromo).
    /// </summary>
    public interface icondicionpromo
    {
        int antiguedadcli { get; set; }
        /// <summary>
        /// A non-nullable long, so unlike a nullable key it always holds a number, even when the
        /// condition names no item variant.
        /// </summary>
        long articulobasevarianteID { get; set; }
        string articuloID { get; set; }
        bool bonificararticulousado { get; set; }
        bool bonificarespeciecomodto { get; set; }
        string ciudadID { get; set; }
        string clienteID { get; set; }
        bool cumpleanoscli { get; set; }
        bool descuentoabsoluto { get; set; }
        string dptoID { get; set; }
        bool dtocomovalor { get; set; }
        bool empleados { get; set; }
        bool excluir { get; set; }
        bool exigirtodos { get; set; }
        string fpagoID { get; set; }
        string grupoterID { get; set; }
        int id { get; set; }
        int limitecada { get; set; }
        int limitecadainf { get ; set ; }
        decimal montocant { get; set; }
        bool montomayoi { get; set; }
        decimal montovalor { get; set; }
        int orden { get; set; }
        bool paraembalaje { get; set; }
        /// <summary>
        /// An int, the same type as promocionID in iartspromo, so conditions and promotion items
        /// can both be matched to one promotion by this value.
        /// </summary>
        int promocionID { get; set; }
        bool soloartspromo { get; set; }
        bool tarjetahabientes { get; set; }
        string tipodocgrupoID { get; set; }
        string tipodocID { get; set; }
        string vendedorID { get; set; }
        decimal vrveneficio { get; set; }

        //Propiedades de navegación
        iarticulo articulo { get; set; }
        ipromocion promocion { get; set; }
    }
}
