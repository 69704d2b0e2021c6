using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.NotMappedClasses
{
    /// <summary>
    /// Descripción: Clase para el manejo  de objetos NotMapped de la clase pediprovdet
    /// Fecha: 25/11/2024
    /// </summary>
    [NotMapped]
    public class pediprovdet_NoMap : pediprovdet
    {
        /// <summary>
        /// Display-only names added to the supplier order line; the class is marked NotMapped, so
        /// they are not persisted with it.
        /// </summary>
        public string? nomarticulo { get; set; }
        public string? nommarca { get; set; }
    }
}
