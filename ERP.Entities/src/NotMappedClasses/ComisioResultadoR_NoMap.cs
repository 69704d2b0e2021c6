/*
 * Holds one row of commission justification results as settable properties with no logic, pairing
 * rule and seller identifiers and names with the amounts and percentages; every decimal field is
 * nullable so a row can leave unused figures empty.
 */
namespace ERP.Entities.NotMappedClasses
{
    /// <summary>
    /// Descripción: Clase para el manejo de los datos de justificacion de comisionesR
    /// Fecha: 04/07/2024
    /// </summary>
    public class ComisioResultadoR_NoMap
    {
        /// <summary>
        /// The only non-nullable number in the class, so it reads 0 when never set.
        /// </summary>
        public int reglaID {  get; set; }
        public string tercomiID { get; set; }
        public string tervendID { get; set; }
        public string nomtercomi { get; set; }
        public string tipocomision { get; set; }
        public string nomgrupregla { get; set; }
        public string nomregla { get; set; }
        public decimal? vrcomision { get; set; }
        public decimal? pcomi { get; set; }
        public decimal? prenta { get; set; }
        public decimal? vrventaempresa { get; set; }
        public decimal? vrmentaventaempresa { get; set; }
        public decimal? vrmetaventavend { get; set; }
        public decimal? vrventasvendedor { get; set; }
        public decimal? vrrecaudovend { get; set; }
        public decimal? vrcxcvendedor { get; set; }
        public decimal? precaudo { get; set; }
        public decimal? putilempresa { get; set; }
        public decimal? prentaempresa { get; set; }
        public decimal? vrventaempresagrupo { get; set; }
        public int? cantvendedoresgrupo { get; set; }
        /// <summary>
        /// The question mark only annotates nullability; the other string properties can hold null
        /// as well.
        /// </summary>
        public string? nomvendedor { get; set; }
        public decimal? pdto { get; set; }
        public decimal? vrrecaudototalempresa { get; set; }
        public decimal? valorfacturacontado { get; set; }
        public decimal? valorfacturacredito { get; set; }
    }
}
