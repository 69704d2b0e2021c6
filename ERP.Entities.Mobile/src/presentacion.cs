/*
 * Maps an SQLite table of presentations for an articuloID, each with a name, an integer factor and
 * embalaje and default flags.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class presentacion
    {
        private int m_id;
        [PrimaryKey]
        public int  id { get { return m_id; } set { m_id = value;} }
        private string m_articuloID;
        [MaxLength(35), NotNull]
        public string articuloID { get { return m_articuloID; } set { m_articuloID = value;} }
        private string m_nombrepres;
        [MaxLength(60), NotNull]
        public string nombrepres { get { return m_nombrepres; } set { m_nombrepres = value;} }
        private int m_factor;
        /// <summary>
        /// factor is an int with no range check, so 0 or negative values are stored as given.
        /// </summary>
        [NotNull]
        public int factor { get { return m_factor; } set { m_factor = value;} }
        private bool m_esembalaje;
        [NotNull]
        public bool esembalaje { get { return m_esembalaje; } set { m_esembalaje = value;} }
        private bool m_predet;
        /// <summary>
        /// No constraint limits predet to one row per article, so several presentations of one
        /// article can all be marked as default.
        /// </summary>
        [NotNull]
        public bool predet { get { return m_predet; } set { m_predet = value;} }

        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
