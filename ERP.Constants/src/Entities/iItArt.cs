/*
 * Declares a document line item bound to a document through documentID and documento and to an
 * article through articuloID and articulo. Most members are get/set, but cantidad and eight value
 * members (VrNetoTotal, VrNetoUnitario, VrPrecioTotalMasImptos, VrPrecioUnitMasImptos,
 * vrtotalBruto, vrtotalconiva, VrUnitBruto, vrunitsinconiva) have only getters, so the
 * implementing class supplies them and callers cannot assign them.
 */
namespace ERP.Constants.Entities
{
    public interface iitart
    {
        int id { get; set; }
        string detalle { get; set; }
        int documentID { get; set; }
        int areadatosID { get; set; }
        long articulobasevarianteID { get; set; }
        string articuloID { get; set; }
        string bodegaID { get; set; }
        /// <summary>
        /// Read-only through this interface, unlike cantidadpres and factorpres next to it.
        /// </summary>
        decimal cantidad { get; }
        decimal cantidadpres { get; set; }
        decimal? cantidadsugerida { get; set; }
        string ccostoID { get; set; }
        int empresaID { get; set; }
        bool? especial { get; set; }
        int factorpres { get; set; }
        long? inventdimID { get; set; }
        string listprecioID { get; set; }
        /// <summary>
        /// Nullable bool, so null is a third state besides true and false.
        /// </summary>
        bool? noaplicarpromos { get; set; }
        int orden { get; set; }
        int? ordenpadre { get; set; }
        decimal pdto { get; set; }
        decimal pdto1 { get; set; }
        decimal pdto2 { get; set; }
        decimal pdto3 { get; set; }
        decimal? pdtoe { get; set; }
        decimal peso { get; set; }
        decimal piva { get; set; }
        string presentacion { get; set; }
        string promosaplicadas { get; set; }
        string ref1 { get; set; }
        string ref2 { get; set; }
        string ref3 { get; set; }
        string tareterentaID { get; set; }
        /// <summary>
        /// tarivaID is a plain string key; no itariva property sits beside it.
        /// </summary>
        string tarivaID { get; set; }
        string terceroID1 { get; set; }
        int tipoit { get; set; }
        decimal vrcosto { get; set; }
        decimal vrcostototal { get; set; }
        decimal vrdto { get; set; }
        decimal? vrdtoglobal { get; set; }
        decimal vrico { get; set; }
        decimal vricouni { get; set; }
        decimal vriva { get; set; }
        decimal VrNetoTotal { get; }
        decimal VrNetoUnitario { get; }
        decimal vrprecio { get; set; }
        decimal VrPrecioTotalMasImptos { get; }
        decimal VrPrecioUnitMasImptos { get; }
        decimal vrreteiva { get; set; }
        decimal vrtotal { get; set; }
        decimal vrtotalBruto { get; }
        decimal vrtotalconiva { get; }
        /// <summary>
        /// The extranjero values are nullable, so a line may carry none.
        /// </summary>
        decimal? vrtotalextranjero { get; set; }
        decimal vrunit { get; set; }
        decimal VrUnitBruto { get; }
        decimal? vrunitextranjero { get; set; }
        decimal vrunitsinconiva { get; }
        decimal? vrvalor1 { get; set; }
        decimal? vrvalor2 { get; set; }
        decimal? vrvalor3 { get; set; }

        // Other relations

        iarticulo articulo { get; set; }
        idocumento documento { get; set; }
    }
}
