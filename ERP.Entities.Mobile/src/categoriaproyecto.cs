/*
 * Maps a row that links to an expense category through categoriagastoID, whose long type matches
 * categoriagasto.id. Setters store values without checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class categoriaproyecto
    {

        private long m_id;
        [PrimaryKey]
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
            }
        }
        private int m_empresaID;
        [NotNull]
        public int empresaID
        {
            get { return m_empresaID; }
            set
            {
                m_empresaID = value;
            }
        }
        private long m_categoriagastoID;
        [NotNull]
        public long categoriagastoID
        {
            get { return m_categoriagastoID; }
            set
            {
                m_categoriagastoID = value;
            }
        }
        private int m_tipo;
        [NotNull]
        public int tipo
        {
            get { return m_tipo; }
            set
            {
                m_tipo = value;
            }
        }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        /// <summary>
        /// Marked Ignore, so SQLite-net neither stores nor loads it. It stays null after a query
        /// until other code fills it, and setting it does not change categoriagastoID.
        /// </summary>
        [Ignore]
        public categoriagasto categoriagasto { get; set; }
        public categoriaproyecto()
        {
        }
    }
}
