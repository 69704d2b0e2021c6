using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 26/07/2023.
    /// Descripción: Clase Entidad de datos Marca.
    /// </summary>
    public class Marca 
    {
        /// <summary>
        /// Identificador de la marca.
        /// </summary>
        [Required]
        [MaxLength(8)]
        public string codigo { get; set; }

        /// <summary>
        /// Nombre de la marca.
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string nombre { get; set; }

        /// <summary>
        /// Identificador de la marca padre.
        /// </summary>
        [DefaultValue(null)]
        [MaxLength(8)]
        public string marcapadreID { get; set; }

        /// <summary>
        /// Observación de la marca.
        /// </summary>
        [DefaultValue(null)]
        public string observacion { get; set; }
    }
}
