using System.ComponentModel.DataAnnotations;

namespace ERP.Integration.Dtos
{
    /// <summary>
    /// A state or region (dpto) as integrations exchange it; the fields carry the names of the
    /// table's columns.
    /// </summary>
    public class StateRegion
    {
        [Required, StringLength(5)]
        public string Codigo { get; set; }

        [Required, StringLength(50)]
        public string Nombre { get; set; }

        [Required, StringLength(3)]
        public string PaisID { get; set; }
    }
}
