/*
 * Maps an SQLite table of names per empresaID, with a caller-supplied long key and two extra
 * properties that only live on the object.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artconfiguracion
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        /// <summary>
        /// nombre is ordered first and empresaID second in the shared unique index, so inserting a
        /// second row with an existing pair fails.
        /// </summary>
        [Unique(Name = "sqlite_autoindex_artconfiguracion_1", Order = 1), NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private string m_nombre;
        [Unique(Name = "sqlite_autoindex_artconfiguracion_1", Order = 0), MaxLength(10), NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
