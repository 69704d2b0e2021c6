/*
 * Maps an SQLite link row placing an articulobaseID in a grupodimarticuloID for one empresaID.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimarticuloarticulo
    {
        /// <summary>
        /// Without a unique index over the link columns, duplicate assignments are not rejected by
        /// the table.
        /// </summary>
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private int m_empresaID;
        [NotNull]
        public int empresaID { get { return m_empresaID; } set { m_empresaID = value;} }
        private long m_grupodimarticuloID;
        [NotNull]
        public long grupodimarticuloID { get { return m_grupodimarticuloID; } set { m_grupodimarticuloID = value;} }
        private long m_articulobaseID;
        [NotNull]
        public long articulobaseID { get { return m_articulobaseID; } set { m_articulobaseID = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
