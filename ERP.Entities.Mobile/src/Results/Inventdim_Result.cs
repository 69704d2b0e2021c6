/*
 * Holds one inventory-dimension row: article keys and name, available quantity, and five optional
 * id and name pairs.
 */
namespace ERP.Entities.Mobile.Results
{
    public class Inventdim_Result
    {
        public long inventdimID { get; set; }
        public string articuloID { get; set; }
        public string codigoarticulo { get; set; }
        public string nomarticulo { get; set; }
        public decimal cantdisponible { get; set; }
        /// <summary>
        /// Each nullable long id reads null when that dimension is not set; its paired nom string
        /// is separate, and nothing here keeps the two in step.
        /// </summary>
        public long? inventalmacenID { get; set; }
        public string nomalmacen { get; set; }
        public long? inventsitioID { get; set; }
        public string nomsitio { get; set; }
        public long? configuracionID { get; set; }
        public string nomconfiguracion { get; set; }
        public long? tamanoID { get; set; }
        public string nomtamano { get; set; }
        public long? colorID { get; set; }
        public string nomcolor { get; set; }
        public long? estiloID { get; set; }
        public string nomestilo { get; set; }
    }
}
