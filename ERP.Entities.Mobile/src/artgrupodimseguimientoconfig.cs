/*
 * Maps an SQLite row of settings for one dimensionid in a grupodimseguimientoID. It holds a line
 * number and the widest set of boolean flags among the config tables, covering active state,
 * stock, reception and issue, inventory, coverage planning, prices and transfer.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artgrupodimseguimientoconfig
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private long m_grupodimseguimientoID;
        [NotNull]
        public long grupodimseguimientoID { get { return m_grupodimseguimientoID; } set { m_grupodimseguimientoID = value;} }
        /// <summary>
        /// Neither dimensionid nor numerolinea is indexed or unique, so the table itself does not
        /// stop two rows for the same group and dimension.
        /// </summary>
        private int m_dimensionid;
        [NotNull]
        public int dimensionid { get { return m_dimensionid; } set { m_dimensionid = value;} }
        private int m_numerolinea;
        [NotNull]
        public int numerolinea { get { return m_numerolinea; } set { m_numerolinea = value;} }
        /// <summary>
        /// Every flag from here down is a NotNull bool column, stored as 0 or 1. A freshly built
        /// instance has all of them false, so callers must set each one they intend before
        /// inserting.
        /// </summary>
        private bool m_activo;
        [NotNull]
        public bool activo { get { return m_activo; } set { m_activo = value;} }
        private bool m_activoprecioventa;
        [NotNull]
        public bool activoprecioventa { get { return m_activoprecioventa; } set { m_activoprecioventa = value;} }
        private bool m_existenciaprincipales;
        [NotNull]
        public bool existenciaprincipales { get { return m_existenciaprincipales; } set { m_existenciaprincipales = value;} }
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
        private bool m_precioventa;
        [NotNull]
        public bool precioventa { get { return m_precioventa; } set { m_precioventa = value;} }
        /// <summary>
        /// transferir appears only in this config table, so code shared with the other config
        /// tables cannot expect it there.
        /// </summary>
        private bool m_transferir;
        [NotNull]
        public bool transferir { get { return m_transferir; } set { m_transferir = value;} }

        /// <summary>
        /// The sg_ properties are excluded from the table by Ignore and survive only in memory.
        /// </summary>
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
