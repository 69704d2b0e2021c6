/*
 * Holds one article variant row with nullable ids paired with name strings.
 */
namespace ERP.Entities.Mobile.Results
{
    public class VariantsArticle_Result
    {
        public string articuloID { get; set; }
        public string codigoarticulo { get; set; }
        public string nomarticulo { get; set; }
        public long inventdimID { get; set; }
        public long? configuracionID { get; set; }
        public string nomconfiguracion { get; set; }
        public long? tamanoID { get; set; }
        public string nomtamano { get; set; }
        public long? colorID { get; set; }
        public string nomcolor { get; set; }
        public long? estiloID { get; set; }
        public string nomestilo { get; set; }    

        /// <summary>
        /// Returns the same fixed text for every instance regardless of its fields, so anything
        /// that displays items through ToString shows that text for each.
        /// </summary>
        public override string ToString()
        {           
            return "Seleccione variante";
        }
    }
}
