/*
 * Holds one article line of a document for local SQLite storage, linked to its header by
 * documentID, with decimal quantity, price, discount and tax fields.
 */
using SQLite;

namespace ERP.Entities.Mobile.DTO
{
    public class itartDTO
    {
        /// <summary>
        /// There is no AutoIncrement, so each line needs a distinct id set before insert.
        /// </summary>
        [PrimaryKey]
        public int id { get; set; }
        public int documentID { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        public int factorpres { get; set; }
        /// <summary>
        /// The nullable fields become nullable columns and read back as null when never set.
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
