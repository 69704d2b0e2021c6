/*
 * Maps an SQLite row of settings for one dimensionid in a grupodimarticuloID: a line number, an
 * activo flag and two price flags.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimarticuloconfig
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private long m_grupodimarticuloID;
        [NotNull]
        public long grupodimarticuloID { get { return m_grupodimarticuloID; } set { m_grupodimarticuloID = value;} }
        /// <summary>
        /// dimensionid and numerolinea are plain ints with no index, so lookups by them scan the
        /// table.
        /// </summary>
        private int m_dimensionid;
        [NotNull]
        public int dimensionid { get { return m_dimensionid; } set { m_dimensionid = value;} }
        private int m_numerolinea;
        [NotNull]
        public int numerolinea { get { return m_numerolinea; } set { m_numerolinea = value;} }
        /// <summary>
        /// These bool columns are stored as 0 or 1 and default to false on a new instance.
        /// </summary>
        private bool m_activo;
        [NotNull]
        public bool activo { get { return m_activo; } set { m_activo = value;} }
        private bool m_preciocompra;
        [NotNull]
        public bool preciocompra { get { return m_preciocompra; } set { m_preciocompra = value;} }
        private bool m_precioventa;
        [NotNull]
        public bool precioventa { get { return m_precioventa; } set { m_precioventa = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
