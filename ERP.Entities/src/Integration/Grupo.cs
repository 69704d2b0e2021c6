using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 27/07/2023.
    /// Descripción: Clase Entidad de datos de Grupo.
    /// </summary>
    public class Grupo 
    {
        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        [Required]
        [MaxLength(8)]
        public string codigo { get; set; }

        /// <summary>
        /// Nombre del grupo.
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string nombre { get; set; }

        /// <summary>
        /// Identificador del grupo padre.
        /// </summary>
        [DefaultValue(null)]
        [MaxLength(8)]
        public string grupopadre { get; set; }

        /// <summary>
        /// Validación si el grupo no tiene permitido descuentos 
        /// </summary>
        [DefaultValue(false)]
        public bool nopermitedescuentos { get; set; }

        /// <summary>
        /// Validación si el grupo no se encuentra disponible para ventas
        /// </summary>
        [DefaultValue(false)]
        public bool nodispventa{ get; set; }

        /// <summary>
        /// Identificador de le empresa.
        /// </summary>
        public int empresaID { get; set; }
    }
}
