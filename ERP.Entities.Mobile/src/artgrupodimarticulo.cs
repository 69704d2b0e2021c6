/*
 * Maps an SQLite table of named groups per empresaID, each with a descripcion of up to 60
 * characters.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimarticulo
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        /// <summary>
        /// This composite unique index is named with suffix _2. It still orders nombre first and
        /// empresaID second, so a name must be unique within an empresa.
        /// </summary>
        [Unique(Name = "sqlite_autoindex_artgrupodimarticulo_2", Order = 1), NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private string m_nombre;
        [Unique(Name = "sqlite_autoindex_artgrupodimarticulo_2", Order = 0), MaxLength(10), NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }
        private string m_descripcion;
        [MaxLength(60), NotNull]
        public string descripcion { get { return m_descripcion; } set { m_descripcion = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
