using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 27/07/2023.
    /// Descripción: Clase Entidad de los datos de Lista de Precio.
    /// </summary>
    public class ListaPrecio 
    {
        /// <summary>
        /// Código de la lista precio.
        /// </summary>
        [Required]
        [MaxLength(6)]
        public string codigo { get; set; }

        /// <summary>
        /// Nombre de la lista de precio.
        /// </summary>
        [Required]
        [MaxLength(80)]
        public string nombre { get; set; }

        /// <summary>
        /// Inactiva la lista de precio,
        /// </summary>
        [Required]
        [DefaultValue(false)]
        public bool inactivo { get; set; }


        /// <summary>
        /// Identificador del área de datos. 
        /// </summary>
        [Required]
        [DefaultValue(0)]
        public int areadatosID { get; set; }
    }
}
