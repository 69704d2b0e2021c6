/*
 * Shared contract for an item record that documents use through iitart. It holds string codes,
 * weight and tax fields, and an int entidadderivada, beside four navigation properties typed by
 * other shared interfaces in this namespace. Code that works against the interface can read an
 * item without depending on the concrete entity class.
 */
namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar los items en los documentos (iitart).
    /// </summary>
    public interface iarticulo
    {
        string codigo { get; set; }
        string codigo2 { get; set; }
        string detalle { get; set; }
        string anexo { get; set; }
        /// <summary>
        /// Nullable, so an item can exist with no base record; articulobase is the matching
        /// navigation property typed as iarticulobase.
        /// </summary>
        long? articulobaseID { get; set; }
        bool cantpeso { get; set; }
        string ccostoID { get; set; }
        string color { get; set; }
        int entidadderivada { get; set; }
        decimal factorpeso { get; set; }
        bool facturarconpreciokit { get; set; }
        string grupoID { get; set; }
        decimal impoconsumo { get; set; }
        bool inactivo { get; set; }
        string lineaID { get; set; }
        string marcaID { get; set; }
        string nombrepres { get; set; }
        decimal peso { get; set; }
        string refprovee { get; set; }
        string tareterentaID { get; set; }
        string tarivaID { get; set; }
        string tipo { get; set; }

        // Propiedades de navegación.

        itarete tarete { get; set; }
        /// <summary>
        /// tariva and grupo are typed by shared interfaces and sit next to the string keys tarivaID
        /// and grupoID declared above.
        /// </summary>
        itariva tariva { get; set; }
        igrupo grupo { get; set; }
        iarticulobase articulobase { get; set; }
    }
}
