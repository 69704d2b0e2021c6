using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 02/08/2023.
    /// Descripción: Clase Entidad de los datos de las cuentas de ingreso y devolución.
    /// </summary>
    public class CtasIngreDev
    {
        /// <summary>
        /// Identificador del grupo de cuentas
        /// </summary>
        [MaxLength(6)]
        [Required]
        public string grupoctasID { get; set; }

        /// <summary>
        /// Identificador de la tarifa de iva
        /// </summary>
        [MaxLength(3)]
        public string tarivaID { get; set; }

        /// <summary>
        /// Identificador de la cuenta del ingreso
        /// </summary>
        [MaxLength(15)]
        [Required]
        public string ctaingreID { get; set; }

        /// <summary>
        /// Identificador de la cuenta del devolucion en venta
        /// </summary>
        [MaxLength(15)]
        [Required]
        public string ctadevvenID { get; set; }
    }
}
