/*
 * Maps an SQLite table of prices for an article, each with a quantity, a value and valormiva. A
 * row can be scoped by an optional presentacionid and listprecioID. The listprecio object is not
 * stored and must be loaded separately.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class precio
    {
        private int m_id;
        [PrimaryKey]
        public int id { get { return m_id; } set { m_id = value;} }
        private string m_articuloid;
        /// <summary>
        /// articuloid (Order 0) and espos (Order 1) form a non-unique composite index, which speeds
        /// lookups by article alone or by article and espos.
        /// </summary>
        [Indexed(Name = "IX_articuloID_precio", Order = 0)]
        [MaxLength(35), NotNull]
        public string articuloid { get { return m_articuloid; } set { m_articuloid = value;} }
        private int? m_presentacionid;
        /// <summary>
        /// Nullable int maps to a nullable column, so a price need not name a presentation.
        /// </summary>
        public int? presentacionid { get { return m_presentacionid; } set { m_presentacionid = value;} }
        private string m_listprecioID;
        [Indexed(Name = "IX_listprecio_precio", Order = 0)]
        [MaxLength(6)]
        public string listprecioID { get { return m_listprecioID; } set { m_listprecioID = value;} }
        private decimal m_cantidad;
        [NotNull]
        public decimal cantidad { get { return m_cantidad; } set { m_cantidad = value;} }
        private decimal m_valor;
        [NotNull]
        public decimal valor { get { return m_valor; } set { m_valor = value;} }
        private bool m_espos;
        [Indexed(Name = "IX_articuloID_precio", Order = 1)]
        [NotNull]
        public bool espos { get { return m_espos; } set { m_espos = value;} }
        private decimal m_valormiva;
        [NotNull]
        public decimal valormiva { get { return m_valormiva; } set { m_valormiva = value;} }

        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }

        /// <summary>
        /// Ignore keeps this reference out of the table, so it is null after a load until code
        /// fills it by matching listprecioID.
        /// </summary>
        [Ignore]
        public listprecio? listprecio { get; set; }
    }
}
