using SQLite;

namespace ERP.Entities.Mobile {
    /// <summary>
    /// Style dimension value, unique on (nombre, empresaID) within each company.
    /// </summary>
    public class artestilo
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        [Unique(Name = "sqlite_autoindex_artestilo_1", Order = 1), NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private string m_nombre;
        [Unique(Name = "sqlite_autoindex_artestilo_1", Order = 0), MaxLength(10), NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }

        /// <summary>
        /// Kept in memory only, not in the table.
        /// </summary>
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
