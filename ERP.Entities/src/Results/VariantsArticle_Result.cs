namespace ERP.Entities.Results
{
    /// <summary>
    /// Resultado detalle variantes dimensionales de artículo
    /// </summary>
    public class VariantsArticle_Result
    {
        /// <summary>
        /// Not described in the shown code; holds the article key.
        /// </summary>
        public string articuloID { get; set; }

        /// <summary>
        /// Article code.
        /// </summary>
        public string codigoarticulo { get; set; }

        /// <summary>
        /// Article name.
        /// </summary>
        public string nomarticulo { get; set; }
        /// <summary>
        /// Id inventdim
        /// </summary>
        public long inventdimID { get; set; }
        /// <summary>
        /// Id configuración
        /// </summary>
        public long? configuracionID { get; set; }
        /// <summary>
        /// Nombre de la configuración
        /// </summary>
        public string nomconfiguracion { get; set; }
        /// <summary>
        /// Id tamaño
        /// </summary>
        public long? tamanoID { get; set; }
        /// <summary>
        /// Nombre del tamaño
        /// </summary>
        public string nomtamano { get; set; }
        /// <summary>
        /// Id color
        /// </summary>
        public long? colorID { get; set; }
        /// <summary>
        /// Nombre del color
        /// </summary>
        public string nomcolor { get; set; }
        /// <summary>
        /// Id estilo
        /// </summary>
        public long? estiloID { get; set; }
        /// <summary>
        /// Nombre del estilo
        /// </summary>
        public string nomestilo { get; set; }

        /// <summary>
        /// Always returns the same placeholder text whatever the data, so any list that shows items
        /// through ToString displays every row identically and needs a display member set.
        /// Inventsum_Result, by contrast, builds its text from the data.
        /// </summary>
        public override string ToString()
        {
            return "Seleccione variante";
        }
    }
}
