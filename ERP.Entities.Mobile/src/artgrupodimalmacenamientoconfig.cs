/*
 * Maps an SQLite row of settings for one dimensionid inside a grupodimalmacenamientoID, held as a
 * line number and a set of boolean flags. The row links to its group only by the long
 * grupodimalmacenamientoID value.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimalmacenamientoconfig
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private long m_grupodimalmacenamientoID;
        [NotNull]
        public long grupodimalmacenamientoID { get { return m_grupodimalmacenamientoID; } set { m_grupodimalmacenamientoID = value;} }
        private int m_dimensionid;
        /// <summary>
        /// Nothing here limits the allowed dimensionid values or stops two rows from having the
        /// same group and dimension.
        /// </summary>
        [NotNull]
        public int dimensionid { get { return m_dimensionid; } set { m_dimensionid = value;} }
        private int m_numerolinea;
        /// <summary>
        /// numerolinea has no index or uniqueness, so any ordering by it must be done in the query.
        /// </summary>
        [NotNull]
        public int numerolinea { get { return m_numerolinea; } set { m_numerolinea = value;} }
        private bool m_activo;
        /// <summary>
        /// Each flag below is its own column, which sqlite-net stores as 0 or 1. A new instance
        /// starts with every flag false, so a row saved before the flags are set records all of
        /// them as off.
        /// </summary>
        [NotNull]
        public bool activo { get { return m_activo; } set { m_activo = value;} }
        private bool m_recepcionblanco;
        [NotNull]
        public bool recepcionblanco { get { return m_recepcionblanco; } set { m_recepcionblanco = value;} }
        private bool m_salidablanco;
        [NotNull]
        public bool salidablanco { get { return m_salidablanco; } set { m_salidablanco = value;} }
        private bool m_inventariofisico;
        [NotNull]
        public bool inventariofisico { get { return m_inventariofisico; } set { m_inventariofisico = value;} }
        private bool m_inventariofinanciero;
        [NotNull]
        public bool inventariofinanciero { get { return m_inventariofinanciero; } set { m_inventariofinanciero = value;} }
        private bool m_plancoberturadimension;
        [NotNull]
        public bool plancoberturadimension { get { return m_plancoberturadimension; } set { m_plancoberturadimension = value;} }
        private bool m_preciocompra;
        [NotNull]
        public bool preciocompra { get { return m_preciocompra; } set { m_preciocompra = value;} }
        /// <summary>
        /// Spelled recioventa here, unlike precioventa in the other config tables, so code that
        /// maps columns by name has to use this spelling.
        /// </summary>
        private bool m_recioventa;
        [NotNull]
        public bool recioventa { get { return m_recioventa; } set { m_recioventa = value;} }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
