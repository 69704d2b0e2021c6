using System;

namespace ERP.Entities.Results
{
    /// <summary>
    /// One inventory movement line. VrCostoTotal is stored, not derived, so it is not kept in step
    /// with Cantidad times VrCosto here.
    /// </summary>
    public class ItinventResult
    {
        /// <summary>
        /// Id del movimiento
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Empresa
        /// </summary>
        public int EmpresaID { get; set; }
        /// <summary>
        /// Area de datos
        /// </summary>
        public int AreadatosID { get; set; }
        /// <summary>
        /// Nombre del area de datosd
        /// </summary>
        public string NomAreaDatos { get; set; }
        /// <summary>
        /// Id del documento
        /// </summary>
        public int DocumentoID { get; set; }
        /// <summary>
        /// Fecha del documento
        /// </summary>
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Id del artículo
        /// </summary>
        public string ArticuloID { get; set; }
        /// <summary>
        /// Nombre del artículo
        /// </summary>
        public string NomArticulo { get; set; }
        /// <summary>
        /// Id de la bodega
        /// </summary>
        public string BodegaID { get; set; }
        /// <summary>
        /// Nombre de la bodega
        /// </summary>
        public string NomBodega { get; set; }
        /// <summary>
        /// Cantidad
        /// </summary>
        public decimal Cantidad { get; set; }
        /// <summary>
        /// Valor costo unitario
        /// </summary>
        public decimal VrCosto { get; set; }
        /// <summary>
        /// Valor costo total
        /// </summary>
        public decimal VrCostoTotal { get; set; }
        /// <summary>
        /// ID de Itartref
        /// </summary>
        public int ItartId { get; set; }

        /// <summary>
        /// Nombre presentación de artículo
        /// </summary>
        public string Presentacion { get; set; }
    }
}
