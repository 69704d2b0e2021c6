/*
 * Maps an SQLite link row assigning an articulobaseID to a grupodimseguimientoID within an
 * empresaID.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimseguimientoarticulo
    {
        /// <summary>
        /// The key is supplied by the caller, and no uniqueness covers the pair, so repeated links
        /// are possible.
        /// </summary>
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        [NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private long m_articulobaseID;
        [NotNull]
        public long articulobaseID { get { return m_articulobaseID; } set { m_articulobaseID = value;} }
        private long m_grupodimseguimientoID;
        [NotNull]
        public long grupodimseguimientoID { get { return m_grupodimseguimientoID; } set { m_grupodimseguimientoID = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
