using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 02/08/2023.
    /// Descripción: Clase Entidad base de items del documento.
    /// </summary>
    public abstract class ItartBase
    {
        #region Propiedades
        /// <summary>
        /// Identificador del item del documento.
        /// </summary>
        [ReadOnly(true)]
        public int id { get; set; }

        /// <summary>
        /// Identificador del documento.
        /// </summary>
        [ReadOnly(true)]
        public int? documentID { get; set; }

        /// <summary>
        /// Oden del item del documento.
        /// </summary>
        [ReadOnly(true)]
        public int orden { get; set; }

        /// <summary>
        /// Tipo del item del documento.
        /// </summary>
        [Required]
        public short tipoit { get; set; }

        /// <summary>
        /// Identificador del articulo.
        /// </summary>
        [Required]
        public string articuloID { get; set; }

        /// <summary>
        /// Detalle al articulo del documento.
        /// </summary>
        [DefaultValue(null)]
        public string detalle { get; set; }

        #endregion
    }
}
