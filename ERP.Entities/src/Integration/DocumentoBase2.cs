using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 02/08/2023.
    /// Descripción: Clase Entidad de datos de documento.
    /// </summary>
    public class DocumentoBase2
    {
        #region Propiedades
        /// <summary>
        /// Identificador del documento.
        /// </summary>
        [ReadOnly(true)]
        public int? id { get; set; }

        /// <summary>
        /// Tipo del documento.
        /// </summary>
        [Required]
        public string tipo { get; set; }

        /// <summary>
        /// Número del documento.
        /// </summary>
        [Required]
        public string numero { get; set; }

        /// <summary>
        /// Identificador de la empresa del documento.
        /// </summary>
        [DefaultValue(0)]
        [ReadOnly(true)]
        public int empresaID { get; set; }

        /// <summary>
        /// Estado actual del documento.
        /// </summary>
        [Required]
        [DefaultValue(1)]
        public int estado { get; set; }

        /// <summary>
        /// Nombre del estado actual del documento.
        /// </summary>
        [ReadOnly(true)]
        public string nombreestado { get; set; }

        /// <summary>
        /// Número externo del documento.
        /// </summary>
        [DefaultValue(null)]
        public string numexterno { get; set; }

        /// <summary>
        /// Fecha del documento.
        /// </summary>
        [Required]
        public string fecha { get; set; }

        /// <summary>
        ///  Si el documento esta anulado.
        /// </summary>
        public bool? anulado { get; set; }

        /// <summary>
        /// Observación general del documento.
        /// </summary>
        [DefaultValue(null)]
        public string observacion { get; set; }

        /// <summary>
        /// Identificador del otro docuemnto relacionado. 
        /// </summary>
        [ReadOnly(true)]
        public int? docrelaID { get; set; }

        /// <summary>
        /// Identificador de la bodega.
        /// </summary>
        [Required]
        [DefaultValue("0")]
        public string bodegaID { get; set; }

        /// <summary>
        /// Identificador de la area de datos del documento.
        /// </summary>
        [DefaultValue(0)]
        [ReadOnly(true)]
        public int areadatosID { get; set; }

        /// <summary>
        /// Identificador del tercero del docuemmnto
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string terceroID1 { get; set; }

        /// <summary>
        /// Identificador del tercero secundario de doucumento. 
        /// </summary>
        [DefaultValue(null)]
        public string terceroID2 { get; set; }

        #endregion
    }
}
