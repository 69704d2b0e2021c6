/*
 * Maps an SQLite table of names scoped by empresaID, keyed by a long id that the caller must
 * supply because there is no AutoIncrement.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artcolor
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        /// <summary>
        /// nombre (Order 0) and empresaID (Order 1) form one composite unique index. The same
        /// nombre may repeat across empresas but not within one.
        /// </summary>
        [Unique(Name = "sqlite_autoindex_artcolor_1", Order = 1), NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private string m_nombre;
        [Unique(Name = "sqlite_autoindex_artcolor_1", Order = 0), MaxLength(10), NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
