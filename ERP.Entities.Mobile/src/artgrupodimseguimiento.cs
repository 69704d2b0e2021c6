/*
 * Maps an SQLite table of named groups per empresaID, each with a required descripcion.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimseguimiento
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        /// <summary>
        /// nombre (Order 0) with empresaID (Order 1) must be unique as a pair, so two groups in one
        /// empresa cannot share a nombre.
        /// </summary>
        [Unique(Name = "sqlite_autoindex_artgrupodimseguimiento_1", Order = 1), NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private string m_nombre;
        [Unique(Name = "sqlite_autoindex_artgrupodimseguimiento_1", Order = 0), MaxLength(10), NotNull]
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
