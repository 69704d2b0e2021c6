/*
 * Maps a SQLite table holding only a caller-assigned long id. The sg_ properties are kept in
 * memory and never stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tercerobase
    {
        private long m_id;
        [PrimaryKey]
        public long id { get => m_id; set => m_id = value; }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
