using System.ComponentModel.DataAnnotations;

namespace ERP.Integration.Dtos
{
    /// <summary>
    /// A city (ciudad) as integrations exchange it; the fields carry the names of the table's columns.
    /// </summary>
    public class City
    {
        [Required, StringLength(8)]
        public string Codigo { get; set; }

        [Required, StringLength(50)]
        public string Nombre { get; set; }

        [StringLength(5)]
        public string DptoID { get; set; }
    }
}
