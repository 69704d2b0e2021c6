namespace ERP.Entities.Results
{
    /// <summary>
    /// Resultado detalle de inventdim
    /// </summary>
    public class Inventdim_Result
    {
        /// <summary>
        /// Id del inventdim
        /// </summary>
        public long inventdimID { get; set; }
        /// <summary>
        /// Id del artículo
        /// </summary>
        public string articuloID { get; set; }
        /// <summary>
        /// Código del artículo
        /// </summary>
        public string codigoarticulo { get; set; }
        /// <summary>
        /// Nombre del artículo
        /// </summary>
        public string nomarticulo { get; set; }
        /// <summary>
        /// Cantidad disponible
        /// </summary>
        public decimal cantdisponible { get; set; }

        /// <summary>
        /// Id del almacén
        /// </summary>
        public long? inventalmacenID { get; set; }
        /// <summary>
        /// Nombre del almacén
        /// </summary>
        public string nomalmacen { get; set; }
        /// <summary>
        /// Id del sitio
        /// </summary>
        public long? inventsitioID { get; set; }
        /// <summary>
        /// Nombre del sitio
        /// </summary>
        public string nomsitio { get; set; }
        /// <summary>
        /// Id de la configuración
        /// </summary>
        public long? configuracionID { get; set; }
        /// <summary>
        /// Nombre de la configuración
        /// </summary>
        public string nomconfiguracion { get; set; }
        /// <summary>
        /// Id del tamaño
        /// </summary>
        public long? tamanoID { get; set; }
        /// <summary>
        /// Nombre del tamaño
        /// </summary>
        public string nomtamano { get; set; }
        /// <summary>
        /// Id del color
        /// </summary>
        public long? colorID { get; set; }
        /// <summary>
        /// Nombre del color
        /// </summary>
        public string nomcolor { get; set; }
        /// <summary>
        /// Id del estilo
        /// </summary>
        public long? estiloID { get; set; }
        /// <summary>
        /// Nombre del estilo
        /// </summary>
        public string nomestilo { get; set; }
    }
}
