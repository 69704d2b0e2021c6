using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 27/07/2023.
    /// Descripción: Clase Entidad de los datos de Lineas de articulos.
    /// </summary>
    public class Linea 
    {
        /// <summary>
        /// Código de la linea del articulo.
        /// </summary>
        [Required]
        [DefaultValue(3)]
        public string codigo { get; set; }

        /// <summary>
        /// Nombre de la linea del articulo.
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string nombre { get; set; }
    }
}
