/*
 * Maps a per-company SQLite lookup row with a code, a name and a required areasintomaID link. The
 * id is not generated, so callers set it, and the sg_ properties live only in memory.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class gssintoma
    {
        private long m_id;
        [PrimaryKey]
        public long id { get => m_id; set => m_id = value; }

        private int m_empresaID;
        [NotNull]
        public int empresaID { get => m_empresaID; set => m_empresaID = value; }
        private string m_codigo;
        [MaxLength(10), NotNull]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(60), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        /// <summary>
        /// Long and required, so every insert carries a value, 0 if never set.
        /// </summary>
        private long m_areasintomaID;
        [NotNull]
        public long areasintomaID { get => m_areasintomaID; set => m_areasintomaID = value; }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
