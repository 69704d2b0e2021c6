/*
 * Item line of a document, carrying an int documentID, with quantities, prices and percentages as
 * stored values and no calculation.
 */
namespace ERP.Entities.DTO
{
    public class itartDTO
    {

        public int id { get; set; }
        public int documentID { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        public int factorpres { get; set; }
        /// <summary>
        /// cantidadpresoriginal, pdtoe, esbonificado and embalajefactor are nullable, so null can
        /// mark unset where the other numbers would read 0.
        /// </summary>
        public decimal? cantidadpresoriginal { get; set; }
        public decimal cantidadpres { get; set; }
        public decimal vrprecio { get; set; }
        public decimal pdto { get; set; }
        public decimal? pdtoe { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vriva { get; set; }
        public decimal piva { get; set; }
        public bool? esbonificado { get; set; }
        public string embalejenombrepres { get; set; }
        public int? embalajefactor { get; set; }
    }
}
