/*
 * Maps an SQLite link row that assigns an articulobaseID to a grupodimalmacenamientoID within an
 * empresaID.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimalmacenamientoarticulo
    {
        /// <summary>
        /// No unique index covers the link columns, so the same article and group pair can be
        /// inserted twice under different ids.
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
        private long m_grupodimalmacenamientoID;
        [NotNull]
        public long grupodimalmacenamientoID { get { return m_grupodimalmacenamientoID; } set { m_grupodimalmacenamientoID = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
